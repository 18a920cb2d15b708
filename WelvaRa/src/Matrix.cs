/*
 * Keeps a grid of Cell objects indexed [column, row], where higher row numbers lie lower, as
 * MoveCellDown moves a chip to Row + 1. The constructor fills it at random and refills until
 * FindLines finds no line. A swap is checked by CheckIfSwapTiles, which uses
 * CalculateSwapOrientation and CheckIfCreatesLine, and is written back by TrySwapTiles. FindLines
 * reports runs of three or more, MoveCellDown, RecalculateMatrix, AddNewCells and HasEmptyCells
 * serve settling the grid, and IsHasCombinations tells whether any move remains. The lines and
 * movedCells lists are fields reused on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Matrix
{
  public Cell[,] matrix;
  /// <summary>
  /// Direction orientation when creating a matrix
  /// </summary>
  public enum SwapOrientation {
    /// <summary>
    /// Order matters: each Back value sits four places after its direction, CheckIfSwapTiles adds 4
    /// to reach it, and CheckIfCreatesLine treats a Back value as the opposite direction, e.g.
    /// WestBack like East.
    /// </summary>
    North,
    South,
    West,
    East,
    NorthBack,
    SouthBack,
    WestBack,
    EastBack
  }

  int rows;
  int cols;
  /// <summary>
  /// Each texture's name must be a member name of Cell.CellType, because FillMatrix and AddNewCells
  /// parse it with Enum.Parse, which throws on any other name.
  /// </summary>
  Texture[] pics;
  /// <summary>
  /// Returned by FindLines; the same instance is cleared and refilled on each call, so an earlier
  /// result held by a caller changes.
  /// </summary>
  List<List<Cell>> lines;

  Rect offset;  
  /// <summary>
  /// Constructor
  /// </summary>
  /// <param name="numRows">Number of lines</param>
  /// <param name="numCols">Number of columns</param>
  /// <param name="tiles"><i>Tiles texture</i></param>
  /// <param name="matrixOffset">Matrix offset</param>
  public Matrix(int numRows, int numCols, Texture[] tiles, Rect matrixOffset) {
    lines = new List<List<Cell>> (100);
    rows = numRows;
    cols = numCols;
    pics = tiles;
    // Sized [columns, rows]; FindLines walks it as [r, c] with r running over the columns.
    matrix = new Cell[numCols,numRows];
    offset = matrixOffset;
    
    FillMatrix();
    // Regenerates the whole grid until no ready-made line of three exists, so the starting field
    // holds no match.
    while (FindLines().Count != 0) {
      FillMatrix();
    };
  }

  /// <summary>
  /// Fill matrix cell
  /// </summary>
  public void FillMatrix() {
    for (int c = 0; c < cols; c++) {
      for (int r = 0; r < rows; r++) {
        Texture pic = pics[Random.Range(0, pics.Length)];
        matrix[c, r] = new Cell (offset) {
          Column = c,
          Row = r,
          Type = (Cell.CellType)System.Enum.Parse (typeof(Cell.CellType), pic.name),
          Texture = pic
        };
      }
    }
  }

  /// <summary>
  /// Chek if swap tiles
  /// </summary>
  /// <param name="first">Tile</param>
  /// <param name="second">Another tile</param>
  /// <returns>Результат выполнения (<c>True/False</c>)</returns>
  public bool CheckIfSwapTiles(Cell first, Cell second) {      
      // The first chip is tested moving toward the second, the second with the orientation shifted
      // by four. E.g. second to the right gives East for the first and EastBack, handled like
      // West, for the second.
      if (CheckIfCreatesLine (first.Column, first.Row, CalculateSwapOrientation (first, second)) ||
          CheckIfCreatesLine (second.Column, second.Row, (SwapOrientation)((int) CalculateSwapOrientation (first, second) + 4))) {
        // Even when a line would form, a swap involving an Empty cell is refused.
        if (first.Type != Cell.CellType.Empty && second.Type != Cell.CellType.Empty) return true;        
      }

    return false;
  }

  /// <summary>
  /// Swap tiles
  /// </summary>
  /// <param name="first">Tile</param>
  /// <param name="second">Another tile</param>
  public void TrySwapTiles(Cell first, Cell second) {
    first.SwapWith(ref second);
    // After SwapWith, each cell is stored at the slot named by its own Column and Row, so the
    // array follows whatever coordinates the cells then hold.
    matrix [first.Column, first.Row] = first;
    matrix [second.Column, second.Row] = second;
  }

  /// <summary>
  /// Move a chip one row down into the empty cell below it
  /// </summary>
  /// <param name="cell">Chip</param>
  public void MoveCellDown(Cell cell) {
    // Moves a chip at most one row per call, only when the cell below exists and is Empty; a chip
    // in the bottom row never moves.
    if (cell.Row + 1 < rows && matrix [cell.Column, cell.Row + 1].Type == Cell.CellType.Empty) {
      TrySwapTiles(cell, matrix [cell.Column, cell.Row + 1]);
    }
  }

  /// <summary>
  /// Is there a combination on the matrix
  /// </summary>
  /// <returns><c>True</c> or <code>false</code></returns>
  public bool IsHasCombinations() {
    // Tries every cell moved in each of the four directions and returns at the first move that
    // would form a line; false means no such move exists.
    foreach (Cell cell in matrix) {
      if (CheckIfCreatesLine (cell.Column, cell.Row, SwapOrientation.East) ||
          CheckIfCreatesLine (cell.Column, cell.Row, SwapOrientation.West) ||
          CheckIfCreatesLine (cell.Column, cell.Row, SwapOrientation.North) ||
          CheckIfCreatesLine (cell.Column, cell.Row, SwapOrientation.South)) {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Seach lines
  /// </summary>
  /// <returns>Список линий</returns>
  public List<List<Cell>> FindLines() {
    lines.Clear();
    // Vertical pass: r runs over the first index (columns) and c over rows, so each column is
    // scanned top to bottom.
    for (int r = 0; r < cols; r++) {
      for (int c = 0; c < rows; c++) {
        Cell current = matrix [r, c];
        List<Cell> line = new List<Cell> { current };
        // Needs c + 2 inside the column; the three-equal test starts a run, and the while loop
        // extends it while c advances.
        if (c + 1 < rows - 1 && current.Type == matrix [r, (c + 1)].Type && current.Type == matrix [r, (c + 2)].Type) {
          // Extends the run while the next cell matches and neither is Empty, advancing c so the
          // outer loop resumes after the run. E.g. rows = 4 with A, A, A, B: c goes from 0 to 2,
          // three cells are added, then B stops the loop.
          while (current.Type == matrix [r, (c + 1)].Type && current.Type != Cell.CellType.Empty && matrix[r, (c + 1)].Type != Cell.CellType.Empty) {
            line.Add (matrix [r, (c + 1)]);
            if (c + 1 < rows - 1) {
              c += 1;
            }else{
              break;
            }
          }
        }

        // A triple of Empty cells fails the while test at once, leaving one cell, so it is not
        // reported.
        if (line.Count >= 3) {
          lines.Add (line);
        }
      }
    }

    // Horizontal pass: c runs over rows and r over columns, scanning each row left to right.
    for (int c = 0; c < rows; c++) {
      for (int r = 0; r < cols; r++) {
        Cell current = matrix [r, c];
        List<Cell> line = new List<Cell> { current };
        bool isFull = true;
        if (r + 1 < cols - 1 && current.Type == matrix [(r + 1), c].Type && current.Type == matrix [(r + 2), c].Type) {
          // A horizontal start counts only if its three columns hold no Empty cell from this row
          // to the bottom, so runs above cells still waiting to fall are skipped; columns the run
          // extends into are not checked this way.
          for (int k = c; k < rows; k++) {
            if (matrix [r, k].Type == Cell.CellType.Empty ||
                matrix [r + 1, k].Type == Cell.CellType.Empty ||
                matrix [r + 2, k].Type == Cell.CellType.Empty) {
              isFull = false;
              break;
            }
          }

          if (isFull) {
            while (current.Type == matrix [(r + 1), c].Type && current.Type != Cell.CellType.Empty) {
              line.Add (matrix [(r + 1), c]);
              if (r + 1 < cols - 1) {
                r += 1;
              } else {
                break;
              }
            }
          }
        }

        if (line.Count >= 3) {
          lines.Add (line);
        }
      }
    }
    return lines;
  }

  private List<Cell> movedCells = new List<Cell>();
  /// <summary>
  /// Recalculating matrix after assembling lines
  /// </summary>
  /// <returns>List of moved chips</returns>
  public List<Cell> RecalculateMatrix()
  {
      // Moves nothing: collects each non-Empty chip that has an Empty cell somewhere below it in
      // its column, once. E.g. a column A, B, Empty, C from row 0 down: at r = 1 the cell below is
      // Empty, so B then A are added; C, under the gap, is not.
      movedCells.Clear();
      for (int c = 0; c < cols; c++) {
      for (int r = rows - 2; r >= 0; r--) {
        for (int k = r; k >= 0; k--) {
          if (matrix [ c, r + 1].Type == Cell.CellType.Empty && matrix [ c, k].Type != Cell.CellType.Empty && !movedCells.Contains (matrix [ c, k])) {
            movedCells.Add (matrix [ c, k]);
          }
        }
      }
    }
    return movedCells;
  }

  /// <summary>
  /// Add a new chip in the field matrix
  /// </summary>
  public void AddNewCells() {        
    // Creates at most one chip per column per call, only in row 0; lower Empty cells stay until
    // chips move down and this runs again.
    for (int c = 0; c < cols; c++) {
      if (matrix [c, 0].Type == Cell.CellType.Empty) {        
        Texture pic = pics[Random.Range(0, pics.Length)];
        matrix [c, 0] = new Cell(offset) {
          Column = c,
          Row = 0,
          Type = (Cell.CellType)System.Enum.Parse (typeof(Cell.CellType), pic.name),
          Texture = pic
        };
      }
    }
  }

  /// <summary>
  /// Check whether there are empty cells
  /// </summary>
  /// <returns><c>True</c> if an empty cell exists</returns>
  public bool HasEmptyCells() {
    foreach (Cell cell in matrix) {
      if (cell.Type == Cell.CellType.Empty) {
        return true;
      }
    }
    return false;
  }
  
  /// <summary>
  /// Determine the orientation of the direction
  /// </summary>
  /// <param name="first">Chip</param>
  /// <param name="second">One more chip</param>
  /// <returns>Direction</returns>
  public SwapOrientation CalculateSwapOrientation(Cell first, Cell second) {    
    // The result names where second lies from first: larger column East, smaller column West,
    // smaller row North, larger row South. Cells sharing neither row nor column, or the same cell,
    // fall through to North.
    if (first.Column - second.Column <= -1 && first.Row == second.Row) {      
      return SwapOrientation.East;          
    }

    if (first.Column - second.Column >= 1 && first.Row == second.Row) {
      return SwapOrientation.West;
    }

    if (first.Row - second.Row >= 1 && first.Column == second.Column) {
      return SwapOrientation.North;
    }

    if (first.Row - second.Row <= -1 && first.Column == second.Column) {
      return SwapOrientation.South;
    }

    return SwapOrientation.North;
  }

  /// <summary>
  /// Check if a combination is possible
  /// </summary>
  /// <param name="col">Column</param>
  /// <param name="row">Row</param>
  /// <param name="orientation">Orientation</param>
  /// <returns><c>True</c> if a line can be created</returns>
  private bool CheckIfCreatesLine (int col,int row, SwapOrientation orientation) {
    // Asks whether the chip at (col, row), moved one cell in orientation, would complete three at
    // the target cell by type alone; out-of-range cells never match. E.g. East from (2, 4) targets
    // (3, 4) and is true if (4, 4) and (5, 4) match, or (3, 3) and (3, 5), or (3, 5) and (3, 6),
    // or (3, 3) and (3, 2).
    Cell.CellType chekType = matrix [col, row].Type;
    int deviX = 0;
    int deviY = 0;
    if (orientation == SwapOrientation.East || orientation == SwapOrientation.WestBack) {
      deviX = 1;
      if (col + 1 + deviX < cols && col + 2 + deviX < cols) {
        if (chekType == matrix [col + 1 + deviX, row].Type && chekType == matrix [col + 2 + deviX, row].Type) {
          return true;
        }
      }

      if (row + 1 < rows && row - 1 >= 0 && col + deviX < cols) {
        if (chekType == matrix [col + deviX, row + 1].Type && chekType == matrix [col + deviX, row - 1].Type) {
          return true;
        }
      }

      if (row + 1 < rows && row + 2 < rows && col + deviX < cols) {
        if (chekType == matrix [col + deviX, row + 1].Type && chekType == matrix [col + deviX, row + 2].Type) {
          return true;
        }
      }

      if (row - 1 >= 0 && row - 2 >= 0 && col + deviX < cols) {
        if (chekType == matrix [col + deviX, row - 1].Type && chekType == matrix [col + deviX, row - 2].Type) {
          return true;
        }
      }

      return false;
    } 
    
    
    if (orientation == SwapOrientation.West || orientation == SwapOrientation.EastBack) {
      deviX = -1;
      if (col - 1 + deviX >= 0 && col - 2 + deviX >= 0) {
        if (chekType == matrix [col - 1 + deviX, row].Type && chekType == matrix [col - 2 + deviX, row].Type) {
          return true;
        }
      }

      if (row + 1 < rows && row - 1 >= 0 && col + deviX >= 0) {
        if (chekType == matrix [col + deviX, row + 1].Type && chekType == matrix [col + deviX, row - 1].Type) {
          return true;
        }
      }

      if (row + 1 < rows && row + 2 < rows && col + deviX >= 0) {
        if (chekType == matrix [col + deviX, row + 1].Type && chekType == matrix [col + deviX, row + 2].Type) {
          return true;
        }
      }

      if (row - 1 >= 0 && row - 2 >= 0 && col + deviX >= 0) {
        if (chekType == matrix [col + deviX, row - 1].Type && chekType == matrix [col + deviX, row - 2].Type) {
          return true;
        }
      }

      return false;
    }

    // North targets row - 1, so the same-direction pair is at row - 2 and row - 3 and the side
    // pairs lie in row - 1.
    if (orientation == SwapOrientation.North || orientation == SwapOrientation.SouthBack) {
      deviY = -1;
      if (row - 1 + deviY < rows && row - 2 + deviY < rows &&
          row - 1 + deviY >= 0 && row - 2 + deviY >= 0) {
        if (chekType == matrix [col, row - 1 + deviY].Type && chekType == matrix [col, row - 2 + deviY].Type) {
          return true;
        }
      }

      if (col + 1 < cols && col - 1 >= 0 && row + deviY >= 0) {
        if (chekType == matrix [col + 1, row + deviY].Type && chekType== matrix [col - 1, row + deviY].Type) {
          return true;
        }
      }

      if (col + 1 < cols && col + 2 < cols && row + deviY >= 0) {
        if (chekType == matrix [col + 1, row + deviY].Type && chekType == matrix [col + 2, row + deviY].Type) {            
          return true;
        }
      }
      
      if (col - 1 >= 0 && col - 2 >= 0 && row + deviY >= 0) {
        if (chekType == matrix [col - 1, row + deviY].Type && chekType == matrix [col - 2, row + deviY].Type) {
          return true;
        }
      }
    
      return false;
    }

    if (orientation == SwapOrientation.South || orientation == SwapOrientation.NorthBack) {
      deviY = 1;
      if (row + 1 + deviY >= 0 && row + 2 + deviY >= 0 &&
          row + 1 + deviY < rows && row + 2 + deviY < rows) {
        if (chekType == matrix [col, row + 1 + deviY].Type && chekType == matrix [col, row + 2 + deviY].Type) {
          return true;
        }          
      }
      if (col + 1 < cols && col - 1 >= 0 && row + deviY < rows) {
        if (chekType == matrix [col + 1, row + deviY].Type && chekType == matrix [col - 1, row + deviY].Type) {
          return true;
        }
      }

      if (col + 1 < cols && col + 2 < cols && row + deviY < rows) {
        if (chekType == matrix [col + 1, row + deviY].Type && chekType == matrix [col + 2, row + deviY].Type) {
          return true;
        }
      }

      if (col - 1 >= 0 && col - 2 >= 0 && row + deviY < rows) {
        if (chekType == matrix [col - 1, row + deviY].Type && chekType == matrix [col - 2, row + deviY].Type) {
          return true;
        }
      }

      return false;
    }
   
    // Each of the eight named orientations returns above; only a value outside the enum reaches
    // here.
    return false;
  }
}
