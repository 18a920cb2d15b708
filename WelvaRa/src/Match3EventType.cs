/// <summary>
/// Five event kinds for a match-three game, including combinations and refills.
/// </summary>
public enum Match3EventType
{
    CombinationFound,
    SwapFailed,
    TurnCompleted,
    NoMoreMoves,
    FillEmpty
}
