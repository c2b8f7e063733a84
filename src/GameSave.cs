/*
 * Saved game data: board cells, side length, score and loaded flag.
 */
using System.Collections.Generic;

public class GameSave
{
    public List<List<Tile>>  gridCells;
    public int gridSize;
    public float score;
    public bool loaded = false;
}
