/*
 * Runs a match-three mini-game on an 8 by 8 board drawn with immediate-mode GUI. When a time limit
 * is set, a candle burns down to show the time left. Each frame, Update clears and scores the
 * lines the matrix finds, starts GetList to end the game or to refill and drop cells, and starts
 * Swap to read pointer selections. iTween value tweens animate swaps and falls; their callbacks
 * move the cell rectangles and clear the isSwaping and moveDownAnimationPlaying flags that gate
 * this work. When time runs out or no move remains, CloseGame shows the end popup, and its button
 * runs the win or lose statement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using WelvaRa.Engine.Xml;

public class PlayingField : MonoBehaviour
{
    public Texture playingField;
    public Texture[] tiles;
    public Rect playingFieldPosition;
    public Texture emptyTile;
    public GameObject boom;
    /// <summary>
    /// Gates GetList so only one runs at a time; it is false while one is in progress.
    /// </summary>
    private bool isCheckingWin = true;

    public bool timeLimited;
    /// <summary>
    /// Seconds left in a timed game. It counts down in Update, and Start may replace it with the
    /// mini-games manager's int parameter.
    /// </summary>
    public float gameTimer;

    private Matrix matrix;
    private Cell firstSelectedCell;
    private Cell secondSelectedCell;

    public Texture border;

    public Texture candleLight;
    public Texture candle;
    public Texture lamp;
    public Rect candleLightPos;
    public Rect candlePos;
    public Rect lampPos;

    public Texture lightOne;
    public Texture lightTwo;
    public Rect lightOnePos;
    public Rect lightTwoPos;

    public GameObject candleFlame;
    public Vector2 candleFlamePos;

    /// <summary>
    /// Number of cells picked for the current swap: 0, 1 or 2. It goes back to 0 once a swap
    /// attempt ends.
    /// </summary>
    private int selectedCount;

    private List<GUIAnimation> booms;

    private Cell curr;
    /// <summary>
    /// Cells that must drop, as returned by RecalculateMatrix; FallCell moves every cell in this
    /// list.
    /// </summary>
    private List<Cell> list;
    /// <summary>
    /// True while a fall tween is updating. It blocks line clearing, refilling and new swaps.
    /// </summary>
    private bool moveDownAnimationPlaying;
    /// <summary>
    /// True from the start of a swap tween until its completion callback clears it; for a failed
    /// swap, the return tween's callback clears it.
    /// </summary>
    private bool isSwaping;
    private Rect firstBorderPosition;
    private bool showFirstBorder;
    private Rect secondBorderPosition;
    private bool showSecondBorder;
    private Rect flameRect;
    private GameObject flame;
    private bool flameScaling;
    /// <summary>
    /// Tween value at the previous FallCell update, so each update moves cells only by the change
    /// since then.
    /// </summary>
    private float lastDelta = 0f;

    public GUISkin skin;
    private bool isStoped;

    private Evaluator evaluator;
    /// <summary>
    /// Initial timer value, kept for the tween durations because gameTimer itself counts down.
    /// </summary>
    private float timeLimit;
    private bool isSliding;
    /// <summary>
    /// Static, so other classes can read or set whether the end popup shows.
    /// </summary>
    public static bool showEndGamePopup = false;
    /// <summary>
    /// Marks a swap the matrix rejected; its tween swaps the cells and then plays them back.
    /// </summary>
    private bool failSwap;

    private void Start()
    {
        ScoreManager.Score = 0;

        // Design-space rectangles are scaled by the aspect multiplier, and x is also shifted by
        // CameraSetupMinigame.left. For example, x 100 with multiplier 1.5 and left 40 becomes
        // 190, while y is only scaled.
        candleLightPos = new Rect(candleLightPos.x * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left, candleLightPos.y * GUIManager.currentAspectRatioMultipler, candleLightPos.width * GUIManager.currentAspectRatioMultipler, candleLightPos.height * GUIManager.currentAspectRatioMultipler);
        candlePos = new Rect(candlePos.x * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left, candlePos.y * GUIManager.currentAspectRatioMultipler, candlePos.width * GUIManager.currentAspectRatioMultipler, candlePos.height * GUIManager.currentAspectRatioMultipler);
        lampPos = new Rect(lampPos.x * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left, lampPos.y * GUIManager.currentAspectRatioMultipler, lampPos.width * GUIManager.currentAspectRatioMultipler, lampPos.height * GUIManager.currentAspectRatioMultipler);
        lightOnePos = new Rect(lightOnePos.x * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left, lightOnePos.y * GUIManager.currentAspectRatioMultipler, lightOnePos.width * GUIManager.currentAspectRatioMultipler, lightOnePos.height * GUIManager.currentAspectRatioMultipler);
        lightTwoPos = new Rect(lightTwoPos.x * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left, lightTwoPos.y * GUIManager.currentAspectRatioMultipler, lightTwoPos.width * GUIManager.currentAspectRatioMultipler, lightTwoPos.height * GUIManager.currentAspectRatioMultipler);

        candleFlamePos = new Vector2(candleFlamePos.x * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left, candleFlamePos.y * GUIManager.currentAspectRatioMultipler);

        matrix = new Matrix(8, 8, tiles, new Rect(playingFieldPosition.x * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left, playingFieldPosition.y * GUIManager.currentAspectRatioMultipler, playingFieldPosition.width * GUIManager.currentAspectRatioMultipler, playingFieldPosition.height * GUIManager.currentAspectRatioMultipler));
        booms = new List<GUIAnimation>();

        // The flame animation is placed and scaled in the same screen space; FlamePosUpdate later
        // moves its coords.
        flame = (GameObject)Instantiate(candleFlame, candleFlamePos, Quaternion.identity);
        ((GUIAnimation)flame.GetComponent(typeof(GUIAnimation))).coords = candleFlamePos;
        ((GUIAnimation)flame.GetComponent(typeof(GUIAnimation))).Scale = GUIManager.currentAspectRatioMultipler;

        evaluator = new Evaluator(new Statements(), new Logger());

        // When the game is launched through the mini-games manager, its bool and int parameters
        // decide whether the game is timed and for how many seconds.
        if (GameContext.MiniGamesManager != null)
        {
            timeLimited = GameContext.MiniGamesManager.boolParam;
            gameTimer = GameContext.MiniGamesManager.intParam;
        }

      if(timeLimited)
        {
            timeLimit = gameTimer;
            // Burning starts the candle tweens, which last the whole time limit.
            Burning();
        }
	}
	
	private void Update()
	{
		if (timeLimited)
		{
			if (gameTimer > 0)
			{
				gameTimer -= Time.deltaTime;
			}

			// Below 40 seconds the flame starts shrinking; flameScaling stops the 40-second tween
			// from being restarted every frame.
			if (gameTimer < 40 && !flameScaling)
			{
				ScaleCandleFlame();
			}
		}

	    // Play continues while the game is untimed or time remains; otherwise the else branch
	    // closes the game once.
	    if (!timeLimited || timeLimited && gameTimer > 0)
	    {
		    if (isCheckingWin)
				StartCoroutine(GetList());

		if (!moveDownAnimationPlaying)
		{
			foreach (var items in matrix.FindLines())
			{
				// Scoring depends on line length: 3 cells give 15, 4 give 25 and 5 give 35. A line
				// of any other length scores nothing but is still cleared.
				if (items.Count == 3)
				{
						ScoreManager.Score += 15;
				}
				else if (items.Count == 4)
				{
					ScoreManager.Score += 25;						
				}
				else if(items.Count == 5)
				{
					ScoreManager.Score += 35;
				}

				foreach (var cell in items)
				{
					// Cleared cells become Empty with the empty texture, and Boom plays an
					// explosion at each one. GetList later refills them and drops the cells above.
					cell.Type = Cell.CellType.Empty;
					cell.Texture = emptyTile;

					Vector2 position = new Vector2(cell.Position.x, cell.Position.y);
					StartCoroutine("Boom", position);
				}
			    // The sound plays once per line, not once per cell.
			    GameContext.InterfaceSoundManager.PlaySound("Treasure Collection Completed");
			}
		}
		// Outside animations, a new Swap coroutine starts every frame and handles that frame's
		// pointer down and up. A Swap that starts a tween sets isSwaping, so Update starts no more
		// while the tween runs.
		if (!moveDownAnimationPlaying && !isSwaping)
			StartCoroutine(Swap());
	    }
	    else
	    {
	        if (!isStoped)
	        {
	            // isStoped makes CloseGame start only once, whether time ran out here or GetList
	            // found no moves.
	            isStoped = true;
                StartCoroutine(CloseGame());
	        }
	    }
	}

    public IEnumerator CloseGame()
    {
        // The popup appears two seconds after the game stops.
        yield return new WaitForSeconds(2);
        showEndGamePopup = true;
    }
	
	/// <summary>
	/// Ends the game once no move is possible and the board is full and still, with no line left to
	/// clear (a swap or fall ending after this frame's clears can leave one). Then it refills
	/// empty cells and starts the fall for any cells that need to drop.
	/// </summary>
	private IEnumerator GetList()
	{
		// Cleared first, so Update starts no other GetList until this one sets the flag back at
		// the end.
		isCheckingWin = false;
		// Waiting a frame means the check below sees the cells that this frame's Update cleared.
		yield return null;
	    if (!moveDownAnimationPlaying && !isSwaping && !matrix.IsHasCombinations() && matrix.FindLines().Count == 0 && !matrix.HasEmptyCells() && !isStoped)
	    {
	        isStoped = true;
            StartCoroutine(CloseGame());
	    }

	    if (!moveDownAnimationPlaying)
		{
		    // Refilling and recalculation happen only when no fall is running; a non-empty list
		    // then starts the next fall tween.
		    matrix.AddNewCells();
		    list = matrix.RecalculateMatrix();
			MoveCellsDown();
	    }

	    isCheckingWin = true;
	}

	private void MoveCellsDown()
	{
		// With nothing to drop, the board stays as it is and no tween starts.
		if (list != null && list.Count != 0)
		{
			MoveCells();
		}
	}

    private IEnumerator Swap()
	{
		// Pointer presses are ignored while a screen fade is running or when no fade object
		// exists.
		if (PointerControl.CheckPointerDown() && GameContext.FadeToBlack != null && !GameContext.FadeToBlack.IsInFade)
		{
			Cell[,] m = matrix.matrix;
			for (int i = 0; i < m.GetLength(0); i++)
			{
				for (int j = 0; j < m.GetLength(1); j++)
				{
				    if (selectedCount == 0)
				    { 
                        // Flips pointer y with Screen.height into GUI coordinates, which grow
                        // downward from the top.
                        var uiInput = new Vector2(PointerControl.GetPointerPosition().x, Screen.height - PointerControl.GetPointerPosition().y);
					    Cell c = m[i, j];

					    // With nothing selected, the pressed cell becomes the first selection;
					    // with one cell selected, it becomes the second, so two taps also make a
					    // swap.
					    if (c.Position.Contains(uiInput))
					    {
					        firstSelectedCell = c;
					        selectedCount++;

					        // Borders are drawn one pixel right of and below the cell.
					        firstBorderPosition = new Rect(firstSelectedCell.Position.x + 1, firstSelectedCell.Position.y + 1,
					            firstSelectedCell.Position.width, firstSelectedCell.Position.height);
					        showFirstBorder = true;
					    } 
				    }
				    else if (selectedCount == 1)
				    {
				        var uiInput = new Vector2(PointerControl.GetPointerPosition().x, Screen.height - PointerControl.GetPointerPosition().y);
					    Cell c = m[i, j];
					    if (c.Position.Contains(uiInput))
					    {
					        secondSelectedCell = c;
					        selectedCount++;

					        secondBorderPosition = new Rect(secondSelectedCell.Position.x + 1, secondSelectedCell.Position.y + 1,
					            secondSelectedCell.Position.width, secondSelectedCell.Position.height);
					        showSecondBorder = true;
					    }			
				    }
				}
			}
		}
        if (PointerControl.CheckPointerUp() && GameContext.FadeToBlack != null && !GameContext.FadeToBlack.IsInFade)
        {
            // On release with one cell selected, dragging past an edge of the cell picks the
            // neighbour on that side. Across the drag direction, the pointer must stay within 4
            // units of the cell's band.
            Vector2 pPos = new Vector2(PointerControl.GetPointerPosition().x, Screen.height - PointerControl.GetPointerPosition().y);
            if (selectedCount == 1)
            {
                // Dragging right picks Column + 1. The bounds checks keep the neighbour inside the
                // grid, so a drag off the board edge picks nothing.
                if (pPos.x > firstSelectedCell.Position.xMax && pPos.y < firstSelectedCell.Position.yMax + 4 && pPos.y > firstSelectedCell.Position.yMin - 4 &&
                    firstSelectedCell.Column < matrix.matrix.GetLength(0) - 1)
                {
                    secondSelectedCell = matrix.matrix[firstSelectedCell.Column + 1, firstSelectedCell.Row];
                }
                else
                    if (pPos.x < firstSelectedCell.Position.xMin && pPos.y < firstSelectedCell.Position.yMax + 4 && pPos.y > firstSelectedCell.Position.yMin - 4 &&
                        firstSelectedCell.Column > 0)
                {
                    secondSelectedCell = matrix.matrix[firstSelectedCell.Column - 1, firstSelectedCell.Row];
                }
                else
                        if (pPos.y > firstSelectedCell.Position.yMax && pPos.x < firstSelectedCell.Position.xMax + 4 && pPos.x > firstSelectedCell.Position.xMin - 4 &&
                            firstSelectedCell.Row < matrix.matrix.GetLength(0) - 1)
                {
                    // Dragging below the cell (larger GUI y) picks Row + 1; dragging above picks
                    // Row - 1.
                    secondSelectedCell = matrix.matrix[firstSelectedCell.Column, firstSelectedCell.Row + 1];
                }
                else
                            if (pPos.y < firstSelectedCell.Position.yMin && pPos.x < firstSelectedCell.Position.xMax + 4 && pPos.x > firstSelectedCell.Position.xMin - 4 &&
                                firstSelectedCell.Row > 0)
                {
                    secondSelectedCell = matrix.matrix[firstSelectedCell.Column, firstSelectedCell.Row - 1];
                }

                // Null means the drag picked no valid neighbour, so the single selection stays and
                // waits for another press or drag.
                if (secondSelectedCell != null)
                {
                    selectedCount++;
                    secondBorderPosition = new Rect(secondSelectedCell.Position.x + 1, secondSelectedCell.Position.y + 1,
                        secondSelectedCell.Position.width, secondSelectedCell.Position.height);
                    showSecondBorder = true;
                }
            }
            
            if (selectedCount == 2)
            {
                // If the two selected cells are not adjacent, both are dropped and no swap
                // happens.
                if (firstSelectedCell.IsNearWith(secondSelectedCell))
                {
                    // A swap the matrix accepts is tweened over 0.5 s and committed after 0.6 s,
                    // so the data changes only after the animation ends.
                    if (matrix.CheckIfSwapTiles(firstSelectedCell, secondSelectedCell))
                    {
                        if (!isSwaping)
                        {
                            isSwaping = true;
                            InitTweening();
                        }

                        yield return new WaitForSeconds(0.6f);
                        matrix.TrySwapTiles(firstSelectedCell, secondSelectedCell);
                    }
                    else
                    {
                        // A rejected swap tweens across and back (0.5 s each way), and this
                        // coroutine waits 1.3 s before clearing the selection.
                        if (!isSwaping && !failSwap)
                        {
                            isSwaping = true;
                            failSwap = true;
                            InitTweening();
                        }

                        yield return new WaitForSeconds(1.3f);
                    }

                    firstSelectedCell = null;
                    secondSelectedCell = null;
                    showFirstBorder = false;
                    showSecondBorder = false;
                    selectedCount = 0;
                }
                else
                {
                    firstSelectedCell = null;
                    secondSelectedCell = null;
                    showFirstBorder = false;
                    showSecondBorder = false;
                    selectedCount = 0;
                }
            }
        }
	}

    private IEnumerator Boom(Vector2 position)
    {
        // Each explosion joins booms so OnGUI draws it; after 1.9 s it is removed and destroyed.
        GameObject particle = (GameObject)Instantiate(boom, position, Quaternion.identity);
        booms.Add((GUIAnimation)particle.GetComponent(typeof(GUIAnimation)));
        ((GUIAnimation)particle.GetComponent(typeof(GUIAnimation))).coords = position;
        yield return new WaitForSeconds(1.9f);
        booms.Remove((GUIAnimation)particle.GetComponent(typeof(GUIAnimation)));
        Destroy(particle);
    }

    private void OnGUI()
    {
        // The board, selection borders and explosions are skipped while a level is loading; the
        // candle, lamp and popup still draw.
        if (!Application.isLoadingLevel)
        {
            GUI.DrawTexture(new Rect(playingFieldPosition.x * GUIManager.currentAspectRatioMultipler + CameraSetupMinigame.left,
                playingFieldPosition.y * GUIManager.currentAspectRatioMultipler, playingFieldPosition.width * GUIManager.currentAspectRatioMultipler,
                playingFieldPosition.height * GUIManager.currentAspectRatioMultipler), playingField);

            Cell[,] m = matrix.matrix;
            for (int i = 0; i < m.GetLength(0); i++)
            {
                for (int j = 0; j < m.GetLength(1); j++)
                {
                    Cell c = m[i, j];
                    GUI.DrawTexture(c.Position, c.Texture);
                }
            }

            if (showFirstBorder)
                GUI.DrawTexture(firstBorderPosition, border);
            if (showSecondBorder)
                GUI.DrawTexture(secondBorderPosition, border);

            foreach (var b in booms)
            {
                b.Draw();
            }
        }

        GUI.DrawTexture(candleLightPos, candleLight);

        if (timeLimited)
        {
            // In timed play the candle is drawn inside a clipping group slightly larger than
            // candlePos. flameRect slides the texture down by up to 80 scaled units, so the part
            // below the group is cut off and the candle looks shorter.
            GUI.BeginGroup(new Rect(candlePos.x + 2 * GUIManager.currentAspectRatioMultipler, candlePos.y + 2 * GUIManager.currentAspectRatioMultipler,
            candlePos.width + 4 * GUIManager.currentAspectRatioMultipler, candlePos.height + 4 * GUIManager.currentAspectRatioMultipler));
            GUI.Label(flameRect, candle);
            GUI.EndGroup();
        }
        else
        {
            GUI.DrawTexture(candlePos, candle);
        }

        // The flame animation shows only while the game is untimed or time remains.
        if (gameTimer > 0 || !timeLimited)
        {
            ((GUIAnimation)flame.GetComponent(typeof(GUIAnimation))).Draw2();
        }

        GUI.DrawTexture(lampPos, lamp);

        if (gameTimer > 0 || !timeLimited)
        {
            // Each GUI pass gives both lights a new random alpha, which makes them flicker.
            Color c = GUI.color;
            c.a = Random.Range(0.3f, 0.5f);
            GUI.color = c;
            GUI.DrawTexture(lightOnePos, lightOne);

            c = GUI.color;
            c.a = Random.Range(0.5f, 7f);
            GUI.color = c;
            GUI.DrawTexture(lightTwoPos, lightTwo);
            // The flicker alpha is not left on what is drawn after the lights.
            GUI.color = new Color(c.r, c.g, c.b, 1f);
        }
        else if (gameTimer <= 0 && !timeLimited)
        {
            Color c = GUI.color;
            c.a = 0f;
            GUI.color = c;
            GUI.DrawTexture(lightOnePos, lightOne);

            c = GUI.color;
            c.a = 0f;
            GUI.color = c;
            GUI.DrawTexture(lightTwoPos, lightTwo);
        }

        if (PlayingField.showEndGamePopup)
        {
            // The popup area is 500 by 200 scaled units, centred horizontally.
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 250 * GUIManager.currentAspectRatioMultipler, 200 * GUIManager.currentAspectRatioMultipler, 500 * GUIManager.currentAspectRatioMultipler, 200 * GUIManager.currentAspectRatioMultipler), GUIManager.GenerateStyle(skin.GetStyle("dialogWindow")));
            if (timeLimited)
            {
                // A timed game is won at 500 points or more; an untimed game ends only because no
                // combination remains.
                GUILayout.Label(ScoreManager.Score >= 500 ? Localization.GetValueByKey("Match3Win") : Localization.GetValueByKey("Match3Lose"), GUIManager.GenerateStyle(skin.GetStyle("boldBlackText")));
            }
            else
            {
                GUILayout.Label(Localization.GetValueByKey("NoMoreCombinations"), GUIManager.GenerateStyle(skin.GetStyle("boldBlackText")));
            }
            GUILayout.FlexibleSpace();
            GUILayout.Label(Localization.GetValueByKey("YourScore") + ": " + ScoreManager.Score, GUIManager.GenerateStyle(skin.GetStyle("dialogTitle")));
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(Localization.GetValueByKey("Ok"), GUIManager.GenerateStyle(skin.GetStyle("menuButton"))))
            {
                if (GameContext.InterfaceSoundManager != null)
                    GameContext.InterfaceSoundManager.PlaySound("Click");

                // The story action runs, and the mini-game is marked closed, only when a mini-games
                // manager has a win statement set.
                if (GameContext.MiniGamesManager != null && !string.IsNullOrEmpty(GameContext.MiniGamesManager.winStatement))
                {
                    // The same 500-point threshold picks the win or the lose statement.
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
                // The popup hides on every Ok press, even without a mini-games manager.
                PlayingField.showEndGamePopup = false;
            }
            GUILayout.EndArea();

            
        }
    }

    private void Burning()
    {
        // Both tweens run linearly over the full time limit. The candle texture slides 80 scaled
        // units down inside its clipping group, and the flame moves 10 right and 110 down, so both
        // reach their ends together as time runs out.
        iTween.ValueTo(gameObject, iTween.Hash("name", "moverPosition", "from", new Rect(0, 0, candlePos.width, candlePos.height),
                                                      "to", new Rect(0, 80 * GUIManager.currentAspectRatioMultipler, candlePos.width, candlePos.height),
                                                "time", timeLimit, "easetype", iTween.EaseType.linear, "delay", 0f, "onupdate", "CandleRectUpdate"));

        iTween.ValueTo(gameObject, iTween.Hash("name", "moverPosition", "from", candleFlamePos,
                                                      "to", new Vector2(candleFlamePos.x + 10 * GUIManager.currentAspectRatioMultipler, candleFlamePos.y + 110 * GUIManager.currentAspectRatioMultipler),
                                                "time", timeLimit, "easetype", iTween.EaseType.linear, "delay", 0f, "onupdate", "FlamePosUpdate"));
    }

    private void ScaleCandleFlame()
    {
        flameScaling = true;

        // Scales the flame from the aspect multiplier down to 0.5 over 40 seconds. This matches
        // the 40-second threshold in Update, so the shrink ends about when the timer does.
        iTween.ValueTo(gameObject, iTween.Hash("name", "moverPosition", "from", GUIManager.currentAspectRatioMultipler,
                                                      "to", 0.5f,
                                                "time", 40f, "easetype", iTween.EaseType.linear, "delay", 0f, "onupdate", "ScaleFlame"));
    }
    
    /// <summary>
    /// Called by name by the Burning candle tween on each update.
    /// </summary>
    private void CandleRectUpdate(Rect newRect)
    {
        flameRect = newRect;
    }

    private void FlamePosUpdate(Vector2 newVect)
    {
        ((GUIAnimation)flame.GetComponent(typeof(GUIAnimation))).coords = newVect;
    }

    private void ScaleFlame(float newScale)
    {
        ((GUIAnimation)flame.GetComponent(typeof(GUIAnimation))).Scale = newScale;
    }

    private void InitTweening()
    {
        // The two cells swap places on screen by crossing tweens; the second one, ending with
        // the first, calls OnTweenCompleted.
        iTween.ValueTo(gameObject, iTween.Hash("name", "moverPosition", "from", firstSelectedCell.Position,
                                                  "to", secondSelectedCell.Position,
                                            "time", .5f, "easetype", iTween.EaseType.linear, "delay", 0f, "onupdate", "FirstRectUpdate"));
        iTween.ValueTo(gameObject, iTween.Hash("name", "moverPosition", "from", secondSelectedCell.Position,
                                                  "to", firstSelectedCell.Position,
                                             "time", .5f, "easetype", iTween.EaseType.linear, "delay", 0f, "onupdate", "SecondRectUpdate", "oncomplete", "OnTweenCompleted"));
    }

    /// <summary>
    /// Plays the swap in reverse. Each cell now sits where the other started, so tweening first to
    /// second's position and second to first's puts both back.
    /// </summary>
    private void InitTweeningBack()
    {
        if (firstSelectedCell != null && secondSelectedCell != null)
        {
            iTween.ValueTo(gameObject, iTween.Hash("name", "moverPosition", "from", firstSelectedCell.Position,
                                                      "to", secondSelectedCell.Position,
                                                "time", .5f, "easetype", iTween.EaseType.linear, "delay", 0f, "onupdate", "FirstRectUpdate", "oncomplete", "OnTweenBackCompleted"));
            iTween.ValueTo(gameObject, iTween.Hash("name", "moverPosition", "from", secondSelectedCell.Position,
                                                      "to", firstSelectedCell.Position,
                                                 "time", .5f, "easetype", iTween.EaseType.linear, "delay", 0f, "onupdate", "SecondRectUpdate", "oncomplete", "OnTweenBackCompleted"));
        }
    }

    private void FirstRectUpdate(Rect newRect)
    {
        // Updates that arrive after the selection is cleared are ignored.
        if (firstSelectedCell != null)
            firstSelectedCell.Position = newRect;
    }

    private void SecondRectUpdate(Rect newRect)
    {
        if (secondSelectedCell != null)
            secondSelectedCell.Position = newRect;
    }

    /// <summary>
    /// On a failed swap, the completed swap tween starts the return. isSwaping clears only after
    /// the return ends.
    /// </summary>
    private void OnTweenCompleted()
    {
        if (failSwap)
        {
            InitTweeningBack();
        }
        else
        {
            isSwaping = false;
        }
    }

    private void OnTweenBackCompleted()
    {
        // Both return tweens call this; the second call changes nothing.
        failSwap = false;
        isSwaping = false;
    }

    private void MoveCells()
    {
        // The tween value runs from 0 to 84 scaled units in 0.5 s. FallCell turns it into
        // per-update steps, so each listed cell falls that distance in total.
        iTween.ValueTo(gameObject, iTween.Hash("name", "moverPosition", "from", 0,
                                                      "to", 84 * GUIManager.currentAspectRatioMultipler,
                                                "time", .5f, "easetype", iTween.EaseType.linear, "delay", 0f, "onupdate", "FallCell", "oncomplete", "OnFallCompleted"));
    }

    private void FallCell(float t)
    {
        // The flag is set by the first update, not when the tween is created.
        moveDownAnimationPlaying = true;
        foreach (var cell in list)
        {
            // Example: updates at 20 and then at 50 move each cell by 20 and then by 30.
            float dt = t - lastDelta;
            cell.Position = new Rect(cell.Position.x, cell.Position.y + dt, cell.Position.width, cell.Position.height);
        }
        lastDelta = t;
    }

    private void OnFallCompleted()
    {
        foreach (var cell in list)
        {
            // Only after the animation ends are the moved cells moved down in the matrix itself.
            matrix.MoveCellDown(cell);
        }
        matrix.AddNewCells();
        list = matrix.RecalculateMatrix();
        moveDownAnimationPlaying = false;
        // Reset so that the next fall's first update starts from zero.
        lastDelta = 0f;
    }

    private IEnumerator Fall(Cell c, Rect r)
    {
        moveDownAnimationPlaying = true;

        for (int i = 0; i < 84 * GUIManager.currentAspectRatioMultipler/4; i++)
        {
            yield return new WaitForSeconds(0.00001f);
            c.Position = new Rect(c.Position.x, c.Position.y + 400 * Time.deltaTime * GUIManager.currentAspectRatioMultipler,
                c.Position.width, c.Position.height);
        }

        matrix.MoveCellDown(c);
        matrix.AddNewCells();
        list = matrix.RecalculateMatrix();
        moveDownAnimationPlaying = false;
    }
}
