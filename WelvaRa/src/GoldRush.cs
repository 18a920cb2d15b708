/*
 * Drives the frame around a match-three minigame. It reads an optional time limit from the
 * minigame manager, animates a candle burning down over that limit and flickers two lights each
 * frame. When a timed game's clock runs out, it darkens the lights, hides the flame and, two
 * seconds later, raises the static showEndGamePopup flag. OnGUI draws the result popup while that
 * flag is set, counting a score of at least 500 as a win. Its Ok button runs the manager's win or
 * lose statement through the evaluator and clears the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WelvaRa.Engine.Xml;

public class GoldRush : MonoBehaviour
{
#region Fields

    public GUISkin skin;
    public bool timeLimited;
    public float gameTimer;

    public GameObject lightOne;
    public GameObject lightTwo;
    public GameObject candle;
    public GameObject candleFlame;

    /// <summary>
    /// Static, so GridView.SelectItem can read it too and ignore clicks while the popup is up;
    /// OnGUI clears it when Ok is pressed.
    /// </summary>
    public static bool showEndGamePopup;

    /// <summary>
    /// Set once so the shutdown branch in Update runs only on the first frame after the timer ends,
    /// not every frame after.
    /// </summary>
    private bool isStoped;

    /// <summary>
    /// Runs the minigame manager's win or lose statement text when the popup is confirmed.
    /// </summary>
    private Evaluator evaluator;

    private float timeLimit;

    private bool flameScaling;

#endregion

#region Unity Functions

    private void Start()
    {
        evaluator = new Evaluator(new Statements(), new Logger());
        if (GameContext.MiniGamesManager != null)
        {
            // Manager values override the inspector: boolParam turns the limit on and intParam
            // gives its length in seconds, since Update counts it down by frame time.
            timeLimited = GameContext.MiniGamesManager.boolParam;
            gameTimer = GameContext.MiniGamesManager.intParam;
        }
        candleFlame.transform.localScale = new Vector3(GUIManager.currentAspectRatioMultipler, GUIManager.currentAspectRatioMultipler);

        if (timeLimited)
        {
            timeLimit = gameTimer;
            // Both tweens last the whole limit and ease linearly, so the candle sinks 80 units and
            // the flame shrinks at a steady rate as the timer counts down.
            iTween.MoveBy(candle.gameObject, iTween.Hash("name", "candleBurns", "y", -80, "time", timeLimit, "easetype", "linear"));
            iTween.ScaleBy(candleFlame.gameObject, iTween.Hash("name", "flameScale", "amount", new Vector3(GUIManager.currentAspectRatioMultipler / 2, GUIManager.currentAspectRatioMultipler / 2), "time", timeLimit, "easetype", "linear"));
        }
    }

    private void Update()
    {
        // The timer stops at or just below zero rather than counting further.
        if (timeLimited && gameTimer > 0)
        {
            gameTimer -= Time.deltaTime;
        }

        // In an untimed game Update never ends the game; the popup opens only once the public
        // static flag is set.
        if(!timeLimited || (timeLimited && gameTimer > 0))
        {              
            var x = GUI.color;
            x.a = UnityEngine.Random.Range(0.3f, 0.5f);
            lightOne.renderer.material.color = x;

            x = GUI.color;
            x.a = UnityEngine.Random.Range(0.5f, 7f);
            lightTwo.renderer.material.color = x;
        }
        else if(!isStoped)
        {
            isStoped = true;
            var x = GUI.color;
            x.a = 0;
            lightOne.renderer.material.color = x;

            x = GUI.color;
            x.a = 0;
            lightTwo.renderer.material.color = x;
            candleFlame.gameObject.active = false;

            // The delay leaves the darkened scene in view for two seconds before the popup
            // appears.
            StartCoroutine(CloseGame());
        }
    }

    public IEnumerator CloseGame()
    {
        yield return new WaitForSeconds(2);
        showEndGamePopup=true;
    }

    private void OnGUI()
    {
        if (showEndGamePopup)
        {                           
            GUILayout.BeginArea(new Rect(Screen.width/2-250*GUIManager.currentAspectRatioMultipler, 200*GUIManager.currentAspectRatioMultipler, 500*GUIManager.currentAspectRatioMultipler, 200*GUIManager.currentAspectRatioMultipler), GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
            // A timed game shows win or lose at the 500-point mark; an untimed one shows the
            // no-more-combinations message.
            if (timeLimited)
            {                
                GUILayout.Label(ScoreManager.Score >= 500 ? Localization.GetValueByKey("Match3Win") : Localization.GetValueByKey("Match3Lose"), GUIManager.GenerateStyle(skin.GetStyle("boldBlackText")));
            }
            else
            {      
                GUILayout.Label(Localization.GetValueByKey("NoMoreCombinations"),GUIManager.GenerateStyle(skin.GetStyle("boldBlackText")));
            }
            GUILayout.FlexibleSpace();
            GUILayout.Label(Localization.GetValueByKey("YourScore")+": "+ScoreManager.Score, GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
            GUILayout.FlexibleSpace();
            
            if (GUILayout.Button(Localization.GetValueByKey("Ok"), GUIManager.GenerateStyle(skin.GetStyle("menuButton"))))
            {  
                if (GameContext.InterfaceSoundManager != null)
                {
                    GameContext.InterfaceSoundManager.PlaySound("Click");
                }
                // Without a minigame manager or a win statement, no action runs and the minigame stays
                // marked open.
                if (GameContext.MiniGamesManager != null && !string.IsNullOrEmpty(GameContext.MiniGamesManager.winStatement))
                {
                    // Uses the same 500-point threshold as the heading, so the statement that runs
                    // matches the message shown.
                    if (ScoreManager.Score >= 500)
                    {
                        evaluator.EvaluateAction(GameContext.MiniGamesManager.winStatement);
                    }
                    else
                    {
                        evaluator.EvaluateAction(GameContext.MiniGamesManager.loseStatement);
                    }

                    GameContext.MiniGamesManager.isMiniGameOpened = false;
                }

                // Cleared in every case, so the popup closes even when no statement ran.
                showEndGamePopup=false;
            }

            GUILayout.EndArea();
        }

    }

#endregion
}
