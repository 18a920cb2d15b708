/*
 * Wraps one dialog transition, exposing its text attribute; its condition and action come from
 * BaseElement, and DialogNode filters on that condition.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Dialogs
{
    public class DialogTransition : BaseElement
    {
        public DialogTransition(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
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
    }
}
