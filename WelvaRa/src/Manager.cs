/*
 * Runs a round of the shooting minigame. Start zeroes the shared GlobalData counters, takes gold
 * from the player (or 100 with no player) and finds the UI and shooter objects by name. Each OnGUI
 * call copies the counters into the Number displays, closes panels on mouse events, draws the
 * auto-fire toggle and fires once Update's timer passes GlobalData.AutoFireSpeed. Fire spends one
 * ball per shot, and AddPoints adds to both score and balls left.
 */
using System;
using UnityEngine;

public class Manager : MonoBehaviour
{
    public bool AutoFireEnabled;

    /// <summary>
    /// Seconds since the last auto-fire shot: it grows in Update and is reset in OnGUI after each
    /// shot, so the auto-fire rate follows GlobalData.AutoFireSpeed rather than the frame count.
    /// </summary>
    private float _timePassed = 0f;
    private Number ballsLeft;
    private Number ballsFired;
    private Number score;
    private Number goldCoins;
    private InstructionsWindow instructionsWindow;
    private GetStarted getStarted;
    private Shooter shooter;

    public AudioClip NoBallReleaseAudio;
    public AudioClip FireButtonReleasedAudio;
    public AudioClip NoMoreBallsAudio;

    private AudioSource audioSource;

    ///////////////////////////////////////////////////////////////
    ///   METHODS   ///////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////

    private void Start()
    {
        GlobalData.BallsLeft = 0;
        GlobalData.BallsFired = 0;
        GlobalData.Score = 0;
        GlobalData.GoldLost = 0;

        if (GameContext.Player != null)
        {
            GlobalData.GoldCoins = GameContext.Player.GoldCoins;
        }
        else
        {
            GlobalData.GoldCoins = 100;
        }
        ballsLeft = GameObject.Find("UI Number Balls Left").GetComponent(typeof(Number)) as Number;
        ballsFired = GameObject.Find("UI Number Balls Fired").GetComponent(typeof(Number)) as Number;
        score = GameObject.Find("UI Number Score").GetComponent(typeof(Number)) as Number;
        goldCoins = GameObject.Find("UI Number Gold Coins").GetComponent(typeof(Number)) as Number;
        instructionsWindow = GameObject.Find("UI Instructions Window").GetComponent(typeof(InstructionsWindow)) as InstructionsWindow;
        getStarted = GameObject.Find("UI Get Started").GetComponent(typeof(GetStarted)) as GetStarted;
        shooter = GameObject.Find("Shooter").GetComponent(typeof(Shooter)) as Shooter;
        audioSource = audio;
    }

    // Update is called once per frame
    private void Update()
    {
        _timePassed += Time.deltaTime;
    }

    public bool _isPressed = false;

    private void OnGUI()
    {
        // Gold is read again from the player on every GUI event, so changes made elsewhere show at
        // once.
        if (GameContext.Player != null)
        {
            GlobalData.GoldCoins = GameContext.Player.GoldCoins;
        }
        ballsLeft.DisplayNumber = GlobalData.BallsLeft.ToString();
        ballsFired.DisplayNumber = GlobalData.BallsFired.ToString();
        score.DisplayNumber = GlobalData.Score.ToString();
        goldCoins.DisplayNumber = GlobalData.GoldCoins.ToString();

        // Any mouse press anywhere closes the instructions, so the release that opens them stays
        // open; any release closes the get-started panel.
        if(Event.current.isMouse && Event.current.type == EventType.MouseDown)
        {
            instructionsWindow.SetActive(false);
        }
        if(Event.current.isMouse && Event.current.type == EventType.MouseUp)
        {
            getStarted.SetActive(false);
            
        }

        // The toggle's rectangle is in reference-layout units scaled by the aspect multiplier,
        // with the left margin added to x; the returned state replaces AutoFireEnabled on each
        // call.
        AutoFireEnabled = GUI.Toggle(
            new Rect((1000f * GUIManager.currentAspectRatioMultipler) + CameraSetupMinigame.left,
                    (740f * GUIManager.currentAspectRatioMultipler), 
                    (20 * GUIManager.currentAspectRatioMultipler), 
                    (20 * GUIManager.currentAspectRatioMultipler)),
            AutoFireEnabled,
            "");

        // OnGUI can run several times per frame, but resetting _timePassed after a shot allows at
        // most one auto shot per interval; Random.Range with int bounds excludes the upper one, so
        // the speed is 1 to 99.
        if (!ExitBeechinko.showEndGamePopup && AutoFireEnabled && _timePassed > GlobalData.AutoFireSpeed)
        {
            Fire(UnityEngine.Random.Range(1, 100));
            _timePassed = 0f;
        }
    }

    public void Fire(int FiringSpeed)
    {
        // With no balls left, nothing fires and only the empty clip plays. Because the count drops
        // on each shot, the out-of-balls clip plays on the shot that takes it to zero.
        if (GlobalData.BallsLeft > 0)
        {
            if (GameContext.IsVoicesEnabled)
            {
                audioSource.PlayOneShot(FireButtonReleasedAudio);
            }
            shooter.Fire(FiringSpeed);
            GlobalData.BallsFired++;
            GlobalData.BallsLeft--;

            if (GlobalData.BallsLeft == 0 && GameContext.IsVoicesEnabled)
            {
                audioSource.PlayOneShot(NoMoreBallsAudio);
            }
        }
        else
        {
            if (GameContext.IsVoicesEnabled)
            {
                audioSource.PlayOneShot(NoBallReleaseAudio);
            }
        }
    }

    public void AddPoints(int pointsToScore)
    {
        if (!ExitBeechinko.showEndGamePopup)
        {
            // Each point also grants one ball, so AddPoints(10) adds 10 to the score and 10 balls;
            // points are ignored once the end-game popup is up.
            GlobalData.BallsLeft = GlobalData.BallsLeft + pointsToScore;
            GlobalData.Score = GlobalData.Score + pointsToScore;
        }
    }

    public void DisableSound()
    {
        AudioListener.volume = 0;
    }

    public void EnableSound()
    {
        AudioListener.volume = 1;
    }
}
