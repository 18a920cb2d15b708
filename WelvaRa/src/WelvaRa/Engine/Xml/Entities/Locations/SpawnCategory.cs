/*
 * Wraps a spawn category element and exposes only its name attribute, empty when absent, beside
 * BaseElement's shared members.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Locations
{
    public class SpawnCategory : BaseElement
    {
        public SpawnCategory(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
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
    }
}
