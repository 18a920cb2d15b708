using WelvaRa.Engine.Xml.Entities.CutScenes;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Wraps the "CutScene" section in a CutSceneNode.
    /// </summary>
    internal class CutSceneProcessor : XmlProcessor
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="CutSceneProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public CutSceneProcessor(IStatements statments, ILogger logger) : base(statments, logger)
        {
        }

        #endregion

        #region Members

        /// <summary>
        ///     Gets the cut scene.
        /// </summary>
        public CutSceneNode GetCutScene()
        {
            // Returns null when the "CutScene" section is missing, so callers must check before
            // using it.
            var root = GetEntryPointElement("CutScene");
            return root == null ? null : new CutSceneNode(root, evaluator);
        }

        #endregion
    }
}
