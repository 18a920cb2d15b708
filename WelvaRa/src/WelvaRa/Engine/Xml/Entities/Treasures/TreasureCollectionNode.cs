/*
 * Wraps a treasure collection: names, reward bounds and a collection reward are parsed from
 * attributes, and Treasure children become TreasureNode wrappers. Integer attributes default to 0
 * when absent and go through Convert.ToInt32, which throws FormatException on non-numeric text.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Treasures
{
    public class TreasureCollectionNode : BaseElement
    {
        public TreasureCollectionNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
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

        public string DisplayName
        {
            get
            {
                var attrib = XmlElement.Attribute("displayName");
                return attrib != null ? attrib.Value : string.Empty;
            }
        }

        /// <summary>
        /// Both bounds default to 0, so a collection with neither attribute reads as a range of 0
        /// to 0.
        /// </summary>
        public int RewardMin
        {
            get
            {
                var attrib = XmlElement.Attribute("rewardMin");
                return attrib != null ? Convert.ToInt32(attrib.Value) : 0;
            }
        }

        public int RewardMax
        {
            get
            {
                var attrib = XmlElement.Attribute("rewardMax");
                return attrib != null ? Convert.ToInt32(attrib.Value) : 0;
            }
        }

        /// <summary>
        /// Parsed the same way as the bounds; an absent attribute and an explicit 0 read the same.
        /// </summary>
        public int CollectionReward
        {
            get
            {
                var attrib = XmlElement.Attribute("collectionReward");
                return attrib != null ? Convert.ToInt32(attrib.Value) : 0;
            }
        }

        public System.Collections.Generic.List<TreasureNode> Treasures
        {
            get
            {
                return XmlElement?.Elements("Treasure").Select(c => new TreasureNode(c, evaluator)).ToList();
            }
        }
    }
}
