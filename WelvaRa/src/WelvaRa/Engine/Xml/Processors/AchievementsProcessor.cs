using System.Collections.Generic;
using System.Linq;
using WelvaRa.Engine.Xml.Entities.Achievements;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Reads the "Achievements" section into a map from achievement name to display name.
    /// </summary>
    public class AchievementsProcessor : XmlProcessor
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="AchievementsProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public AchievementsProcessor(IStatements statments, ILogger logger) : base(statments, logger)
        {
        }

        #endregion

        #region Members

        /// <summary>
        ///     Gets the achievements.
        /// </summary>
        /// <returns>Dictionary of achievements.</returns>
        public Dictionary<string, string> GetAchievements()
        {
            // Returns null, not an empty dictionary, when the document has no "Achievements"
            // section.
            var root = GetEntryPointElement("Achievements");
            if (root == null) return null;

            // ToDictionary runs at once and throws if two entries share a Name.
            var achievementsTexts = GetChildElementsByName(root, "Achievement").
                Select(t => new AchievementNode(t, evaluator)).ToDictionary(i => i.Name, i => i.DisplayName);

            return achievementsTexts;
        }

        #endregion
    }
}
