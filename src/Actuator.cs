/*
 * Drives the on-screen board of monster objects from a Grid model. Actuate passes each occupied
 * cell to AddTile, which sorts the tile into queues, and sets animate. Update then works through
 * one queue phase per frame in a fixed order: destroys before the move, spawns before the move,
 * sliding tiles, destroys after the move, spawns after the move, and finally FixAllTiles. A merged
 * tile waits in a dictionary keyed by its cell until two tiles have slid into that cell. Every
 * spawned object is parented under monstersParent, which RemoveDeadTiles, RemoveAllTiles and
 * HideAllMonsters sweep.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;


public class Actuator : MonoBehaviour {

    public GameObject monstersParent;
    public List<Transform> row_1 = new List<Transform>();
    public List<Transform> row_2 = new List<Transform>();
    public List<Transform> row_3 = new List<Transform>();
    public List<Transform> row_4 = new List<Transform>();
    /// <summary>
    /// Awake fills this from row_1 to row_4, so cells[x] is row x+1 and cells[x][y] is the slot
    /// transform used for board positions.
    /// </summary>
    List<List<Transform>> cells = new List<List<Transform>>();

    public List<int> cellValues = new List<int>();

    /// <summary>
    /// Actuate sets this, and Update clears it once every queue is empty and FixAllTiles has run.
    /// </summary>
    [HideInInspector]
    public bool animate = false;

    [HideInInspector]
    public List<Tile> tilesToMove = new List<Tile>();
    [HideInInspector]
    public List<GameObject> tilesToDestroy = new List<GameObject>();

    [HideInInspector]
    public List<Tile> tilesToAddBeforeMove = new List<Tile>();
    [HideInInspector]
    public List<Tile> tilesToAddAfterMove = new List<Tile>();
    /// <summary>
    /// Keyed by "x_y", for example "1_2" for cell (1, 2); a later merged tile for the same cell
    /// replaces the earlier entry.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Tile> tileToAddAfterMerge = new Dictionary<string, Tile>();

    [HideInInspector]
    public List<GameObject> tilesToDestroyBeforeMove = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> tilesToDestroyAfterMove = new List<GameObject>();

    public Grid grid;

    public void Awake() {

        cells.Add(row_1);
        cells.Add(row_2);
        cells.Add(row_3);
        cells.Add(row_4);

    }

    public void Update() {

        if(animate) {


            // Only the first non-empty queue in this chain is handled each frame, so the phases
            // run in strict order. Every phase except the move drains its whole queue in one
            // frame, while moves can span many frames.
            if(tilesToDestroyBeforeMove.Count > 0) {
                // Iterates over a copy because items are removed from the list inside the loop.
                foreach(GameObject currentTile in tilesToDestroyBeforeMove.ToList()) {
                    if(currentTile != null) {
                        Destroy(currentTile);
                    }
                    tilesToDestroyBeforeMove.Remove(currentTile);
                }
            }

            else if(tilesToAddBeforeMove.Count > 0) {
                foreach(Tile currentTile in tilesToAddBeforeMove.ToList()) {
                    if(currentTile != null) {
                        PlaceTile(currentTile.x, currentTile.y, currentTile.value, currentTile.ghost);
                    }
                    tilesToAddBeforeMove.Remove(currentTile);
                }
            }

            else if(tilesToMove.Count > 0) {
                foreach(Tile currentTile in tilesToMove.ToList()) {
                    if(currentTile != null && currentTile.reference != null) {

                        // Progress is elapsed time times speed, divided by distance. With speed 10
                        // and distance 2, 0.1 s after the start gives 0.5, the midpoint. A zero
                        // distance gives NaN on the start frame, which skips positioning; once
                        // time has passed it gives infinity, which ends the move.
                        float distCovered = (Time.time - currentTile.animationStartTime) * currentTile.animationSpeed;
                        float fracJourney = distCovered / currentTile.animationDistance;

                        if(!float.IsNaN(fracJourney) && fracJourney > 0f) {

                            // Vector3.Lerp clamps the fraction to 1, so an overshoot lands exactly
                            // on the end slot.
                            Vector3 newPos = Vector3.Lerp(currentTile.animationStartPos, currentTile.animationEndPos, fracJourney);
                            if(newPos.x != 0f && newPos.y != 0f) {
                                currentTile.reference.transform.position = newPos;
                            }
                        }

                        if(fracJourney >= 1f) {
                            tilesToMove.Remove(currentTile);
                            // With previousPosition cleared, a later AddTile on this tile no
                            // longer queues a slide.
                            if(grid.cells[currentTile.x][currentTile.y] != null) {
                                grid.cells[currentTile.x][currentTile.y].previousPosition = null;
                            }

                            string cellKey = currentTile.x.ToString() + "_" + currentTile.y.ToString();
                            if(tileToAddAfterMerge.ContainsKey(cellKey)) {
                                // Each tile that finishes sliding into a pending merge cell adds
                                // one arrival. When the count reaches 2, the merged tile is
                                // spawned with an effect, the entry is removed and the merge is
                                // reported.
                                tileToAddAfterMerge[cellKey].mergedTilesCount += 1;
                                if(tileToAddAfterMerge[cellKey].mergedTilesCount == 2) {
                                    Tile tileToAdd = tileToAddAfterMerge[cellKey];
                                    PlaceTile(tileToAdd.x, tileToAdd.y, tileToAdd.value, tileToAdd.ghost);
                                    PlaceEffect(tileToAdd.x, tileToAdd.y);
                                    tileToAddAfterMerge.Remove(cellKey);
                                    AchievementsManager.Instance.ReportMerge();
                                }
                            }



                        }

                    } else {
                        // Null tiles and tiles whose scene object is gone are dropped, so the move
                        // phase can still finish.
                        tilesToMove.Remove(currentTile);
                    }
                }
            }

            else if(tilesToDestroyAfterMove.Count > 0) {
                foreach(GameObject currentTile in tilesToDestroyAfterMove.ToList()) {
                    if(currentTile != null) {
                        Destroy(currentTile);
                    }
                    tilesToDestroyAfterMove.Remove(currentTile);
                }
            }
            else if(tilesToAddAfterMove.Count > 0) {
                foreach(Tile currentTile in tilesToAddAfterMove.ToList()) {
                    if(currentTile != null) {
                        PlaceTile(currentTile.x, currentTile.y, currentTile.value, currentTile.ghost);
                    }
                    tilesToAddAfterMove.Remove(currentTile);
                }
            }

            else {
                // All queues are empty, so what is shown is reconciled with the grid and animation
                // stops.
                FixAllTiles();
                animate = false;
            }
        }

    }

    /// <summary>
    /// x picks the row list and y the slot within it. An empty slot yields (-100, -100, 0), and an
    /// index outside the lists throws.
    /// </summary>
    public Vector3 GetBoardPosition(int x, int y) {
        if(cells[x][y] != null) {
            return cells[x][y].transform.position;
        }
        return new Vector3(-100.0f, -100.0f, 0.0f);
    }

    /// <summary>
    /// Walks the grid passed in, while Update, PlaceTile and FixAllTiles read the grid field.
    /// </summary>
    public void Actuate(Grid grid) {

        animate = true;

        for(int x = 0; x < grid.size; x++) {
            for(int y = 0; y < grid.size; y++) {
                if(grid.cells[x][y] != null) {
                    AddTile(grid.cells[x][y]);
                }
            }
        }


    }

    /// <summary>
    /// Replaces any cell's object whose Hero value differs from the cell's model value, then
    /// removes objects that no cell references.
    /// </summary>
    public void FixAllTiles()
    {
        for(int x = 0; x < grid.size; x++)
        {
            for(int y = 0; y < grid.size; y++)
            {
                if(grid.cells[x][y] != null && grid.cells[x][y].reference != null && grid.cells[x][y].reference.GetComponent<Hero>().value != grid.cells[x][y].value)
                {
                    Destroy(grid.cells[x][y].reference.gameObject);
                    // Clearing both tween flags makes PlaceTile spawn the replacement without
                    // playing either scale tween.
                    grid.cells[x][y].playNewTween = false;
                    grid.cells[x][y].playMergeTween = false;
                    PlaceTile(x, y, grid.cells[x][y].value, false);
                        Debug.Log ("FIIIIIIIIIIIIIIIIXED " + grid.cells[x][y].value);
                }
            }
        }

        RemoveDeadTiles();
    }

    public void PlaceEffect(int x, int y) {  
        Vector3 posT = GetBoardPosition(x, y);
        posT = new Vector3(posT.x, posT.y, -1.0f);
        GameObject effect = Instantiate(Resources.Load("Effects/Boom")) as GameObject;
        effect.transform.position = posT;
        effect.SetActive(true);
    }

    /// <summary>
    /// Spawns the prefab named by value at the slot, under monstersParent; for example, value 8
    /// loads "Monsters/Monster_8". Ghosts are shown but not linked to the grid cell, so
    /// RemoveDeadTiles later destroys them. A real tile becomes the cell's reference and plays its
    /// first TweenScale when new or its second when merged.
    /// </summary>
    public GameObject PlaceTile(int x, int y, int value, bool ghost) {

        Vector3 posT = GetBoardPosition(x, y);
        GameObject tileReference = Instantiate(Resources.Load("Monsters/Monster_" + value)) as GameObject;
        tileReference.transform.position = posT;
        tileReference.transform.parent = monstersParent.transform;
        tileReference.SetActive(true);

        if(!ghost) {
            grid.cells[x][y].reference = tileReference;
            grid.cells[x][y].reference.transform.localScale = new Vector3(1f, 1f, 1f);

            if(grid.cells[x][y].playNewTween) {
                TweenScale ts = grid.cells[x][y].reference.GetComponents<TweenScale>()[0];
                if(ts != null)
                    ts.PlayForward();
            }
            else if(grid.cells[x][y].playMergeTween) {
                TweenScale ts = grid.cells[x][y].reference.GetComponents<TweenScale>()[1];
                if(ts != null)
                    ts.PlayForward();
            }
        }

        return tileReference;
    }

    /// <summary>
    /// A tile without a scene object is queued to spawn: merged tiles wait for their arrivals,
    /// ghosts spawn before moves and the rest after. A tile with an object and a previous cell gets
    /// a slide from that cell's slot to its own; any other tile is left untouched.
    /// </summary>
    public void AddTile(Tile tile) {
        if(tile.reference == null) {
            if(tile.merged) {
                tileToAddAfterMerge[tile.x.ToString() + "_" + tile.y.ToString()] = tile;
            }
            else if(tile.ghost) {
                tilesToAddBeforeMove.Add(tile);
            }
            else {
                tilesToAddAfterMove.Add(tile);
            }
        }
        else if(tile.previousPosition != null) {
            tile.animationStartPos = GetBoardPosition(tile.previousPosition.x, tile.previousPosition.y);
            tile.animationEndPos = GetBoardPosition(tile.x, tile.y);
            // The start time is stamped now, so Update measures progress from this call.
            tile.animationStartTime = Time.time;
            tile.animationDistance = Vector3.Distance(tile.animationStartPos, tile.animationEndPos);
            tilesToMove.Add(tile);
        }
    }

    /// <summary>
    /// Destroys every object under monstersParent, ghosts and real tiles alike, without touching
    /// the grid's references.
    /// </summary>
    public void RemoveAllTiles() {

        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in monstersParent.transform) {
            children.Add(child.gameObject);
        }
        children.ForEach(child => Destroy(child));
    }

    /// <summary>
    /// Destroys every child of monstersParent whose instance ID does not match the reference of
    /// some grid cell, which clears ghosts and replaced objects.
    /// </summary>
    public void RemoveDeadTiles() {

        List<int> referenceIds = new List<int>();
        for(int x = 0; x < grid.size; x++) {
            for(int y = 0; y < grid.size; y++) {
                if(grid.cells[x][y] != null && grid.cells[x][y].reference != null) {
                    referenceIds.Add(grid.cells[x][y].reference.GetInstanceID());
                }
            }
        }

        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in monstersParent.transform) {
            children.Add(child.gameObject);
        }

        foreach(GameObject child in children) {
            int id = child.GetInstanceID();
            bool found = false;
            foreach(int referenceId in referenceIds) {
                if(id == referenceId) {
                    found = true;
                    break;
                }
            }

            if(!found) {
                Destroy(child);
            }
        }




    }

    /// <summary>
    /// Disables the first two TweenScale components, the ones PlaceTile plays for new and merged
    /// tiles, and plays the third.
    /// </summary>
    public void HideMonster(GameObject monster) {
        TweenScale ts1 = monster.GetComponents<TweenScale>()[0];
        TweenScale ts2 = monster.GetComponents<TweenScale>()[1];
        TweenScale ts3 = monster.GetComponents<TweenScale>()[2];
        if(ts1 != null)
            ts1.enabled = false;
        if(ts2 != null)
            ts2.enabled = false;
        if(ts3 != null)
            ts3.PlayForward();
    }

    public void HideAllMonsters() {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in monstersParent.transform) {
            children.Add(child.gameObject);
        }
        children.ForEach(child => HideMonster(child));
        // Invoke finds the method by its name, so renaming RemoveAllTiles means changing this
        // string. The hide tweens get 0.5 s before the objects are destroyed.
        Invoke("RemoveAllTiles", 0.5f);
    }
}
