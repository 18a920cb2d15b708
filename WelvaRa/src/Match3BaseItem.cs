/*
 * A grid cell button that remembers its slot and item type, and hands a press, or a Click call, to
 * GridView.SelectItem, which decides selection and swapping.
 */
using System;
using UnityEngine;

public class Match3BaseItem : UIButton
{
    #region Properties

    public GridView GridView { get; set; }

    public Point Coords { get; set; }

    public Match3ItemType Type { get; set; }

    #endregion

    public override void Start()
    {
        base.Start();
        gameObject.GetComponent<UIButton>().AddInputDelegate(OnClick);
    }

    private void OnClick(ref POINTER_INFO ptr)
    {      
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            GridView.SelectItem(this);
        }
    }
    public void Click()
    {
      GridView.SelectItem(this);
    }
}
