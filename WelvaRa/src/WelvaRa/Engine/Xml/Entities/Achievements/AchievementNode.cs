/*
 * Wraps one achievement XML element and exposes its name and displayName attributes, reading them
 * from the element on every access, while condition, action and label handling come from
 * BaseElement.
 */
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Achievements
{
    public class AchievementNode : BaseElement
    {
        public AchievementNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
        {
        }

        /// <summary>
        /// A missing attribute yields an empty string, never null.
        /// </summary>
        public string Name
        {
            get
            {
                var attrib = XmlElement.Attribute("name");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        public string DisplayName
        {
            get
            {
                var attrib = XmlElement.Attribute("displayName");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }
    }
}
