using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GridView
{
    #region Private Methods

    /// <summary>
    /// Lets the views fall as Match3Controller.AffectAbove moved the model: every column holding an
    /// empty view is compacted downward, so the empty views end at its top, where the following
    /// FillEmpty event replaces them.
    /// </summary>
    IEnumerator PutDown(List<Match3BaseItem> emptyViews)
    {
        var columns = new List<int>();
        foreach (var empty in emptyViews)
        {
            if (!columns.Contains(empty.Coords.X))
            {
                columns.Add(empty.Coords.X);
            }
        }

        foreach (int x in columns)
        {
            // Bottom first: the items keep their order, and the empty views go above them.
            var views = new List<Match3BaseItem>();
            var empties = new List<Match3BaseItem>();
            for (int y = field[x].Length - 1; y >= 0; y--)
            {
                (field[x][y] is Match3Item ? views : empties).Add(field[x][y]);
            }
            views.AddRange(empties);

            for (int i = 0; i < views.Count; i++)
            {
                int y = field[x].Length - 1 - i;
                var view = views[i];
                if (view.Coords.Y == y)
                    continue;

                field[x][y] = view;
                view.Coords = new Point(x, y);
                iTween.MoveTo(view.gameObject, iTween.Hash("position", new Vector3(x * elementSizeInPixels + elementSizeInPixels * 0.5f - width / 2, -y * elementSizeInPixels - elementSizeInPixels * 0.5f + height / 2, -1), "islocal", true, "time", timeToFall, "easetype", "linear"));
            }
        }

        yield return new WaitForSeconds(timeToFall);
    }

    #endregion
}
