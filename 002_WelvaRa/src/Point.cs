using System;

/// <summary>
/// A cell of the Match 3 grid; equal by value, so it serves as a list element and a dictionary key.
/// </summary>
public struct Point : IEquatable<Point>
{
    public Point(int x, int y) : this()
    {
        X = x;
        Y = y;
    }

    public int X { get; set; }

    public int Y { get; set; }

    public bool Equals(Point other)
    {
        return X == other.X && Y == other.Y;
    }

    public override bool Equals(object obj)
    {
        return obj is Point && Equals((Point)obj);
    }

    public override int GetHashCode()
    {
        return X * 397 ^ Y;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", X, Y);
    }
}
