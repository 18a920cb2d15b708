/*
 * Wraps a treasure category, giving its name and displayName attributes and its Collection
 * children as TreasureCollectionNode wrappers, each sharing this node's evaluator.
 */
using System.Linq;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Treasures
{
    public class TreasureCategoryNode : BaseElement
    {
        public TreasureCategoryNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Name
        {
            get
            {
                var attrib = XmlElement.Attribute("name");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public string DisplayName
        {
            get
            {
                var attrib = XmlElement.Attribute("displayName");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public System.Collections.Generic.List<TreasureCollectionNode> Collections
        {
            get
            {
                // A new list and new wrappers are built on every read; with no Collection children
                // the list is empty.
                return XmlElement?.Elements("Collection").Select(c => new TreasureCollectionNode(c, evaluator)).ToList();
            }
        }
    }
}
