/*
 * Wraps a location element, exposing its name, music and displayName attributes as strings; each
 * read queries the XML again, and a missing attribute gives an empty string.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Locations
{
    public class LocationNode : BaseElement
    {
        public LocationNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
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

        /// <summary>
        /// Returned as written; empty means no music attribute was given.
        /// </summary>
        public string Music
        {
            get
            {
                var attrib = XmlElement.Attribute("music");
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
    }
}
