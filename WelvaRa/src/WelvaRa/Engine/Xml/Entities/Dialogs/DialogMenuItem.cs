/*
 * Wraps a dialog menu entry, exposing its text and target attributes; each returns an empty string
 * when the attribute is missing.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Dialogs
{
    public class DialogMenuItem : BaseElement
    {
        public DialogMenuItem(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Text
        {
            get
            {
                var attrib = XmlElement.Attribute("text");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        /// <summary>
        /// Raw attribute text; no lookup or validation happens here.
        /// </summary>
        public string Target
        {
            get
            {
                var attrib = XmlElement.Attribute("target");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }
    }
}
