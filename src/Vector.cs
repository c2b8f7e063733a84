/// <summary>
/// A pair of integer x and y values, set on construction.
/// </summary>
public class Vector
{
    public int x;
    public int y;

    public Vector(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
