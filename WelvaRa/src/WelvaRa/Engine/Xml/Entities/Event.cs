/*
 * Wraps an event element with no fields beyond BaseElement's action, condition and label.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities
{
    public class Event : BaseElement
    {
        public Event(XElement xmlElement, Evaluator evaluator)
            : base(xmlElement, evaluator)
        {
        }
    }
}
