/// <summary>
/// Beechinko counters shared by the Manager, the shooter and the wheel; the Manager resets them on
/// every scene start.
/// </summary>
public static class GlobalData
{
    public static int BallsLeft;
    public static int BallsFired;
    public static int Score;
    public static int GoldLost;
    public static int GoldCoins;

    /// <summary>
    /// Seconds between two auto-fire shots.
    /// </summary>
    public static float AutoFireSpeed = 1f;
}
