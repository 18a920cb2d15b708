/*
 * Shows credits read from XML as a horizontal strip of columns in a band near the bottom of the
 * screen, drawn with immediate-mode GUI. Start parses the groups and FormCredits lays them out
 * into columns. After a ten-second pause, Update scrolls the strip left and lets a pointer drag
 * it. The strip is drawn twice, at offset and offsetSecond, and a copy that leaves on the left is
 * moved back to the right so the scroll appears endless.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WelvaRa.Engine.Xml.Processors;
using WelvaRa.Engine.Xml.Entities.Credits;

public class Credits : MonoBehaviour {

    public GUISkin skin;

    private List<GroupNode> credits;

    /// <summary>
    /// Column index mapped to its rectangle and its lines; each line is its text plus true for the
    /// bold header style.
    /// </summary>
    private Dictionary<int, KeyValuePair<Rect, List<KeyValuePair<string, bool>>>> _credits;

    // Use this for initialization
    void Start()
    {
        credits = new List<GroupNode>();

        CreditsProcessor processor = new CreditsProcessor(null,null);
        string xml = ResourceManager.LoadCreditsXml();
        // With no XML the group list stays empty, so no columns are formed and nothing is drawn.
        if (xml!=string.Empty)
        {
            processor.ParseDocument(xml);
            CreditsNode node = processor.GetGroups();
            credits = node.Groups;
        }

        // A band 130 reference pixels tall, starting 640 down, scaled by the height multiplier;
        // span is the left padding of each copy.
        creditsRect = new Rect(0, 640 * GUIManager.currentAspectRatioMultipler, Screen.width, 130 * GUIManager.currentAspectRatioMultipler);
        span = 10 * GUIManager.currentAspectRatioMultipler;

        _credits = new Dictionary<int, KeyValuePair<Rect, List<KeyValuePair<string, bool>>>>();
        FormCredits();
        StartCoroutine(PauseBeforeScrolling());
    }

    // Update is called once per frame
    void Update()
    {
        if (isScrolling)
        {
            MovingCredits();
            if (PointerControl.CheckPointerDown())
            {
                lastPos = PointerControl.GetPointerPosition();
            }
            else if (PointerControl.CheckPointerUp())
            {
                lastPos = Vector3.zero;
            }
            else if (PointerControl.CheckHoldingTouch() && creditsRect.Contains(new Vector2(lastPos.x, Screen.height - lastPos.y)))
            {
                float deltaX = lastPos.x - PointerControl.GetPointerPosition().x;
                offset -= deltaX;
                offsetSecond -= deltaX;
                // Dragging left sends a copy whose right end has passed the left edge back to
                // creditsLength. Dragging right, once one copy's left end shows between span and
                // the screen edge, places the other copy just before it, one span further left.
                if (deltaX > 0)
                {
                    if (offset + creditsLength < 0)
                    {
                        offset = creditsLength;
                    }
                    else if (offsetSecond + creditsLength < 0)
                    {
                        offsetSecond = creditsLength;                        
                    }
                }
                else if (deltaX < 0)
                {
                    if (offset > span && offset < Screen.width)
                    {
                        offsetSecond = -creditsLength + offset - span;
                    }
                    else if (offsetSecond > span && offsetSecond < Screen.width)
                    {
                        offset = -creditsLength + offsetSecond - span;
                    }                    
                }
             
                lastPos = PointerControl.GetPointerPosition();
            }
        }
    }

    void OnGUI()
    {
        ShowCredits();
    }

    private void ShowCredits()
    {
        GUI.BeginGroup(creditsRect);
        if (_credits != null)
        {
            foreach (var keyPair in _credits)
            {
                // Each column is shifted by its copy's offset plus span, and its lines stack
                // downward 15 reference pixels apart.
                Rect currRect = new Rect(keyPair.Value.Key.x + offset + span, keyPair.Value.Key.y, keyPair.Value.Key.width, keyPair.Value.Key.height);
                foreach (var keyValue in keyPair.Value.Value)
                {
                    GUI.Label(currRect, keyValue.Key, keyValue.Value ? GUIManager.GenerateStyle(skin.GetStyle("creditsBoldText")) : GUIManager.GenerateStyle(skin.GetStyle("creditsText")));
                    currRect.y += 15 * GUIManager.currentAspectRatioMultipler;
                }
            }

            foreach (var keyPair in _credits)
            {
                Rect currRect = new Rect(keyPair.Value.Key.x + offsetSecond + span, keyPair.Value.Key.y, keyPair.Value.Key.width, keyPair.Value.Key.height);
                foreach (var keyValue in keyPair.Value.Value)
                {
                    GUI.Label(currRect, keyValue.Key, keyValue.Value ? GUIManager.GenerateStyle(skin.GetStyle("creditsBoldText")) : GUIManager.GenerateStyle(skin.GetStyle("creditsText")));
                    currRect.y += 15 * GUIManager.currentAspectRatioMultipler;
                }
            }
        }
        GUI.EndGroup();
    }

    private void FormCredits()
    {
        foreach (GroupNode node in credits)
        {
            int i = 0;

            // Each group opens a new column holding its bold header, at x = index*150 scaled.
            _credits.Add(_credits.Count, new KeyValuePair<Rect, List<KeyValuePair<string, bool>>>(
                new Rect(_credits.Count * 150 * GUIManager.currentAspectRatioMultipler, 0, 150 * GUIManager.currentAspectRatioMultipler, 100 * GUIManager.currentAspectRatioMultipler), 
                new List<KeyValuePair<string, bool>>(new KeyValuePair<string, bool>[]{new KeyValuePair<string, bool>(node.Header,true)})));
            foreach (NameNode name in node.GroupNames)
            {
                i++;
                // Every fifth name starts a new column, so the header column holds the header and
                // four names and later columns hold five names. Eight names give a column of
                // header plus four, then a column of four.
                if (i % 5 == 0)
                {
                    _credits.Add(_credits.Count, new KeyValuePair<Rect, List<KeyValuePair<string, bool>>>(
                new Rect(_credits.Count * 150 * GUIManager.currentAspectRatioMultipler, 0, 150 * GUIManager.currentAspectRatioMultipler, 100 * GUIManager.currentAspectRatioMultipler),
                new List<KeyValuePair<string, bool>>(new KeyValuePair<string, bool>[] { new KeyValuePair<string, bool>(name.Name,false) })));
                }
                else
                {
                    _credits[_credits.Count-1].Value.Add(new KeyValuePair<string,bool>(name.Name, false));
                }
            }

        }

        // The second copy starts exactly one strip length to the right of the first.
        creditsLength = _credits.Count * 150 * GUIManager.currentAspectRatioMultipler;
        offsetSecond = creditsLength;
    }

    private void MovingCredits()
    {
        // Both copies drift left at 5 reference pixels per second.
        offset -= 5 * GUIManager.currentAspectRatioMultipler * Time.deltaTime;
        offsetSecond -= 5 * GUIManager.currentAspectRatioMultipler * Time.deltaTime;

        // When one copy's offset truncates to zero, the other copy is moved to creditsLength,
        // behind it.
        if ((int)offsetSecond == 0)
        {
            offset = creditsLength;
        }
        else if ((int)offset == 0)
        {
            offsetSecond = creditsLength;
        }
    }

    private IEnumerator PauseBeforeScrolling()
    {
        yield return new WaitForSeconds(10f);
        isScrolling = true;
    }

    private bool isScrolling;

    private Rect creditsRect;

    private Vector3 lastPos;

    private float offset, offsetSecond, span, creditsLength;
}
