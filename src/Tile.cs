using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A cell's content. reference is the object the Actuator placed for it; previousPosition is where
/// the Actuator animates it from, and is cleared when the move ends.
/// </summary>
public class Tile : Cell
{
    public int value;
    public GameObject reference;

    public bool playNewTween;
    public bool playMergeTween;
    public bool merged;
    public bool ghost;
    public List<Tile> mergedFrom = new List<Tile>();
    public int mergedTilesCount;

    public Position oldPosition;
    public Position previousPosition;

    public float animationSpeed = 10f;
    public float animationStartTime;
    public float animationDistance;
    public Vector3 animationStartPos;
    public Vector3 animationEndPos;

    public Tile(int x, int y, int value) : base(x, y)
    {
        this.value = value;
    }

    public void SavePosition()
    {
        oldPosition = new Position(x, y);
        previousPosition = new Position(x, y);
    }

    public void UpdatePosition(Tile cell)
    {
        x = cell.x;
        y = cell.y;
    }

    public Position GetPosition()
    {
        return new Position(x, y);
    }
}
