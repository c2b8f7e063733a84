/*
 * Holds the board as a list of columns indexed cells[x][y], each slot holding a Tile or null for
 * empty. GameManager reads and writes cells directly and uses the helpers here to find free cells,
 * look up content, and check bounds; lookups off the board return null. Serialize turns the board
 * into text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Grid
{
    public List<List<Tile>> cells;
    public int size = 4;

    // Build a grid of the specified size
    public Grid(int size, List<Tile> previousState = null)
    {
        // cells always start empty here; GameManager.Setup swaps in saved cells after
        // construction.
        this.size = size;

        Debug.Log("Restore from previous State - missing code");

        cells = Empty();

    }

    public void AddReference(int x, int y, GameObject obj)
    {
        if (cells[x][y] != null)
             cells[x][y].reference = obj;    
    }

    // Creates empty array (grid)
    public List<List<Tile>> Empty()
    {
        Debug.Log("EMPTY NOT FINISHED");
        // Builds size lists of size nulls each, in x order, so cells[x][y] is valid for every x
        // and y below size.
        List<List<Tile>> cells = new List<List<Tile>>();

        for (int x = 0; x < size; x++)
        {
            List<Tile> row = new List<Tile>();
            cells.Insert(x, row);
            for (int y = 0; y < size; y++)
            {
                cells[x].Add(null);
            }
        }

        return cells;
    }

    public void FromState()
    {
        Debug.Log("Empty func");
    }

    // Return a random available cell
    public Tile RandomAvailableCell()
    {
        List<Tile> cells = AvailableCells();

        if (cells.Count > 0)
        {
            return cells[UnityEngine.Random.Range(0, cells.Count)]; 
        }
        return null;
    }

    // Find a list of empty Tles
    public List<Tile> AvailableCells()
    {
        List<Tile> emptyCells = new List<Tile>();

        Debug.Log("Insert Delegate");

        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                // Each empty slot yields a new Tile of value 2 whose x and y are what callers use.
                if (cells[x][y] == null)
                    emptyCells.Add(new Tile(x, y, 2));
            }
        }       

        return emptyCells;
    }

    public delegate void ProcessCellDelegate(int x, int y, Tile cell);

    // Iterate through the grid
    public void EachCell(ProcessCellDelegate callback)
    {
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {           
                callback(x, y, cells[x][y]);
            }
        }
    }

    public bool CellsAvailable()
    {
        if (AvailableCells().Count > 0)
            return true;

        return false;
    }

    public bool CellAvailable(Tile cell)
    {
        return !CellOccupied(cell);
    }

    public bool CellOccupied(Tile cell)
    {
        return CellContent(new Position(cell.x, cell.y)) != null;
    }

    public Tile CellContent(Position position)
    {
        // Off-board positions return null instead of throwing, which lets move and match checks
        // probe past the edge.
        if (WithinBounds(position))
        {
            return cells[position.x][position.y];
        }
        return null;
    }

    public void InsertTile(Tile tile)
    {
        Debug.Log("Grid.InsertTile()");
        // Overwrites whatever tile sits at the inserted tile's own coordinates.
        cells[tile.x][tile.y] = tile;
    }

    // Remove tile
    public void RemoveTile(Tile tile, Actuator actuator)
    {
        cells[tile.x][tile.y] =  null;
    }

    public bool WithinBounds(Position position)
    {
        return position.x >= 0 && position.x < size &&
						position.y >= 0 && position.y < size;    
    }
    
    // Columns (x) split by ';', their cells (y) by ',', 0 for an empty cell.
    public string Serialize()
    {
        // E.g. a 2×2 board with a 2 at (0,0) and nothing else gives "2,0;0,0".
        return string.Join(";", cells.Select(column => string.Join(",", column.Select(tile => tile == null ? 0 : tile.value))));
    }

}
