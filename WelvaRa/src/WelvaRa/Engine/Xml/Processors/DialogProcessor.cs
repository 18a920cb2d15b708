/*
 * Drives a branching dialogue stored as XML, together with the menu and click-event sections that
 * sit beside it. The base class locates each named entry-point section, and every element read
 * from it is wrapped in a node object that shares the base's evaluator for conditions and actions.
 * StartDialogue caches the Interactions element in _Root and enters the node with the given label.
 * ProcessTransition then searches that cached element for any target label, so a dialogue has to
 * be started before transitions with targets are followed. ResetCurrentState clears both fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using WelvaRa.Engine.Xml.Entities;
using WelvaRa.Engine.Xml.Entities.Dialogs;
using WelvaRa.Engine.Xml.Interfaces;

namespace WelvaRa.Engine.Xml.Processors
{
    public class DialogProcessor : XmlProcessor
    {
        #region Data Members

        /// <summary>
        /// The node most recently entered by StartDialogue or ProcessTransition.
        /// StartDialogue("End") and ResetCurrentState set it to null.
        /// </summary>
        private DialogNode _CurrentNode;

        /// <summary>
        /// The Interactions element cached by the last StartDialogue call, which ProcessTransition
        /// uses to look up target labels.
        /// </summary>
        private XElement _Root;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DialogProcessor" /> class.
        /// </summary>
        /// <param name="statments">The statments.</param>
        /// <param name="logger">The logger.</param>
        public DialogProcessor(IStatements statments, ILogger logger) : base(statments, logger)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the current node.
        /// </summary>
        /// <value>
        ///     The current node.
        /// </value>
        public DialogNode CurrentNode
        {
            get { return _CurrentNode; }
        }

        #endregion

        #region Members

        /// <summary>
        ///     Triggers the click events.
        /// </summary>
        public void TriggerClickEvents()
        {
            var root = GetEntryPointElement("ClickEvents");
            if (root == null) return;


            IEnumerable<Event> events;
            try
            {
                // Select is deferred, so each Event is constructed only when the loop below
                // enumerates it, not inside this try.
                events = GetChildElementsByName(root, "Event").Select(e => new Event(e, evaluator));
            }
            catch (Exception ex)
            {
                throw new Exception("Can't get click events in the event node", ex);
            }

            // Where and foreach interleave: each event's condition is checked just before its own
            // action runs. An action can therefore change whether later events in document order
            // pass.
            var activeEvents = events.Where(clickEvent => clickEvent.CheckCondition());

            foreach (var e in activeEvents)
            {
                e.EvaluateAction();
            }
        }

        /// <summary>
        ///     Gets the menu.
        /// </summary>
        public List<DialogMenuItem> GetMenu()
        {
            var root = GetEntryPointElement("Menu");
            if (root == null) return null;

            IEnumerable<DialogMenuItem> menuItems;
            try
            {
                menuItems = GetChildElementsByName(root, "MenuItem").Select(m => new DialogMenuItem(m, evaluator));
            }
            catch (Exception ex)
            {
                throw new Exception("Can't get menu items in the menu node", ex);
            }

            // Items are grouped by their Text, in order of first appearance. For each group, only
            // the first item whose condition holds is kept, and a group with no passing item is
            // dropped. For example, two "Leave" items with conditions false then true yield only
            // the second.
            var menuGroups = menuItems.GroupBy(m => m.Text);
            var retVal = new List<DialogMenuItem>();
            foreach (var group in menuGroups)
            {
                foreach (var dialogMenuItem in group.Where(dialogMenuItem => dialogMenuItem.CheckCondition()))
                {
                    retVal.Add(dialogMenuItem);
                    break;
                }
            }


            return retVal;
        }

        /// <summary>
        ///     Gets the display name.
        /// </summary>
        public string GetDisplayName()
        {
            // The name is taken from the displayName attribute, then the name attribute, and is an
            // empty string when neither exists.
            var root = GetRoot();
            if (root == null)
                return string.Empty;

            var displayNameAttribute = root.Attribute("displayName");
            if (displayNameAttribute != null) return displayNameAttribute.Value;

            var nameAttribute = root.Attribute("name");
            return nameAttribute != null ? nameAttribute.Value : string.Empty;
        }

        /// <summary>
        ///     Starts the dialogue.
        /// </summary>
        /// <param name="target">The target.</param>
        public DialogNode StartDialogue(string target)
        {
            // "End" finishes the dialogue without reading the document. It clears the current node
            // and returns null.
            if (target == "End")
            {
                _CurrentNode = null;
                return _CurrentNode;
            }

            // The Interactions section is looked up again on every start, replacing any previously
            // cached element.
            _Root = GetEntryPointElement("Interactions");
            if (_Root == null)
            {
                throw new Exception("Can't find interaction node in the document");
            }

            XElement node;
            try
            {
                node = GetDescendantElementWithAttributeByName(_Root, "Node", "label", target);
            }
            catch (Exception ex)
            {
                throw new Exception(
                    string.Format("Can't get node in the interaction section with label '{0}'", target), ex);
            }

            if (node == null)
            {
                throw new Exception(string.Format("Can't find node in the interaction section with label '{0}'",
                    target));
            }
            // Entering a node immediately runs its action, before the node is returned to the
            // caller.
            _CurrentNode = new DialogNode(node, evaluator);

            CurrentNode.EvaluateAction();

            return CurrentNode;
        }

        /// <summary>
        ///     Processes the transition.
        /// </summary>
        /// <param name="transition">The transition.</param>
        public DialogNode ProcessTransition(DialogTransition transition)
        {
            // The transition's own action always runs first, even when its target is "End".
            transition.EvaluateAction();

            XElement node;

            // A target attribute jumps to any labelled Node in the Interactions section. Without
            // one, the next node must be nested directly inside the transition element.
            var targetAttribute = transition.XmlElement.Attribute("target");
            if (targetAttribute != null)
            {
                var target = targetAttribute.Value;
                // "End" returns null here but leaves _CurrentNode pointing at the node last
                // entered.
                if (target == "End") return null;


                try
                {
                    node = GetDescendantElementWithAttributeByName(_Root, "Node", "label", target);
                }
                catch (Exception ex)
                {
                    throw new Exception(
                        string.Format("Can't get node in the interaction section with label '{0}'", target), ex);
                }
            }
            else
            {
                try
                {
                    node = GetChildElementByName(transition.XmlElement, "Node");
                }
                catch (Exception ex)
                {
                    throw new Exception(
                        string.Format("Can't get child node in the current transition."), ex);
                }
            }

            if (node == null)
            {
                throw new Exception(string.Format("Can't find next node in the current transition."));
            }

            _CurrentNode = new DialogNode(node, evaluator);

            CurrentNode.EvaluateAction();

            return CurrentNode;
        }

        /// <summary>
        ///     Resets the current state.
        /// </summary>
        public void ResetCurrentState()
        {
            _CurrentNode = null;
            _Root = null;
        }

        #endregion
    }
}
