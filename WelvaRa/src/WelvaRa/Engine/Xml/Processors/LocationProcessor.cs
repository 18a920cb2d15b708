using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using WelvaRa.Engine.Xml.Entities;
using WelvaRa.Engine.Xml.Entities.Locations;
using WelvaRa.Engine.Xml.Entities.Quests;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    /// <summary>
    /// Class to handle locations file.
    /// </summary>
    public class LocationProcessor : XmlProcessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocationProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public LocationProcessor(IStatements statments, ILogger logger)
            : base(statments, logger) {
        }
         
        /// <summary>
        /// Trigger on enter events.
        /// </summary>
        public void TriggerEnterEvents() {
            // getting enter events node if exists
            XElement enterEventXml = GetEntryPointElement("EnterEvents");
            // Having no EnterEvents section is not an error. Nothing fires.
            if (enterEventXml == null) {
                return;
            }

            IEnumerable<Event> enterEvents;
            try {
                // getting all event nodes
                enterEvents = from e in GetChildElementsByName(enterEventXml, "Event") select new Event(e, evaluator);
            }
            catch (Exception ex) {
                throw new Exception("Can't get click events in the event node", ex);
            }

            // The query is lazy, so each Event is built, checked and run in turn, in document
            // order. An earlier action can change what later conditions see.
            foreach (Event item in from enterEvent in enterEvents where enterEvent.CheckCondition() select enterEvent) {
                // send event to trigger
                item.EvaluateAction();
            }
        }

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <returns>Location Items.</returns>
        public LocationNode GetLocation() {
            XElement enrtyPointElement = GetEntryPointElement("Location");
            if (enrtyPointElement == null) {
                return null;
            }

            return new LocationNode(enrtyPointElement, evaluator);
        }

        /// <summary>
        /// Gets the exits.
        /// </summary>
        /// <returns>Exit items.</returns>
        public List<ExitItem> GetExits() {
            XElement exitItemsXml = GetEntryPointElement("Exits");
            // Null means the file has no Exits section. An Exits section without Exit children
            // gives an empty list.
            if (exitItemsXml == null) {
                return null;
            }

            IEnumerable<ExitItem> ret;
            try {
                ret = from m in GetChildElementsByName(exitItemsXml, "Exit") select new ExitItem(m, evaluator);
            }
            catch (Exception ex) {
                throw new Exception("Can't get exit items in the exit node", ex);
            }

            // ToList builds every ExitItem now, so callers get a fixed list instead of a query
            // that reruns on each enumeration.
            return ret.ToList();
        }

        /// <summary>
        /// Gets the spawn categories.
        /// </summary>
        /// <returns>Spawns Categories</returns>
        public List<SpawnCategory> GetSpawnCategories() {
            // Spawn categories are read from the Treasure section, not from a section of their
            // own.
            XElement spawnCategoriesXml = GetEntryPointElement("Treasure");
            if (spawnCategoriesXml == null) {
                return null;
            }

            IEnumerable<SpawnCategory> ret;
            // The ToList inside the try builds each SpawnCategory here, so constructor failures
            // surface with the message below.
            try {
                // getting items
                ret = (from s in GetChildElementsByName(spawnCategoriesXml, "SpawnCategory")
                    select new SpawnCategory(s, evaluator)).ToList();
            }
            catch (Exception ex) {
                throw new Exception("Can't get spawn categories in the treasure node", ex);
            }

            return ret.ToList();
        }
    }
}
