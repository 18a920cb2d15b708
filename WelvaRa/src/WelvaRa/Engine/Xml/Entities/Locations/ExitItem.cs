/*
 * Wraps an exit element, giving its name and locationName attributes as strings, each empty when
 * absent.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Locations
{
    public class ExitItem : BaseElement
    {
        public ExitItem(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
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
        /// Plain string read; nothing here checks it against any location element, so a mismatch
        /// shows up only where the value is used.
        /// </summary>
        public string LocationName
        {
            get
            {
                var attrib = XmlElement.Attribute("locationName");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }
    }
}
