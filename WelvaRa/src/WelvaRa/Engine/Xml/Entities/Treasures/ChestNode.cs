/*
 * Wraps a treasure chest element and lists its Category children as TreasureCategoryNode wrappers,
 * rebuilt on each read and null only if the element is null.
 */
using System.Linq;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Treasures
{
    public class ChestNode : BaseElement
    {
        public ChestNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public System.Collections.Generic.List<TreasureCategoryNode> Categories
        {
            get
            {
                return XmlElement?.Elements("Category").Select(t => new TreasureCategoryNode(t, evaluator)).ToList();
            }
        }
    }
}
