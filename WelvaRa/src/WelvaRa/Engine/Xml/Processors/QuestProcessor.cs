using System.Xml;
using System.Xml.Linq;
using WelvaRa.Engine.Xml.Entities.Quests;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Class to handle quest file.
    /// </summary>
    public class QuestProcessor : XmlProcessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuestProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public QuestProcessor(IStatements statments, ILogger logger)
            : base(statments, logger) {
        }

        /// <summary>
        /// Gets the quest.
        /// </summary>
        /// <returns>Quest node object</returns>
        public QuestNode GetQuest() {
            XElement enterPointElement = GetEntryPointElement("Quest");
            // Null when the file has no Quest element, so callers must check before use.
            if (enterPointElement == null) {
                return null;
            }

            // The node is built from the Quest element with this processor's evaluator.
            return new QuestNode(enterPointElement, evaluator);
        }
    }
}
