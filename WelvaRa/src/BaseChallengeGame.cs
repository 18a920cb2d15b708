/*
 * Base for challenge minigames: a press outside minigameBounds ends the game as a loss, and a
 * derived class calls Win when its puzzle is solved. Win launches two fireworks copies that trace
 * opposite halves of the bounds. It then waits six seconds, runs WinStatement through the
 * evaluator and closes the challenge. Lose runs LoseStatement and closes the challenge at once.
 * cw1 and cw2 are the shared state: while cw1 exists, presses outside the bounds are ignored, and
 * the lose path destroys both copies if both exist.
 */
using System.Collections;
using WelvaRa.Engine.Xml;
using UnityEngine;

public class BaseChallengeGame : MonoBehaviour
{
	/// <summary>
	/// Screen-space rectangle used both for the outside-press test and to lay out the fireworks
	/// paths; FiverBoard.Init fills it for FiverManager.
	/// </summary>
	public Rect minigameBounds;
	public ChallengeWin fireworks;
	
    public string WinStatement { get; set; }

    public string LoseStatement { get; set; }

    private Evaluator evaluator;
    private ChallengeWin cw1;
    private ChallengeWin cw2;

    protected void Awake()
    {
        // Created in Awake so that both end coroutines can evaluate their statements.
        evaluator = new Evaluator(new Statements(), new Logger());
    }

    protected virtual void Update()
    {
        // Once a win has started its fireworks, a press outside no longer loses.
        if (cw1 == null && PointerControl.CheckPointerDown())
        {
            if (!minigameBounds.Contains(PointerControl.GetPointerPosition()))
            {
                Lose();
            }
        }
    }

    protected void Win()
    {
        StartCoroutine(EndGameWin());
        GameContext.InterfaceSoundManager.PlaySound("Challenge Win");
    }

    IEnumerator EndGameWin()
    {
		// Right-hand path runs from the bottom edge's midpoint to the bottom-right corner, up to
		// the top-right corner, then inward to 150 × multiplier right of center. With xMin 100,
		// width 400 and multiplier 1, the end x is 500 - 50 = 450.
		Vector3[] points = new Vector3[4] {
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(minigameBounds.xMin + minigameBounds.width/2,minigameBounds.yMin)),
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(minigameBounds.xMax,minigameBounds.yMin)),
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(minigameBounds.xMax,minigameBounds.yMax)),
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(minigameBounds.xMax - (minigameBounds.width/2 - 150 * GUIManager.currentAspectRatioMultipler),minigameBounds.yMax))
		};		
		cw1 = (ChallengeWin)Instantiate(fireworks);
		cw1.path = points;
		
		// Mirror path on the left side ends 150 × multiplier left of center (150 in the same
		// example), so the two copies stop 300 units apart.
		points = new Vector3[4] {
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(minigameBounds.xMin + minigameBounds.width/2,minigameBounds.yMin)),
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(minigameBounds.xMin,minigameBounds.yMin)),
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(minigameBounds.xMin,minigameBounds.yMax)),
			Camera.mainCamera.ScreenToWorldPoint(new Vector3(minigameBounds.xMin + (minigameBounds.width/2 - 150 * GUIManager.currentAspectRatioMultipler),minigameBounds.yMax))
		};	
		cw2 = (ChallengeWin)Instantiate(fireworks);
		cw2.path = points;
		
		// Because cw1 is already assigned, the outside-press loss in Update stays blocked during
		// this wait.
		yield return new WaitForSeconds(6);
		
        if (!string.IsNullOrEmpty(WinStatement))
            evaluator.EvaluateAction(WinStatement);
		Destroy(cw1.gameObject);
		Destroy(cw2.gameObject);
        GameContext.MiniGamesManager.CloseChallenge();
        GameContext.MiniGamesManager.isChallengeOpened = false;
    }

    protected void Lose()
    {
        StartCoroutine(EndGameLose());
    }

    IEnumerator EndGameLose()
    {
        yield return new WaitForSeconds(0f);

        if (!string.IsNullOrEmpty(LoseStatement))
            evaluator.EvaluateAction(LoseStatement);
		// The fireworks exist only if a win started first. On a plain loss both are null and
		// nothing is destroyed.
		if(cw1 != null && cw2 != null) {
			Destroy(cw1.gameObject);
			Destroy(cw2.gameObject);
		}
        GameContext.MiniGamesManager.CloseChallenge();
        GameContext.MiniGamesManager.isChallengeOpened = false;
    }
}
