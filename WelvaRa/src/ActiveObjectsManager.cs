/*
 * Runs dialogue with the interaction object the player selects. The object's XML is loaded into
 * one shared DialogProcessor, its click events are fired, and the menu or the current node comes
 * back as ActionInfo or DialogInfo for display. InteractSelectedObject or OpenInteraction must run
 * first, because they set the current object and parse its document; StartDialogue then enters a
 * node, and ProcessTransition moves on from the processor's current node. After each step the
 * voiceover is set from the node's sound file or set to null, and quests are updated.
 */
using System.Linq;
using WelvaRa.Engine.Xml.Entities.Dialogs;
using WelvaRa.Engine.Xml.Interfaces;
using WelvaRa.Engine.Xml.Processors;
using UnityEngine;

public class ActiveObjectsManager : ManagerBase
{
    /// <summary>
    /// Display name read from the parsed document when a dialogue starts. Only ProcessDialogTarget
    /// writes it, so it keeps the previous object's value until the next dialogue begins; an empty
    /// value makes CurrentDisplayName fall back to the object name.
    /// </summary>
    private string currentDisplayName = string.Empty;
    private InteractionObject currentInterractionObject;
    private Texture currentInteractionImage;
    private readonly DialogProcessor dialogProcessor;

    /// <summary>
    /// Label of the transition last passed to ProcessTransition; starting a new dialogue does not
    /// clear it.
    /// </summary>
    private string lastTransitionLabel = string.Empty;

    public ActiveObjectsManager()
    {
        // The ManagerBase constructor runs before this body, so statments and logger are already
        // set when the processor receives them.
        dialogProcessor = new DialogProcessor(statments, logger);
    }

    public string CurrentObjectName
    {
        get
        {
            if (currentInterractionObject == null)
            {
                return string.Empty;
            }
            return currentInterractionObject.Name;
        }
    }

    public string CurrentDisplayName
    {
        get
        {
            // Only an exact empty string falls back to the object name.
            if (currentDisplayName != string.Empty)
            {
                return currentDisplayName;
            }
            return CurrentObjectName;
        }
    }

    public string LastNodeLabel
    {
        // Follows the processor's current node, so it changes on StartDialogue and
        // ProcessTransition, and is empty when there is no node.
        get { return dialogProcessor.CurrentNode != null ? dialogProcessor.CurrentNode.Label : string.Empty; }
    }

    public string LastTransitionLabel
    {
        get { return lastTransitionLabel; }
    }

    /// <summary>
    /// Each menu entry is wrapped with its own text and with the entry itself as the second
    /// argument. Returns null when the object has no XML or the processor gives no menu.
    /// </summary>
    public ActionInfo[] InteractSelectedObject(InteractionObject interactionObject)
    {
        if (DebugEngine.ShowCommonLogs)
        {
            Debug.Log(string.Format("Interacting with '{0}' object", interactionObject.Name));
        }

        // The object is replaced before the XML check, so it changes even when no XML is found.
        currentInterractionObject = interactionObject;

        string xml = interactionObject.GetXml();
        if (xml != string.Empty)
        {
            dialogProcessor.ParseDocument(xml);
            // Click events fire on every interaction, before the menu is read.
            dialogProcessor.TriggerClickEvents();

            var menu = dialogProcessor.GetMenu();

            if ((menu == null))
            {
                return null;
            }
            return (menu.Select(m => new ActionInfo(m.Text, m))).ToArray();
        }
        if (DebugEngine.ShowCommonLogs)
        {
            Debug.LogWarning(string.Format("Can't find xml for '{0}' object", interactionObject.Name));
        }
        return null;
    }

    /// <summary>
    /// Without a Target, no new node is entered, and the returned info describes whatever node was
    /// already current. The item's action is evaluated after the dialogue starts and before quests
    /// are updated.
    /// </summary>
    public DialogInfo StartDialogue(DialogMenuItem dialogMenuItem)
    {
        if (dialogMenuItem == null)
        {
            return null;
        }
        if (!string.IsNullOrEmpty(dialogMenuItem.Target))
        {
            ProcessDialogTarget(dialogMenuItem.Target);
        }
        dialogMenuItem.EvaluateAction();
        GameContext.Player.Quests.UpdateQuests();
        return GetDialogInfo(dialogProcessor.CurrentNode);
    }

    /// <summary>
    /// Does the same as the menu-item overload but evaluates no action; OpenInteraction uses it to
    /// jump straight to a labelled node.
    /// </summary>
    public DialogInfo StartDialogue(string target)
    {
        if (string.IsNullOrEmpty(target))
        {
            return null;
        }

        ProcessDialogTarget(target);

        GameContext.Player.Quests.UpdateQuests();
        return GetDialogInfo(dialogProcessor.CurrentNode);
    }

    /// <summary>
    /// Looks up a scene collider by name, rebuilds the current object from that collider's object
    /// id, parses and fires the object's click events, then starts at targetLabel. Only the
    /// missing-collider path resets the processor state; the missing-XML path returns null with the
    /// new object already set.
    /// </summary>
    public DialogInfo OpenInteraction(string name, string targetLabel)
    {
        if (DebugEngine.ShowCommonLogs)
        {
            Debug.Log(string.Format("OpenInteraction with '{0}' object on the node {1}", name, targetLabel));
        }

        GameObject go = SpritesUtils.GetColliderByName(name);
        if (go == null)
        {
            Debug.LogError(string.Format("Can't find game object with name {0}.", name));
            dialogProcessor.ResetCurrentState();
            return null;
        }

        currentInterractionObject = new ActiveInteractionObject(SpritesUtils.GetObjectId(go.name));

        string xml = currentInterractionObject.GetXml();
        if (xml != string.Empty)
        {
            dialogProcessor.ParseDocument(xml);
            dialogProcessor.TriggerClickEvents();
            return StartDialogue(targetLabel);
        }
        Debug.LogWarning(string.Format("Can't find xml for '{0}' object", go.name));
        return null;
    }

    /// <summary>
    /// actionTag must be a DialogTransition, as produced by GetDialogInfo; any other type makes the
    /// cast throw, and a null tag throws when its Label is read.
    /// </summary>
    public DialogInfo ProcessTransition(object actionTag)
    {
        DialogTransition transition = ((DialogTransition) actionTag);

        // The label is recorded before the transition is processed, so it is updated even when no
        // next node follows.
        lastTransitionLabel = transition.Label;

        DialogNode nextNode = dialogProcessor.ProcessTransition(transition);

        // When there is no next node, or the node has no sound file, SetVoiceover gets null rather
        // than leaving the earlier call in place.
        if (nextNode != null && !string.IsNullOrEmpty(nextNode.SoundFile))
        {
            GameContext.VoiceoverManager.SetVoiceover(nextNode.SoundFile);
        }
        else
        {
            GameContext.VoiceoverManager.SetVoiceover(null);
        }

        GameContext.Player.Quests.UpdateQuests();
        return GetDialogInfo(nextNode);
    }

    /// <summary>
    /// Needs currentInterractionObject to be set. The image and display name are captured once here
    /// and reused for every DialogInfo built until the next dialogue starts.
    /// </summary>
    private void ProcessDialogTarget(string target)
    {
        currentInteractionImage = currentInterractionObject.GetImage();

        currentDisplayName = dialogProcessor.GetDisplayName();

        var node = dialogProcessor.StartDialogue(target);
        if (node != null && !string.IsNullOrEmpty(node.SoundFile))
        {
            GameContext.VoiceoverManager.SetVoiceover(node.SoundFile);
        }
        else
        {
            GameContext.VoiceoverManager.SetVoiceover(null);
        }
    }


    /// <summary>
    /// A null node yields null. Otherwise each transition is wrapped with the transition itself as
    /// the second argument, which ProcessTransition later casts back.
    /// </summary>
    private DialogInfo GetDialogInfo(DialogNode node)
    {
        if (node == null)
        {
            return null;
        }

        return new DialogInfo(currentInteractionImage, CurrentDisplayName, node.Text,
                              (node.Transitions.Select(m => new ActionInfo(m.Text, m))).ToArray());
    }
}
