using WelvaRa.Engine.Xml.Entities.Honeystones;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Wraps the "Honeystones" section in a HoneystonesNode.
    /// </summary>
    internal class HoneystonesProcessor : XmlProcessor
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="HoneystonesProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public HoneystonesProcessor(IStatements statments, ILogger logger) : base(statments, logger)
        {
        }

        #endregion

        #region Members

        /// <summary>
        ///     Gets the honeystones.
        /// </summary>
        public HoneystonesNode GetHoneystones()
        {
            // Returns null when the "Honeystones" section is missing, so callers must check before
            // use.
            var root = GetEntryPointElement("Honeystones");
            return root != null ? new HoneystonesNode(root, evaluator) : null;
        }

        #endregion
    }
}
