/*
 * Wraps a quest element and its parts: QuestNode gives name and title attributes, the text of an
 * Objective child, an optional Reward and the Task children under a Tasks element. Each TaskNode
 * gives title and description from child elements, a name attribute and an optional Hint. Optional
 * parts return null when absent while text fields return empty strings, so callers must check
 * Reward, Hint and Tasks for null. Every access wraps the XML afresh.
 */
using System.Linq;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Quests
{
    public class QuestNode : BaseElement
    {
        public QuestNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Objective
        {
            get
            {
                XElement node = XmlElement.Element("Objective");

                return node != null ? node.Value : string.Empty;
            }
        }

        public string Name
        {
            get
            {
                var attrib = XmlElement.Attribute("name");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public string Title
        {
            get
            {
                var attrib = XmlElement.Attribute("title");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        /// <summary>
        /// A new RewardNode is built on every read, so two reads give different objects over the
        /// same element.
        /// </summary>
        public RewardNode Reward
        {
            get
            {
                XElement node = XmlElement.Element("Reward");

                return node != null ? new RewardNode(node, evaluator) : null;
            }
        }

        public System.Collections.Generic.List<TaskNode> Tasks
        {
            get
            {
                // Tasks must be nested inside a Tasks element; Task children placed directly under
                // the quest are not found.
                XElement node = XmlElement.Element("Tasks");

                return node?.Elements("Task").Select(t => new TaskNode(t, evaluator)).ToList();
            }
        }
    }

    public class RewardNode : BaseElement
    {
        public RewardNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Text
        {
            // Value joins all text in the element and its descendants, so nested markup is
            // flattened into one string.
            get { return XmlElement.Value; }
        }
    }

    public class TaskNode : BaseElement
    {
        public TaskNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Title
        {
            get
            {
                var node = XmlElement.Element("Title");

                return node != null ? node.Value : string.Empty;
            }
        }

        public string Description
        {
            get
            {
                var node = XmlElement.Element("Description");

                return node != null ? node.Value : string.Empty;
            }
        }

        public string Name
        {
            get
            {
                var attrib = XmlElement.Attribute("name");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public HintNode Hint
        {
            get
            {
                XElement node = XmlElement.Element("Hint");

                return node != null ? new HintNode(node, evaluator) : null;
            }
        }
    }
}
