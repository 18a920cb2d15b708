using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Match3 main controller (game field).
/// </summary>
public class Match3Controller : MonoBehaviour
{
    public int columns;
    public int rows;

    /// <summary>
    /// Jagged array of chips representing the field.
    /// </summary>
    [HideInInspector]
    public Match3ItemType[][] Field;

    /// <summary>
    /// This event fires when grid is generated.
    /// </summary>
    public static GridGenerated GridGenerated;

    /// <summary>
    /// Internal event queue.
    /// </summary>
    private Queue<Match3Event> eventQueue;

    /// <summary>
    /// System.Random is not standard Unity class. Therefore we use it from .NET.
    /// </summary>
    private static System.Random random = new System.Random();

    private void Start()
    {
        ScoreManager.Score = 0;
        eventQueue = new Queue<Match3Event>();
        GenerateField();
    }

    /// <summary>
    /// Generates new field.
    /// </summary>
    public void GenerateField()
    {
        FillField();
        // Regenerate until no line of three exists; a match list only reaches three entries from a
        // real line, so "> 2" means at least one line is present.
        while (LookForMatch().Count > 2)
        {
            FillField();
        }
        // Subscribers are notified only after the final, line-free field is in place.
        if (GridGenerated != null)
        {
            GridGenerated();
        }
    }

    /// <summary>
    /// Gets next event from queue.
    /// </summary>
    /// <returns>Next event from queue.</returns>
    public Match3Event GetNextEvent()
    {
        // Null before Start has run, so polling early returns null instead of throwing.
        if (eventQueue != null && eventQueue.Count > 0)
        {
            return eventQueue.Dequeue();
        }
        return null;
    }

    /// <summary>
    /// Fills the field with random items.
    /// </summary>
    private void FillField()
    {
        Field = new Match3ItemType[columns][];
        for (int i = 0; i < Field.Length; i++)
        {
            Field[i] = new Match3ItemType[rows];
            for (int j = 0; j < rows; j++)
            {
                Field[i][j] = RandomType();
            }
        }
    }

    /// <summary>
    /// Swap two chips on the field.
    /// </summary>
    /// <param name="first">First chip position.</param>
    /// <param name="second">Second chip position.</param>
    public void TrySwap(Point first, Point second)
    {
        // The swap is applied first so LookForMatch sees the new layout; it is reverted below if
        // nothing matched.
        Swap(first, second);

        List<Point> match = LookForMatch();
        if (match.Count > 2)
        {
            FindAndRemoveMatches();
        }
        else
        {
            // Swapping the same two points again restores the original order.
            Swap(first, second);
            OnSwapFailed();
        }
    }

    /// <summary>
    /// Chooses random item type.
    /// </summary>
    /// <returns>Random item type.</returns>
    private Match3ItemType RandomType()
    {
        Array values = Enum.GetValues(typeof(Match3ItemType));
        // Random.Next excludes its upper bound, and here the bound is already Length - 1, so the
        // last declared enum value is never produced. Empty can still be chosen if it is not that
        // last value.
        return (Match3ItemType) values.GetValue(random.Next(0, values.Length - 1));
    }

    /// <summary>
    /// Main combination loop.
    /// </summary>
    private void FindAndRemoveMatches()
    {
        // Repeats until the field settles: each refill can create new lines (cascades), so matches
        // are searched again after every fill.
        while (true)
        {
            List<Point> matches = LookForMatch();
            if (matches.Count > 2)
            {
                // The event is queued before cells are cleared, so listeners receive the points of
                // the line as it was matched.
                OnCombinationFound(matches);
                foreach (Point match in matches)
                {
                    // All matched cells are emptied before any falling starts, so AffectAbove sees
                    // every gap in a column at once.
                    Field[match.X][match.Y] = Match3ItemType.Empty;
                }

                foreach (Point match in matches)
                {
                    AffectAbove(match);
                }

                // Refill happens after falling, so new items only take the cells left empty after
                // the drop.
                OnFillEmpty(FillEmpty());
                continue;
            }

            // The no-moves check runs only once no line remains; TurnCompleted is queued after it
            // either way.
            if (!LookForPossibles())
            {
                OnNoMoreMoves();               
            }
            OnTurnCompleted();
            break;
        }
    }

    /// <summary>
    /// Fills field's empty cells with new items.
    /// </summary>
    /// <returns>Dictionary of generated items and their positions.</returns>
    private Dictionary<Point, Match3ItemType> FillEmpty()
    {
        Dictionary<Point, Match3ItemType> dictionary = new Dictionary<Point, Match3ItemType>();
        for (int i = 0; i < Field.Length; i++)
        {
            // Scans every cell, not just the top row, so any gap the drop left behind gets a new
            // item.
            for (int j = 0; j < Field[i].Length; j++)
            {
                if (Field[i][j] == Match3ItemType.Empty)
                {
                    Field[i][j] = RandomType();
                    dictionary.Add(new Point(i, j), Field[i][j]);
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Looks for any matches on the field.
    /// </summary>
    /// <returns>List of matches lying on the field.</returns>
    private List<Point> LookForMatch()
    {
        List<Point> matches = new List<Point>();

        // Rows outside, columns inside, because GetHorizMatches takes (col, row).
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                // A run is found starting at every cell, so overlapping sub-runs of a long line
                // are repeated; the Contains check keeps each point once.
                List<Point> horizontalMatches = GetHorizMatches(j, i);
                if (horizontalMatches.Count > 2)
                {
                    foreach (Point match in horizontalMatches)
                    {
                        // Without this, a cell in both a horizontal and a vertical line would be
                        // cleared and reported twice.
                        if (!matches.Contains(match))
                        {
                            matches.Add(match);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                List<Point> verticalMatches = GetVerticalMatches(i, j);
                if (verticalMatches.Count > 2)
                {
                    foreach (Point match in verticalMatches)
                    {
                        if (!matches.Contains(match))
                        {
                            matches.Add(match);
                        }
                    }
                }
            }
        }

        return matches;
    }

    /// <summary>
    /// Looks for horizontal matches from a specific point.
    /// </summary>
    /// <param name="col">Column on the field.</param>
    /// <param name="row">Row on the field.</param>
    /// <returns>List of horizontal matches.</returns>
    private List<Point> GetHorizMatches(int col, int row)
    {
        List<Point> matches = new List<Point>();
        // Index 0 compares the start cell with itself, so a non-empty start always counts as one;
        // three cells in a row gives Count 3.
        for (int i = 0; col + i < columns; i++)
        {
            // Empty cells never start or extend a run, so cleared gaps cannot match each other.
            if (Field[col][row] == Field[col + i][row] && Field[col][row] != Match3ItemType.Empty)
            {
                matches.Add(new Point(col + i, row));
            }
            else
            {
                return matches;
            }
        }

        return matches;
    }

    /// <summary>
    /// Looks for vertical matches from specific point.
    /// </summary>
    /// <param name="col">Column on the field.</param>
    /// <param name="row">Row on the field.</param>
    /// <returns>List of vertical matches or empty list.</returns>
    private List<Point> GetVerticalMatches(int col, int row)
    {
        List<Point> matches = new List<Point>();
        // Same scan as GetHorizMatches but along the row index; Count starts at 1 for the start
        // cell.
        for (int i = 0; row + i < rows; i++)
        {
            if (Field[col][row] == Field[col][row + i] && Field[col][row] != Match3ItemType.Empty)
            {
                matches.Add(new Point(col, row + i));
            }
            else
            {
                return matches;
            }
        }

        return matches;
    }

    /// <summary>
    /// Affect of matched items on above items, so that empty spaces appear.
    /// </summary>
    /// <param name="item">Item that being matched.</param>
    private void AffectAbove(Point item)
    {
        // One pass from the second-lowest row up moves each item down by at most one cell per
        // call, toward higher row indexes. It is called once per matched point, so a column with
        // several gaps gets several passes.
        for (int i = rows - 2; i >= 0; i--)
        {
            if (Field[item.X][i + 1] == Match3ItemType.Empty)
            {
                Swap(new Point(item.X, i), new Point(item.X, i + 1));
            }
        }
    }

    /// <summary>
    /// If there no more combinations on the field - further game is impossible. This method is searching for this situation.
    /// </summary>
    /// <returns>True if next turn is possible.</returns>
    private bool LookForPossibles()
    {
        // Each offset pair is {column, row} from (c, r); "match" cells must share the type of (c,
        // r), then any one "same" cell completes a possible line.
        for (int c = 0; c < columns; c++)
        {
            for (int r = 0; r < rows; r++)
            {
                ////
                // Test for |0 0 x x 0|
                ////
                // Two adjacent in a row; a third of the same type one swap away on either end.
                List<int[]> match =
                    new List<int[]> { new int[] { 1, 0 } };
                List<int[]> same =
                    new List<int[]>
                        {
                            new int[] { -2, 0 },
                            new int[] { -1, -1 },
                            new int[] { -1, +1 },
                            new int[] { +2, -1 },
                            new int[] { +2, +1 },
                            new int[] { +3, 0 }
                        };
                if (MatchPattern(c, r, match, same)) return true;

                ////
                //   Test for |0 x 0 x 0|
                ////
                // A gap between two equal items that an item above or below the gap could fill.
                match =
                    new List<int[]> { new int[] { 2, 0 } };
                same =
                    new List<int[]>
                        {
                            new int[] { +1, -1 },
                            new int[] { +1, +1 }
                        };
                if (MatchPattern(c, r, match, same)) return true;

                ////
                // Test for Vertical
                ////
                match =
                    new List<int[]> { new int[] { 0, 1 } };
                same =
                    new List<int[]>
                        {
                            new int[] { 0, -2 },
                            new int[] { -1, -1 },
                            new int[] { 1, -1 },
                            new int[] { -1, 2 },
                            new int[] { 1, 2 },
                            new int[] { 0, 3 }
                        };
                if (MatchPattern(c, r, match, same)) return true;

                ////
                // Test for Vertical
                ////
                match =
                    new List<int[]> { new int[] { 0, 2 } };
                same =
                    new List<int[]>
                        {
                            new int[] { -1, 1 },
                            new int[] { 1, 1 },
                        };
                if (MatchPattern(c, r, match, same)) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when every mustHave offset matches the start type and at least one needOne offset does
    /// too.
    /// </summary>
    private bool MatchPattern(int col, int row, List<int[]> mustHave, List<int[]>needOne)
    {
        Match3ItemType type = Field[col][row];
        for (int i = 0; i < mustHave.Count; i++)
        {
            if (!MatchType(col + mustHave[i][0], row + mustHave[i][1], type))
            {
                return false;
            }
        }

        for (int i = 0; i < needOne.Count; i++)
        {
            if (MatchType(col + needOne[i][0], row + needOne[i][1], type))
            {
                return true;
            }
        }

        return false;
    }

    private bool MatchType(int col, int row, Match3ItemType type)
    {
        // Offsets can point off the field; such cells count as no match instead of throwing.
        if (col < 0 || col > columns - 1 ||
            row < 0 || row > rows - 1)
        {
            return false;
        }
        if (Field[col][row] == Match3ItemType.Empty)
        {
            return false;
        }
        return Field[col][row] == type;
    }

    /// <summary>
    /// Swap two chips on the field.
    /// </summary>
    /// <param name="first">First chip.</param>
    /// <param name="second">Second chip.</param>
    private void Swap(Point first, Point second)
    {
        Match3ItemType temp = Field[first.X][first.Y];
        Field[first.X][first.Y] = Field[second.X][second.Y];
        Field[second.X][second.Y] = temp;
    }

    /// <summary>
    /// Turn is completed.
    /// </summary>
    private void OnTurnCompleted()
    {
        // Queued once per TrySwap that produced a match, after all cascades have resolved.
        eventQueue.Enqueue(new Match3Event(Match3EventType.TurnCompleted, null));
    }

    /// <summary>
    /// Combination found.
    /// </summary>
    /// <param name="match">Matched items.</param>
    private void OnCombinationFound(List<Point> match)
    {
        eventQueue.Enqueue(new Match3Event(Match3EventType.CombinationFound, match));
    }

    /// <summary>
    /// Swap if failed.
    /// </summary>
    private void OnSwapFailed()
    {
        eventQueue.Enqueue(new Match3Event(Match3EventType.SwapFailed, null));
    }

    /// <summary>
    /// Game over, no more combinations can be found.
    /// </summary>
    private void OnNoMoreMoves()
    {
        eventQueue.Enqueue(new Match3Event(Match3EventType.NoMoreMoves, null));
    }

    /// <summary>
    /// Fill field with new items.
    /// </summary>
    /// <param name="dictionary">Generated items and their positions.</param>
    private void OnFillEmpty(Dictionary<Point, Match3ItemType> dictionary)
    {
        // Carries the positions and types filled this pass, so the view can spawn exactly those
        // items.
        eventQueue.Enqueue(new Match3Event(Match3EventType.FillEmpty, dictionary));
    }
}
