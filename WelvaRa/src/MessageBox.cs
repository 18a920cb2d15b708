/*
 * Defines message box kinds, and a struct pairing a box's layout rectangles and colour with a
 * destination rectangle and colour.
 */
using UnityEngine;

public enum MessageBoxType
{
    Treasure = 1,
    Honeystone = 2,
    HoneystoneResin = 4,
    Inventory = 8,
    Achievement = 16,
    Minigame = 22,
}

public struct MsgBoxInfo
{
    public Rect positionRect;
    public Rect iconRect;
    public Rect descriptionRect;
    public Color color;
    public MessageBoxType type;
    public Rect destPosition;
    public Color destColor;
}
