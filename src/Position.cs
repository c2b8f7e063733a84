/*
 * Grid coordinates, plus farthest and next cells when used as a FindFarthestPosition result;
 * vector3 fixed at construction.
 */
using UnityEngine;

public class Position
{
    public int x;
    public int y;
    public Tile farthest;
    public Tile next;
    public Vector3 vector3;

    public Position(int x, int y)
    {
        this.x = x;
        this.y = y;
        vector3 = new Vector3(x, y, 0 );
    }

    public Vector3 GetVector3()
    {
        return vector3;
    }
}
