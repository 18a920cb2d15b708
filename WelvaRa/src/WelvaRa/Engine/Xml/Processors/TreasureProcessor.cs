using System.Xml;
using System.Xml.Linq;
using WelvaRa.Engine.Xml.Entities.Treasures;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Class to handling treasure file.
    /// </summary>
    public class TreasureProcessor : XmlProcessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreasureProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public TreasureProcessor(IStatements statments, ILogger logger)
            : base(statments, logger) {
        }

        /// <summary>
        /// Gets the treasures.
        /// </summary>
        /// <returns>treasures object</returns>
        public ChestNode GetTreasures() {
            XElement enterPointElement = GetEntryPointElement("Treasures");
            // Null when there is no Treasures element. Otherwise a ChestNode wraps that whole
            // element, given this processor's evaluator.
            return enterPointElement != null ? new ChestNode(enterPointElement, evaluator) : null;
        }
    }
}
