/*
 * Wraps a credits XML tree as three wrapper levels: CreditsNode lists Group children, each
 * GroupNode gives its header and lists Name children, and each NameNode gives one name attribute.
 * The lists are rebuilt from the XML on every property read, so callers should keep the result
 * rather than reread it inside a loop.
 */
using System.Linq;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Credits
{
    public class CreditsNode : BaseElement
    {
        public CreditsNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public System.Collections.Generic.List<GroupNode> Groups
        {
            get
            {
                // Null only when the wrapped element is null; an element without Group children
                // gives an empty list.
                return XmlElement?.Elements("Group").Select(c => new GroupNode(c, evaluator)).ToList();
            }
        }
    }

    public class GroupNode : BaseElement
    {
        public GroupNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        public string Header
        {
            get
            {
                var attrib = XmlElement.Attribute("header");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public System.Collections.Generic.List<NameNode> GroupNames
        {
            get
            {
                return XmlElement?.Elements("Name").Select(n => new NameNode(n, evaluator)).ToList();
            }
        }
    }

    public class NameNode : BaseElement
    {
        public NameNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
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
    }
}
