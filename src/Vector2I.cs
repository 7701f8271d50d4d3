/// <summary>
/// A cell of the map grid.
/// </summary>
[System.Serializable]
public struct Vector2I
{
    public int x;
    public int y;

    public static readonly Vector2I Zero = new Vector2I(0, 0);

    public Vector2I(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", x, y);
    }
}
