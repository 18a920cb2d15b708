/*
 * Wraps a single treasure element and maps its difficulty attribute onto one of five fixed tuning
 * presets. Difficulties builds the presets in its constructor and exposes them through getter-only
 * properties, while TreasureNode looks one up by exact name on each read. Each TreasureNode owns
 * its own Difficulties instance, so changing a preset's settable values through one node does not
 * affect another node.
 */
using System;
using System.Xml.Linq;

namespace WelvaRa.Engine.Xml.Entities.Treasures
{
    public class Difficulties
    {
        /// <summary>
        /// Settings for one preset; the setters are public, so any holder can change a preset it
        /// was handed.
        /// </summary>
        public class Difficulty
        {
            public string Name { get; set; }
            public float SparkleLifetime { get; set; }
            public float ColliderSize { get; set; }
            public int SparkleMinSize { get; set; }
            public int SparkleMaxSize { get; set; }

        }

        private Difficulty veryEasy;
        private Difficulty easy;
        private Difficulty medium;
        private Difficulty hard;
        private Difficulty veryHard;

        public Difficulties()
        {
            // The Name strings here match the switch labels in TreasureNode.Difficulty; renaming
            // one side alone leaves that level unreachable from XML.
            veryEasy = new Difficulty() { Name = "Very Easy", ColliderSize = 1.5f, SparkleLifetime = 5.0f, SparkleMinSize = 10, SparkleMaxSize = 12 };
            easy = new Difficulty() { Name = "Easy", ColliderSize = 1.2f, SparkleLifetime = 4.0f, SparkleMinSize = 9, SparkleMaxSize = 11 };
            medium = new Difficulty() { Name = "Medium", ColliderSize = 1.0f, SparkleLifetime = 3.0f, SparkleMinSize = 7, SparkleMaxSize = 9 };
            hard = new Difficulty() { Name = "Hard", ColliderSize = 0.9f, SparkleLifetime = 2.0f, SparkleMinSize = 6, SparkleMaxSize = 8 };
            // Hard and Very Hard share the 2.0 lifetime and differ only in collider and sparkle
            // sizes.
            veryHard = new Difficulty() { Name = "Very Hard", ColliderSize = 0.7f, SparkleLifetime = 2.0f, SparkleMinSize = 5, SparkleMaxSize = 7 };

        }

        public Difficulty VeryEasy
        {
            get { return veryEasy; }
        }

        public Difficulty Easy
        {
            get { return easy; }
        }

        public Difficulty Medium
        {
            get { return medium; }
        }

        public Difficulty Hard
        {
            get { return hard; }
        }

        public Difficulty VeryHard
        {
            get { return veryHard; }
        }
    }

    public class TreasureNode : BaseElement
    {
        /// <summary>
        /// Created per node by the field initializer, before the constructor body runs.
        /// </summary>
        private Difficulties difficulties = new Difficulties();

        public TreasureNode(XElement xmlElement, Evaluator evaluator) : base(xmlElement, evaluator)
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

        public Difficulties.Difficulty Difficulty
        {
            get
            {
                var attrib = XmlElement.Attribute("difficulty");
                if (attrib != null)
                {
                    // Matching is exact and case-sensitive: difficulty="Hard" returns the preset
                    // with collider 0.9, lifetime 2.0 and sizes 6 to 8, but "hard" or "VeryHard"
                    // fall through.
                    switch (attrib.Value)
                    {
                        case "Very Easy":
                            return difficulties.VeryEasy;
                        case "Easy":
                            return difficulties.Easy;
                        case "Medium":
                            return difficulties.Medium;
                        case "Hard":
                            return difficulties.Hard;
                        case "Very Hard":
                            return difficulties.VeryHard;
                    }
                }

                // Reached for a missing attribute or any unlisted value, so callers must handle
                // null.
                return null;
            }
        }
    }
}
