/// <summary>
/// Five match-three piece values plus a separate Empty member.
/// </summary>
public enum Match3ItemType
{
    Donkey,
    Gun,
    Nuggets,
    Snake,
    Tools,
    Empty
}
