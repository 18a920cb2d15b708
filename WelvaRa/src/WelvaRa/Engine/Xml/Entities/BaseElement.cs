/*
 * Common base for the XML entity wrappers: it holds one XElement and the shared Evaluator, and
 * reads the action, condition and label attributes on demand. Subclasses pass the same evaluator
 * to the child wrappers they build, so a tree of wrappers shares one instance. DialogNode filters
 * children with CheckCondition, and EvaluateAction hands the action text to the evaluator.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities
{
    public class BaseElement
    {
        private readonly XElement xmlElement;
        /// <summary>
        /// Protected so subclasses can hand the same evaluator to the child wrappers they create.
        /// </summary>
        protected Evaluator evaluator;

        public BaseElement(XElement xmlElement, Evaluator evaluator)
        {
            this.xmlElement = xmlElement;
            this.evaluator = evaluator;
        }

        public XElement XmlElement
        {
            get { return xmlElement; }
        }

        public string Action
        {
            get
            {
                var attrib = XmlElement.Attribute("action");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public string Condition
        {
            get
            {
                var attrib = XmlElement.Attribute("condition");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public void EvaluateAction()
        {
            if (Action != string.Empty)
            {
                evaluator.EvaluateAction(Action);
            }
        }

        public bool CheckCondition()
        {
            // An absent condition counts as true, so the evaluator is only consulted when
            // condition text exists.
            return Condition == string.Empty || evaluator.EvaluateCondition(Condition);
        }

        public string Label
        {
            get
            {
                var attrib = XmlElement.Attribute("label");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }
    }
}
