/*
 * Shows the match-three board and turns the player's clicks and drags into swaps. When the
 * controller raises GridGenerated, InitializeField builds one item object per cell of a square
 * field array, laid out from the sprite's width and height. SelectItem keeps a first and second
 * selected item. For an adjacent pair it locks input, animates the trade and asks the controller
 * to try the swap. When the swap tween ends, QueuePing pulls the controller's queued events one at
 * a time and plays each: rejected swaps move back, combinations vanish and score, new items fill
 * cleared cells, and a completed turn clears the selection and unlocks input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GridView : PackedSprite
{
    #region Properties

    /// <summary>
    /// One prefab per item type; emptyPrefab makes the placeholder views that CombinationFound puts
    /// in cleared cells.
    /// </summary>
    public GameObject donkeyPrefab;
    public GameObject gunPrefab;
    public GameObject nuggetsPrefab;
    public GameObject snakePrefab;
    public GameObject toolsPrefab;
    public GameObject emptyPrefab;

    public Match3Controller match3Controller;

    /// <summary>
    /// Tween durations in seconds. The coroutines wait on these same values, so changing one
    /// changes both the animation and the pause.
    /// </summary>
    public float timeToApearStones = 1.0f;
    public float timeToDisapearStones = 1.0f;
    public float timeToSwap = 1.0f;
    public float timeToFall = 1.0f;

    /// <summary>
    /// The pressed item and its chosen neighbour; set in SelectItem and cleared when the turn ends
    /// or a swap is rejected.
    /// </summary>
    private Match3BaseItem firstItem;
    private Match3BaseItem secondItem;

    /// <summary>
    /// Indexed [x][y], with x the column and y the row counting down from the top. It holds item
    /// views and empty placeholders, and is null between CleanField and the next InitializeField.
    /// </summary>
    Match3BaseItem[][] field;

    int elementCount;
    /// <summary>
    /// Cell side in local units: width divided by the cell count, truncated. For a width of 400 and
    /// 8 cells it is 50.
    /// </summary>
    int elementSizeInPixels;

    /// <summary>
    /// True from the start of a swap until TurnCompleted or OnSwapFailedComplited, so no second
    /// swap can begin while events are playing.
    /// </summary>
    private bool isLocked;
    #endregion

    #region Overrides

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribing on enable and unsubscribing on disable keeps a disabled board from
        // rebuilding and stops the static event from holding it.
        Match3Controller.GridGenerated += Match3Controller_GridGenerated;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Match3Controller.GridGenerated -= Match3Controller_GridGenerated;
    }

    #endregion

    #region Unity

    void Update()
    {
        // A drag from the selected item toward a neighbour, ended by releasing the pointer,
        // selects that neighbour just as a click would; a shorter drag leaves the selection as it
        // is.
        if (firstItem != null && PointerControl.CheckPointerUp())
        {
            var mousePosition = new Vector2(PointerControl.GetPointerPosition().x, PointerControl.GetPointerPosition().y);
            Vector3 itemPosition = Camera.mainCamera.WorldToScreenPoint(firstItem.transform.position);

            // Each branch needs the pointer more than 10 pixels plus half the item beyond its
            // centre along the dominant axis, and the target cell must exist. For an item 40 wide,
            // releasing 35 pixels right and 5 up picks the cell at X + 1.
            if (mousePosition.x - itemPosition.x > 10 + firstItem.width / 2 && Mathf.Abs(mousePosition.x - itemPosition.x) > Mathf.Abs(mousePosition.y - itemPosition.y) && firstItem.Coords.X < field.Length - 1)
            {
                SelectItem(field[firstItem.Coords.X + 1][firstItem.Coords.Y]);
            } else if (mousePosition.x - itemPosition.x < -(10 + firstItem.width / 2) && Mathf.Abs(mousePosition.x - itemPosition.x) > Mathf.Abs(mousePosition.y - itemPosition.y) && firstItem.Coords.X > 0)
            {
                SelectItem(field[firstItem.Coords.X - 1][firstItem.Coords.Y]);
            }
            else if (mousePosition.y - itemPosition.y > 10 + firstItem.height / 2 && Mathf.Abs(mousePosition.x - itemPosition.x) < Mathf.Abs(mousePosition.y - itemPosition.y) && firstItem.Coords.Y > 0)
            {
                // Screen y grows upward while field y grows downward, so a release above the item
                // selects the cell at Y - 1.
                SelectItem(field[firstItem.Coords.X][firstItem.Coords.Y - 1]);
            }
            else if (mousePosition.y - itemPosition.y < -(10 + firstItem.height / 2) && Mathf.Abs(mousePosition.x - itemPosition.x) < Mathf.Abs(mousePosition.y - itemPosition.y) && firstItem.Coords.Y < field.Length - 1)
            {
                SelectItem(field[firstItem.Coords.X][firstItem.Coords.Y + 1]);
            }
            
        }
    }

    #region Event Handlers

    private void Match3Controller_GridGenerated()
    {
        InitializeField(match3Controller.Field);
    }

    #endregion

    #region Private Methods

    private void InitializeField(Match3ItemType[][] grid)
    {
        // The grid is taken as square: its outer length sets both the column and row count.
        elementCount = grid.Length;
        elementSizeInPixels = (int)(width / elementCount);

        field = new Match3BaseItem[elementCount][];

        for (int i = 0; i < elementCount; i++)
        {
            field[i] = new Match3BaseItem[elementCount];

            for (int j = 0; j < elementCount; j++)
            {
                // Only the five item types make an object; any other value leaves that cell null.
                switch (grid[i][j])
                {
                    case Match3ItemType.Donkey:
                    {
                        var go = ((Instantiate(donkeyPrefab)) as GameObject);
                        StoneInit(go, i, j, Match3ItemType.Donkey);
                        go.transform.name = "Donkey";
                    }
                        break;
                    case Match3ItemType.Gun:
                    {
                        var go = ((Instantiate(gunPrefab)) as GameObject);
                        StoneInit(go, i, j, Match3ItemType.Gun);
                        go.transform.name = "Gun";
                    }
                        break;
                    case Match3ItemType.Nuggets:
                    {
                        var go = ((Instantiate(nuggetsPrefab)) as GameObject);
                        StoneInit(go, i, j, Match3ItemType.Nuggets);
                        go.transform.name = "Nuggets";
                    }
                        break;
                    case Match3ItemType.Snake:
                    {
                        var go = ((Instantiate(snakePrefab)) as GameObject);
                        StoneInit(go, i, j, Match3ItemType.Snake);
                        go.transform.name = "Snake";
                    }
                        break;
                    case Match3ItemType.Tools:
                    {
                        var go = ((Instantiate(toolsPrefab)) as GameObject);
                        StoneInit(go, i, j, Match3ItemType.Tools);
                        go.transform.name = "Tools";
                    }
                        break;
                }
                
            }
        }
    }

    /// <summary>
    /// Binds a new item object to cell (x, y). It stores the slot and type on the view, writes the
    /// view into field, parents it under the board and grows it from zero to full scale.
    /// </summary>
    private void StoneInit(GameObject go, int x, int y, Match3ItemType type)
    {
        var view = go.GetComponent<Match3Item>();
        view.Coords = new Point(x, y);
        view.GridView = this;
        view.Type = type;

        field[x][y] = view;

        var t = go.transform;
        t.localScale = Vector3.zero;
        t.parent = transform;
        // Centres each cell within the board. With width and height of 400 and 50-unit cells, cell
        // (0,0) sits at (-175, 175) and cell (7,7) at (175, -175); z of -1 keeps items in front of
        // the board.
        t.localPosition = new Vector3(x * elementSizeInPixels + elementSizeInPixels * 0.5f - width / 2, -y * elementSizeInPixels - elementSizeInPixels * 0.5f + height / 2, -1);
        iTween.ScaleTo(go, Vector3.one, timeToApearStones);
    }

    public void SelectItem(Match3BaseItem itemView)
    {

        // Clicks are ignored while a swap's events play or the end-of-game popup is showing.
        if(isLocked||GoldRush.showEndGamePopup)
            return;
        if (firstItem == null)
        {
            // Only a real item can start a selection, so an empty placeholder cannot be picked
            // first.
            if(itemView is Match3Item)
            {
                firstItem = itemView;
                (firstItem as Match3Item).Highlight(true);
            }            
        }
        else if (((itemView.Coords.Y == firstItem.Coords.Y + 1 || itemView.Coords.Y == firstItem.Coords.Y - 1) && itemView.Coords.X == firstItem.Coords.X)
                 || ((itemView.Coords.X == firstItem.Coords.X + 1 || itemView.Coords.X == firstItem.Coords.X - 1) && itemView.Coords.Y == firstItem.Coords.Y))
        {
            // Input is locked before any tween starts, so clicks during the animation cannot begin
            // another swap.
            isLocked = true;

            secondItem = itemView;
            (secondItem as Match3Item).Highlight(true);

            // Pulled to z -2 so the moving item draws over its neighbour during the swap; its own
            // tween, which holds that depth, ends the swap.
            firstItem.transform.localPosition = new Vector3(firstItem.transform.localPosition.x, firstItem.transform.localPosition.y, -2);

            // Only the first item's tween calls back, to OnSelectItemComplete, which starts
            // reading the controller's events.
            iTween.MoveTo(firstItem.gameObject, iTween.Hash("position", new Vector3(secondItem.transform.position.x, secondItem.transform.position.y, firstItem.transform.position.z), "time", timeToSwap, "oncomplete", "OnSelectItemComplete", "oncompletetarget", gameObject, "easetype", "linear"));
            iTween.MoveTo(secondItem.gameObject, iTween.Hash("position", new Vector3(firstItem.transform.position.x, firstItem.transform.position.y, secondItem.transform.position.z), "time", timeToSwap, "easetype", "linear"));

            // field is not changed here. SwapViews brings it in line with the screen when the
            // first combination arrives; if the swap is rejected, field is never changed.
            match3Controller.TrySwap(firstItem.Coords, secondItem.Coords);
        }
        else
        {
            (firstItem as Match3Item).Highlight(false);
            // A click on anything other than a neighbour of the selected item, the item itself
            // included, drops the selection; the clicked item is not selected in its place.
            firstItem = null;
            secondItem = null;
        } 
    }

    /// <summary>
    /// Animates two cells trading places without locking input or touching field; the second item's
    /// tween calls OnSwapItemComplete.
    /// </summary>
    public void SwapItems(Point a, Point b)
    {
        firstItem = field[a.X][a.Y];
        secondItem = field[b.X][b.Y];

        iTween.MoveTo(firstItem.gameObject, iTween.Hash("position", new Vector3(secondItem.transform.position.x, secondItem.transform.position.y, firstItem.transform.position.z), "time", timeToSwap, "easetype", "linear"));
        iTween.MoveTo(secondItem.gameObject, iTween.Hash("position", new Vector3(firstItem.transform.position.x, firstItem.transform.position.y, secondItem.transform.position.z), "time", timeToSwap, "oncomplete", "OnSwapItemComplete", "oncompletetarget", gameObject, "easetype", "linear"));
    }

    protected void OnSwapItemComplete()
    {
        (secondItem as Match3Item).Highlight(false);
        (firstItem as Match3Item).Highlight(false);

        StartCoroutine(QueuePing());
    }

    protected void OnSelectItemComplete()
    {
        (secondItem as Match3Item).Highlight(false);
        (firstItem as Match3Item).Highlight(false);
        // Both items go back to the normal depth now that the swap has ended.
        firstItem.transform.localPosition = new Vector3(firstItem.transform.localPosition.x, firstItem.transform.localPosition.y, -1);
        secondItem.transform.localPosition = new Vector3(secondItem.transform.localPosition.x, secondItem.transform.localPosition.y, -1);

        StartCoroutine(QueuePing());
    }

    /// <summary>
    /// Handles events one at a time, each waiting for its own animation, until the controller's
    /// queue is empty. It begins a frame later: a swap's two tweens end in the same frame, and the
    /// one without the callback may not have made its last step yet.
    /// </summary>
    IEnumerator QueuePing()
    {
        yield return null;
        while (true)
        {
            var e = match3Controller.GetNextEvent();
            if (e == null)
                break;

            // Waiting on each handler keeps events in order, so one event's animation finishes
            // before the next event is read.
            yield return StartCoroutine(Match3EventHandler(e));
        }
    }

    IEnumerator Match3EventHandler(Match3Event match3Event)
    {
        // EventArgs is cast to what each event carries: a point list for a combination and a
        // point-to-type map for a fill. Any other event type does nothing.
        switch (match3Event.EventType)
        {
            case Match3EventType.SwapFailed:
                yield return StartCoroutine(SwapFailed());
                break;

            case Match3EventType.CombinationFound:
                yield return StartCoroutine(CombinationFound((List<Point>)match3Event.EventArgs));
                break;

            case Match3EventType.TurnCompleted:
                yield return StartCoroutine(TurnCompleted());
                break;

            case Match3EventType.NoMoreMoves:
                yield return StartCoroutine(CleanField());
                break;

            case Match3EventType.FillEmpty:
                yield return StartCoroutine(FillEmpty((Dictionary<Point, Match3ItemType>)match3Event.EventArgs));
                break;
        }
    }

    IEnumerator FillEmpty(Dictionary<Point,Match3ItemType> d)
    {        
       foreach (KeyValuePair<Point, Match3ItemType> item in d)
        {

            // Whatever view stands in the cell, usually a placeholder, is destroyed before the new
            // item takes its slot.
            Destroy(field[item.Key.X][item.Key.Y].gameObject);
            

            switch (item.Value)
            {

                case Match3ItemType.Donkey:
                    {
                        var donkey = ((Instantiate(donkeyPrefab)) as GameObject);
                        StoneInit(donkey, item.Key.X, item.Key.Y, Match3ItemType.Donkey);
                        donkey.transform.name = "Donkey";
                    }
                    break;
                case Match3ItemType.Gun:
                    {
                        var gun = ((Instantiate(gunPrefab)) as GameObject);
                        StoneInit(gun, item.Key.X, item.Key.Y, Match3ItemType.Gun);
                        gun.transform.name = "Gun";
                    }
                    break;
                case Match3ItemType.Nuggets:
                    {
                        var nuggets = ((Instantiate(nuggetsPrefab)) as GameObject);
                        StoneInit(nuggets, item.Key.X, item.Key.Y, Match3ItemType.Nuggets);
                        nuggets.transform.name = "Nuggets";
                    }
                    break;
                case Match3ItemType.Snake:
                    {
                        var snake = ((Instantiate(snakePrefab)) as GameObject);
                        StoneInit(snake, item.Key.X, item.Key.Y, Match3ItemType.Snake);
                        snake.transform.name = "Snake";
                    }
                    break;
                case Match3ItemType.Tools:
                    {
                        var tools = ((Instantiate(toolsPrefab)) as GameObject);
                        StoneInit(tools, item.Key.X, item.Key.Y, Match3ItemType.Tools);
                        tools.transform.name = "Tools";
                    }
                    break;
            }
            
        }

        // Waits one frame only, so the next event may start while the new items are still growing
        // in.
        yield return null;
    }

    IEnumerator CleanField()
    {        
        // Every cell shrinks and is destroyed one second after its shrink ends; real items also
        // play Boom.
        foreach (Match3BaseItem[] line in field)
        {
            foreach (Match3BaseItem view in line)
            {
                if (view is Match3Item)
                {
                    (view as Match3Item).Boom();
                }
                iTween.ScaleTo(view.gameObject, Vector3.zero, timeToDisapearStones);
                Destroy(view.gameObject, timeToDisapearStones + 1.0f);
            }
        }

        // Also schedules destruction of any item under the board that field does not hold, so no
        // stray view outlives the old grid.
        foreach (Match3BaseItem item in gameObject.GetComponentsInChildren<Match3BaseItem>())
        {
            Destroy(item.gameObject, timeToDisapearStones + 1.0f);
        }
        // field stays null until GridGenerated runs InitializeField again.
        field = null;


        yield return new WaitForSeconds(timeToDisapearStones);
        // Asks the controller for a new grid once the old items have shrunk; the board is rebuilt
        // only when GridGenerated next reaches InitializeField.
        match3Controller.GenerateField();
    }

    IEnumerator CombinationFound(List<Point> match)
    {
            // Only the first combination of a turn swaps the two views in field, matching the move
            // already shown on screen; later combinations in the same turn leave field as it is.
            if (firstCombinationInTurn)
            {
                
                    SwapViews(firstItem, secondItem);
                
                firstCombinationInTurn = false;
            }
            GameContext.InterfaceSoundManager.PlaySound("Treasure Collection Completed");
                
                
            // Each matched cell shrinks, plays Boom, is destroyed after the shrink and adds 5
            // points. A three-item match gives 15, so the 500-point win in GoldRush needs 100
            // cleared cells.
            foreach (var coordinate in match)
            {
                iTween.ScaleTo(field[coordinate.X][coordinate.Y].gameObject, iTween.Hash("scale", Vector3.zero, "time", timeToDisapearStones, "easetype", "linear"));
                (field[coordinate.X][coordinate.Y] as Match3Item).Boom();
                Destroy(field[coordinate.X][coordinate.Y].gameObject, timeToDisapearStones + 1.0f);

                // Score
                ScoreManager.Score += 5;
            }

            // Waits out the shrink plus a tenth of a second before placeholders take the cells.
            yield return new WaitForSeconds(timeToDisapearStones + 0.1f);                            

            var emptyViews = new List<Match3BaseItem>();
            foreach (var p in match)
            {
                // A placeholder goes into each cleared cell, placed by the same formula as
                // StoneInit but with no scale tween, so field is never left pointing at a
                // destroyed item.
                var empty = Instantiate(emptyPrefab) as GameObject;
                empty.transform.parent = transform;
                empty.transform.name = "Empty";

                empty.transform.localPosition = new Vector3(p.X * elementSizeInPixels + elementSizeInPixels * 0.5f - width / 2, -p.Y * elementSizeInPixels - elementSizeInPixels * 0.5f + height / 2, -1);

                var view = empty.GetComponent<Match3BaseItem>();
                view.GridView = this;
                view.Coords = new Point(p.X, p.Y);
                field[p.X][p.Y] = view;
                emptyViews.Add(view);
            }

            // The placeholders are handed to PutDown, and this handler waits for it before the
            // next queued event is read.
            yield return StartCoroutine(PutDown(emptyViews));
    }

    /// <summary>
    /// Swaps the views in two cells and rewrites their Coords to match the new slots. With a at
    /// (2,3) and b at (3,3), field[2][3] afterwards holds b with Coords (2,3).
    /// </summary>
    void SwapViews(Match3BaseItem a, Match3BaseItem b)
    {
        var fc = a.Coords;
        var sc = b.Coords;

        var tmp = field[fc.X][fc.Y];

        field[fc.X][fc.Y] = field[sc.X][sc.Y];
        field[sc.X][sc.Y] = tmp;

        field[fc.X][fc.Y].Coords = fc;
        field[sc.X][sc.Y].Coords = sc;
    }

    IEnumerator SwapFailed()
    {
        // The second item is raised this time, so it passes over the first on the way back.
        secondItem.transform.localPosition = new Vector3(secondItem.transform.localPosition.x, secondItem.transform.localPosition.y, -2);

        iTween.MoveTo(firstItem.gameObject, iTween.Hash("position", new Vector3(secondItem.transform.position.x, secondItem.transform.position.y, firstItem.transform.position.z), "time", timeToSwap, "easetype", "linear"));
        // Each item returns to the other's current position, undoing the swap shown on screen.
        iTween.MoveTo(secondItem.gameObject, iTween.Hash("position", new Vector3(firstItem.transform.position.x, firstItem.transform.position.y, secondItem.transform.position.z), "time", timeToSwap, "oncomplete", "OnSwapFailedComplited", "oncompletetarget", gameObject, "easetype", "linear"));

        // Waiting the swap time keeps the queue from moving on until the items are back in place.
        yield return new WaitForSeconds(timeToSwap);
    }

    void OnSwapFailedComplited()
    {
        firstItem.transform.localPosition = new Vector3(firstItem.transform.localPosition.x, firstItem.transform.localPosition.y, -1);
        secondItem.transform.localPosition = new Vector3(secondItem.transform.localPosition.x, secondItem.transform.localPosition.y, -1);
        // Clearing the pair and unlocking here ends a rejected move, taking the place of
        // TurnCompleted.
        firstItem = null;
        secondItem = null;
        isLocked = false;
    }

    IEnumerator TurnCompleted()
    {        
        // The first item may already be null here, so its highlight is switched off only when it
        // is set.
        if (firstItem != null)
        {
            firstItem.GetComponent<Match3Item>().Highlight(false);
            firstItem = null;
        }

        secondItem = null;
        // Reset so the first combination of the next turn swaps the views again.
        firstCombinationInTurn = true;
        isLocked = false;

        yield return null;
    }


    #endregion
    /// <summary>
    /// True until the first combination of a turn runs; TurnCompleted sets it back.
    /// </summary>
    private bool firstCombinationInTurn = true;
    #endregion
}
