/*
 * Holds one grid tile's kind, texture and row/column, and keeps its screen rectangle in step with
 * those indices. Setting either Column or Row rebuilds the whole rect from the offset, tile size,
 * padding and GUIManager's aspect multiplier. As a result, SwapWith only needs to exchange indices
 * for two tiles to trade places on screen. IsNearWith tests orthogonal adjacency between two
 * tiles.
 */
using UnityEngine;

public class Cell
{
    /// <summary>
    /// Tile side and gap are in unscaled units; each is multiplied by the aspect multiplier
    /// whenever a rect is built.
    /// </summary>
    const int tileWidth = 80;

    const int tilePadding = 4;

    public enum CellType
    {
        Donkey,
        Gun,
        Nuggets,
        Snake,
        Tools,
        Wagon,
        Washer,
        WC,
        Empty

    }

    Rect position;

    /// <summary>
    /// Origin of the grid that every tile rect is measured from.
    /// </summary>
    Rect _offset;

    int row;
    int col;

    public int Column
    {
        get { return col; }
        set
        {
            // Column c sits at offset.x + c·80·m + (c+1)·4·m; with m = 1, column 2 gives offset.x
            // + 172. The rect also uses the current Row, so it comes out right whichever index is
            // set last.
            position = new Rect(_offset.x + value * tileWidth * GUIManager.currentAspectRatioMultipler + (value + 1) * tilePadding * GUIManager.currentAspectRatioMultipler,
                                _offset.y + Row * tileWidth * GUIManager.currentAspectRatioMultipler + (Row + 1) * tilePadding * GUIManager.currentAspectRatioMultipler,
                                tileWidth * GUIManager.currentAspectRatioMultipler,
                                tileWidth * GUIManager.currentAspectRatioMultipler);
      col = value;
      }
    }

    public int Row
    {
        get { return row; }
        set
        {
            position = new Rect(_offset.x + Column * tileWidth * GUIManager.currentAspectRatioMultipler + (Column + 1) * tilePadding * GUIManager.currentAspectRatioMultipler,
                                _offset.y + value * tileWidth * GUIManager.currentAspectRatioMultipler + (value + 1) * tilePadding * GUIManager.currentAspectRatioMultipler,
                                tileWidth * GUIManager.currentAspectRatioMultipler,
                                tileWidth * GUIManager.currentAspectRatioMultipler);

            row = value;
        }
    }

    public Texture Texture
    {
        get;
        set;
    }

    public CellType Type
    {
        get;
        set;
    }

    public Rect Position
    {
        get { return position; }
        // A direct assignment lasts only until Column or Row is next set.
        set { position = value; }
    }

    public Cell(Rect offset)
    {
        // These setters run before _offset is assigned, so the rect is rebuilt below with the real
        // offset. At index -1 the tile lies one step up and left of the offset (offset - 80·m,
        // with a zero padding term).
        Column = -1;
        Row = -1;

        _offset = offset;
        position = new Rect(_offset.x + Column * tileWidth * GUIManager.currentAspectRatioMultipler + (Column + 1) * tilePadding * GUIManager.currentAspectRatioMultipler,
                            _offset.y + Row * tileWidth * GUIManager.currentAspectRatioMultipler + (Row + 1) * tilePadding * GUIManager.currentAspectRatioMultipler,
                            tileWidth * GUIManager.currentAspectRatioMultipler,
                            tileWidth * GUIManager.currentAspectRatioMultipler);
    }

    public void SwapWith(ref Cell cell)
    {
        // Saved first because this cell's indices are overwritten before they are handed to the
        // other cell.
        int tempColumn = Column;
        int tempRow = Row;

        Column = cell.Column;
        Row = cell.Row;

        cell.Column = tempColumn;
        cell.Row = tempRow;
    }

    public bool IsNearWith(Cell cell)
    {
        // True only for a shared column with rows one apart, or a shared row with columns one
        // apart. Diagonal neighbours and the cell itself give false.
        if ((Column == cell.Column && Mathf.Abs(cell.Row - Row) == 1) ||
            (Row == cell.Row && Mathf.Abs(cell.Column - Column) == 1))
        {
            return true;
        }

        return false;
    }
}
