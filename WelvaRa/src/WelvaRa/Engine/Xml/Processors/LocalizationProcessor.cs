using System.Collections.Generic;
using System.Linq;
using WelvaRa.Engine.Xml.Entities.Localization;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Reads the "Localization" section into a map from text key to localized value.
    /// </summary>
    public class LocalizationProcessor : XmlProcessor
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="LocalizationProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public LocalizationProcessor(IStatements statments, ILogger logger) : base(statments, logger)
        {
        }

        #endregion

        #region Members

        /// <summary>
        ///     Gets the texts.
        /// </summary>
        public Dictionary<string, string> GetTexts()
        {
            // Returns null, not an empty dictionary, when there is no "Localization" section.
            var root = GetEntryPointElement("Localization");
            if (root == null) return null;

            // Built at once; two Text entries with the same Key make ToDictionary throw.
            var texts = GetChildElementsByName(root, "Text").
                Select(t => new TextNode(t, evaluator)).ToDictionary(i => i.Key, i => i.Value);

            return texts;
        }

        #endregion
    }
}
