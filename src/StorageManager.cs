/*
 * Stats are integers in PlayerPrefs that read as 0 until set. The saved game is the score, cut to
 * an integer, and a grid string whose columns split on ';' and whose values split on ','.
 * GetSavedGame gives null when that string is absent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the stats and the saved game in PlayerPrefs; the board is read back as Grid.Serialize
/// writes it.
/// </summary>
public class StorageManager : MonoBehaviour {

    public int GetStat(string name)
    {
        return PlayerPrefs.GetInt(name, 0);
    }

    public void SetStat(string name, int value)
    {
        PlayerPrefs.SetInt(name, value);
    }

    public void SaveGame(Grid grid, float score)
    {
        PlayerPrefs.SetInt("SavedScore", (int) score);
        PlayerPrefs.SetString("SavedGrid", grid.Serialize());
    }

    public GameSave GetSavedGame()
    {
        string savedGrid = PlayerPrefs.GetString("SavedGrid", "");
        if (savedGrid == "")
            return null;

        string[] columns = savedGrid.Split(';');
        GameSave save = new GameSave();
        save.gridSize = columns.Length;
        save.score = PlayerPrefs.GetInt("SavedScore", 0);
        save.gridCells = new List<List<Tile>>();
        for (int x = 0; x < columns.Length; x++)
        {
            string[] values = columns[x].Split(',');
            save.gridCells.Add(new List<Tile>());
            for (int y = 0; y < values.Length; y++)
            {
                int value = int.Parse(values[y]);
                // Example: "2,0;4,0" gives column 0 a tile 2 at (0, 0) and an empty cell, and
                // column 1 a tile 4 at (1, 0).
                save.gridCells[x].Add(value > 0 ? new Tile(x, y, value) : null);
            }
        }
        return save;
    }

    public void ClearSavedGame()
    {
        PlayerPrefs.DeleteKey("SavedGrid");
    }
}
