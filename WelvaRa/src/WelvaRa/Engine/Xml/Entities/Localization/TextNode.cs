/*
 * Wraps one localization entry, a key and value pair held as attributes; a missing attribute reads
 * as an empty string.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Localization
{
    public class TextNode : BaseElement
    {
        public TextNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Key
        {
            get
            {
                var attrib = XmlElement.Attribute("key");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        /// <summary>
        /// Read from the value attribute, not from the element's inner text.
        /// </summary>
        public string Value
        {
            get
            {
                var attrib = XmlElement.Attribute("value");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }
    }
}
