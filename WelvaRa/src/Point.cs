/// <summary>
/// A cell of the Match 3 grid; equal by value, so it serves as a list element and a dictionary key.
/// </summary>
public struct Point
{
    public Point(int x, int y) : this()
    {
        X = x;
        Y = y;
    }

    public int X { get; }

    public int Y { get; }
}
