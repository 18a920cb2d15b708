using WelvaRa.Engine.Xml.Entities.Credits;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Wraps the "Credits" section in a CreditsNode.
    /// </summary>
    public class CreditsProcessor : XmlProcessor
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="CreditsProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public CreditsProcessor(IStatements statments, ILogger logger) : base(statments, logger)
        {
        }

        #endregion

        #region Members

        /// <summary>
        ///     Gets the groups.
        /// </summary>
        /// <returns>The credits node</returns>
        public CreditsNode GetGroups()
        {
            // Returns null when the "Credits" section is missing, so callers must check before
            // reading groups.
            var root = GetEntryPointElement("Credits");
            return root != null ? new CreditsNode(root, evaluator) : null;
        }

        #endregion
    }
}
