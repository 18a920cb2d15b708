/*
 * Wraps a hint element, returning the text of its Description child, or an empty string when that
 * child is missing.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Quests
{
    public class HintNode : BaseElement
    {
        public HintNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Description
        {
            get
            {
                XElement node = XmlElement.Element("Description");

                return node != null ? node.Value : string.Empty;
            }
        }
    }
}
