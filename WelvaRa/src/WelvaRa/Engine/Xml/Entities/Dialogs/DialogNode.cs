/*
 * Wraps one dialog step: its Text child supplies the line and an optional sound attribute, and
 * Transition children become DialogTransition wrappers. Only transitions whose condition the
 * evaluator accepts are returned, so the list depends on the evaluator at the moment of each read.
 */
using System.Linq;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Dialogs
{
    public class DialogNode : BaseElement
    {
        public DialogNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public System.Collections.Generic.List<DialogTransition> Transitions
        {
            get
            {
                var alltransitions = XmlElement.Elements("Transition").Select(t => new DialogTransition(t, evaluator));

                // Each transition is checked when ToList runs; one with no condition attribute
                // always passes.
                return alltransitions.Where(t => t.CheckCondition()).ToList();
            }
        }

        public string Text
        {
            get
            {
                var textNode = XmlElement.Element("Text");

                // Value concatenates all text inside the element, including text in nested
                // elements.
                return textNode != null && !string.IsNullOrEmpty(textNode.Value) ? textNode.Value : string.Empty;
            }
        }

        public string SoundFile
        {
            get
            {
                var textNode = XmlElement.Element("Text");

                if (textNode != null)
                {
                    var attrib = textNode.Attribute("sound");
                    return attrib != null ? attrib.Value : string.Empty;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }
}
