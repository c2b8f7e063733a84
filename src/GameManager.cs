/*
 * GameManager.cs
 */
using UnityEngine;
using System;


/// <summary>
/// Single scene object that owns the board, the score and the current state. Update turns keys into
/// Move calls, Move changes the grid and hands it to the actuator, and the state methods swap which
/// screen is shown.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Current mode: Update accepts moves only in Play, and ReturnButton picks its action from it.
    /// GameOver sets Win when no moves remain.
    /// </summary>
    public enum GameState
    {
        Play, Pause, Tutorial, Rate, Win
    }

    /// <summary>
    /// Assigned in Awake; screens and GamePreSetup reach the game through it.
    /// </summary>
    public static GameManager Instance
    {
        get;
        private set;
    }

    [HideInInspector]
    public GameState currentGameState;

    public StorageManager	storageManager;
    public ScreenManager 	screenManager;
    public Actuator 		actuator;

    /// <summary>
    /// Board in use; replaced by every Setup and shared with the actuator through actuator.grid, so
    /// both work on the same cells.
    /// </summary>
    private Grid 			grid;
    /// <summary>
    /// Set as soon as Move finds no moves left, before the delayed GameOver runs, so
    /// IsGameTerminated blocks moves during the 1.5 seconds between.
    /// </summary>
    private bool 			gameOver;
    /// <summary>
    /// Running total of merged tile values; it is a float but is truncated to int when compared
    /// with and stored as the best score.
    /// </summary>
    private float 			score;

    [HideInInspector]
    public int size = 4;
    /// <summary>
    /// Number of tiles AddStartTiles places on a fresh board.
    /// </summary>
    private int startTiles = 2;

    public string marketUrl = string.Empty;
    public string appStoreUrl = string.Empty;
    public string googlePlayStoreUrl = string.Empty;
    
    private void Awake()
    {
        // A second GameManager destroys its own object when another one already holds Instance.
        if (Instance != null && Instance != this)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        Instance = this;
    }

    private void Start()
    {
        AchievementsManager.Instance.ReportGameLoaded();
        
        // A stored HideTutorial of 1 goes straight to play; any other value shows the tutorial
        // first.
        if (storageManager.GetStat("HideTutorial") == 1)
        {
            PlayGame();
        } 
        else 
        {
            Tutorial();
        }          
    }

    public void NewGame()
    {
        // Clearing the save first makes the Setup inside PlayGame build a fresh board instead of
        // restoring.
        storageManager.ClearSavedGame();
        PlayGame();
    }

    public void PlayGame()
    {
        currentGameState = GameState.Play;
        // Setup runs before the game screen is shown, so the board is built or restored by the
        // time it appears.
        Setup();
        ScreenManager.Instance.HideAllScreens();
        screenManager.screenGame.Show();
    }

    public void Tutorial()
    {
        currentGameState = GameState.Tutorial;
        ScreenManager.Instance.HideAllScreens();
        screenManager.screenTutorial.Show();
    }

    public void Pause()
    {
        currentGameState = GameState.Pause;
        ScreenManager.Instance.HideAllScreens();
        screenManager.screenPause.Show();
    }

    /// <summary>
    /// Unlike PlayGame, this returns to play without Setup, so the board and score stay as they
    /// were.
    /// </summary>
    public void Continue()
    {
        currentGameState = GameState.Play;
        ScreenManager.Instance.HideAllScreens();
        screenManager.screenGame.Show();
    }

    public void RateApp()
    {
        currentGameState = GameState.Rate;
        ScreenManager.Instance.HideAllScreens();
        screenManager.screenRateApp.Show();
    }

    /// <summary>
    /// Ends the game: clears the save so the next Setup starts fresh, then records a new best. E.g.
    /// a score of 1520.0 against a best of 1200 stores 1520 and posts it to the "Main" leaderboard
    /// registered in GamePreSetup; a score equal to the best changes nothing.
    /// </summary>
    public void GameOver()
    {
        storageManager.ClearSavedGame();
        gameOver = true;
        currentGameState = GameState.Win;
        screenManager.screenWin.SetAnimate(score);
        screenManager.screenWin.bg.SetActive(true);
        
        int bestScore = storageManager.GetStat("BestScore");
        Debug.Log("BestScore " + bestScore);
        Debug.Log("Score " + (int) score);

        if ((int)score > bestScore)
        {
            storageManager.SetStat("BestScore", (int) score);
            screenManager.screenWin.newBestScore = true;

            Debug.Log("NewBestScore " + storageManager.GetStat("BestScore"));

            // Send the score to the leaderboard
            GameServices.Instance.PostScore((long) score, "Main");
        }

        screenManager.screenGame.Win();
    }

    private void Update()
    {
        // Keys are read only while playing and while the actuator is not animating, so no move
        // starts mid-animation; Escape is checked in every state.
        if (currentGameState == GameState.Play)
        {
            if (actuator.animate == false)
            {   
                // Direction codes follow GetVector: 0 up, 1 right, 2 down, 3 left.
                if (Input.GetKeyDown(KeyCode.UpArrow))  Move(0);
                if (Input.GetKeyDown(KeyCode.DownArrow))    Move(2);
                if (Input.GetKeyDown(KeyCode.LeftArrow))   Move(3);
                if (Input.GetKeyDown(KeyCode.RightArrow))    Move(1);
                if (Input.GetKeyDown(KeyCode.E))    GameOver(); // FOR TEST
                if (Input.GetKeyDown(KeyCode.T))    Tutorial();
                if (Input.GetKeyDown(KeyCode.R))    RateApp();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ReturnButton();
        }
    }

    /// <summary>
    /// In Pause or Win the app quits, in Play it pauses, and in Rate or Tutorial it triggers that
    /// screen's no or continue button.
    /// </summary>
    public void ReturnButton()
    {
        Debug.Log("RETURN BUTTON");
        Debug.Log(currentGameState);
        switch (currentGameState)
        {
            case GameState.Pause:
                Application.Quit();
                break;
            case GameState.Play:
                Pause();
                break;
            case GameState.Rate:
                screenManager.screenRateApp.ButtonNo();
                break;
            case GameState.Tutorial:
                screenManager.screenTutorial.ButtonContinue();
                break;
            case GameState.Win:
                Application.Quit();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Like NewGame but without changing the state or screens; the cleared save makes Setup build a
    /// new board.
    /// </summary>
    public void Restart()
    {
        storageManager.ClearSavedGame();
        Setup();
    }

    // Return true if the game is lost, or has won and the user hasn't kept playing
    public bool IsGameTerminated()
    {
        if (gameOver)
            return true; 

        return false;
    }      

    /// <summary>
    /// Actuator tiles are removed first so no objects from the previous board remain, and gameOver
    /// is reset so Move works again.
    /// </summary>
    public void Setup()
    {
        GameSave previousState = storageManager.GetSavedGame();
        actuator.RemoveAllTiles();
                    
        gameOver = false;
        
        if (previousState != null)
        {         
            // Reload the game from a previous game if present
            grid = new Grid(previousState.gridSize);

            // The restored grid takes the saved cell lists as they are, replacing the empty ones
            // its constructor made.
            grid.cells = previousState.gridCells;           
            actuator.grid = grid;
            score = previousState.score;
        } 
        else 
        {
            grid = new Grid(size);
            actuator.grid = grid;
            // Starting score
            score = 0;
            // Add the initial tiles
            AddStartTiles();
        }

        // Update the actuator
        screenManager.screenGame.SetScore(score);
        // Both branches end here, so the actuator draws whatever board now sits in grid.
        Actuate();
    } 

    // Set up the initial tiles to start the game with
    public void AddStartTiles(){
        // With startTiles at 2, a new board starts with two random tiles, each a 2 or a 4.
        for (int i=0; i<startTiles; i++)
        {
            AddRandomTile(false);
        }
    }

    //Adds a tile in a random position
    public void AddRandomTile(bool addCallback = false)
    {
        // On a full board nothing is added and only a log line is written.
        if (grid.CellsAvailable())
        {
           // The returned Tile only supplies free coordinates; a new tile is built from them.
           Tile newTile = grid.RandomAvailableCell();
            
           // Roughly nine in ten new tiles are 2 and one in ten is 4.
           var value = UnityEngine.Random.Range(0f, 1f) < 0.9f ? 2 : 4;

            // Create the new tile          
            var tile = new Tile(newTile.x, newTile.y, value);
            tile.playNewTween = true;
            grid.InsertTile(tile);
        }
        else
        {
            Debug.Log("Cells not available");
        } 
    }
    
    //Sends the updated grid to the actuator
    public void Actuate()
    {
        actuator.Actuate(grid);
    }

    //Save all tile positions and remove merger info
    public void PrepareTiles()
    {    
        // Runs before each move: empties mergedFrom, which Move reads to allow one merge per tile
        // per move, and saves each tile's position, which a merge's second ghost tile starts from.
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < size; j++) {
                if (grid.cells[i][j] != null) {
                  grid.cells[i][j].mergedFrom.Clear();
                  grid.cells[i][j].SavePosition();
                }
            }
        }
        Debug.Log("EACH CELL ? Replace with delegate function");
    }

    public void FixTiles(){
    }

    public void MoveTile(Tile tile, Tile cell)
    {
        // Clearing the old cell before filling the new one matters when a tile cannot move: source
        // and target are then the same cell, and the reverse order would leave it empty.
        grid.cells[tile.x][tile.y] = null;       
        grid.cells[cell.x][cell.y] = tile;
        tile.UpdatePosition(cell);  
    }

    //Move tiles on the grid in the specified direction
    public void Move(int direction)
    {
        // Repeats Update's checks so no call can move during game over, in another state or during
        // an animation.
        if (IsGameTerminated() || currentGameState != GameState.Play || actuator.animate)
            return;
    
        //Save direction vector
        Vector vector = GetVector(direction);      
        //Calculate direction on each axis
        Traversals traversals = BuildTraversals(vector);
        
        //Must know if any tile is moved
        bool moved = false;

        //Save all tile positions before moving
        PrepareTiles();

        // Traversal order from BuildTraversals makes tiles nearest the wall being moved toward
        // settle first, so the others stack behind them.
        foreach (int x in traversals.x)
        {
            foreach (int y in traversals.y)
            {                
                Position position = new Position (x, y);
                Tile tile = grid.CellContent(position); 

                if (tile != null) 
                {
                    //Find the farthest unoccupied cell
                    Position positions = FindFarthestPosition(new Tile(position.x, position.y , 2), vector);
                    //If the next cell has a tile, it could be merged
                    Tile next = grid.CellContent(positions.next.GetPosition()); 

                    //Only one merger per row traversal
                    if (next != null && next.value == tile.value && next.value != 4096 && next.mergedFrom.Count==0) 
                    {
                        // Two equal tiles, neither at 4096, become one tile of double value in
                        // next's cell, e.g. two 8s give a 16 and add 16 to the score. Requiring
                        // next.mergedFrom to be empty stops a freshly merged tile from merging
                        // again, so 4,4,8 moved left gives 8,8 rather than 16.
                        Tile newTile = new Tile(positions.next.x, positions.next.y, tile.value * 2);
                        newTile.playMergeTween = true;
                        newTile.merged = true;
                        newTile.mergedFrom.Add(tile);
                        newTile.mergedFrom.Add(next);

                        // Create a ghost tile to make animation
                        Tile ghostTile1 = new Tile(newTile.x, newTile.y, tile.value);
                        // Each ghost tile starts at one merging tile's old cell and has the merge
                        // cell as its position; ghost objects are queued for destruction after the
                        // move, the real tiles' objects before it.
                        ghostTile1.previousPosition = new Position(tile.x, tile.y);
                        ghostTile1.ghost = true;
                        ghostTile1.reference = actuator.PlaceTile(tile.x, tile.y, tile.value, true);
                        actuator.AddTile(ghostTile1);
                        Tile ghostTile2 = new Tile(newTile.x, newTile.y, tile.value);
                        // next may already have slid earlier in this move, so its starting cell
                        // comes from oldPosition saved by PrepareTiles, not from its current x and
                        // y.
                        ghostTile2.previousPosition = new Position(next.oldPosition.x, next.oldPosition.y);
                        ghostTile2.ghost = true;
                        ghostTile2.reference = actuator.PlaceTile(next.oldPosition.x, next.oldPosition.y, next.value, true);
                        actuator.AddTile(ghostTile2);

                        actuator.tilesToDestroyAfterMove.Add(ghostTile1.reference);
                        actuator.tilesToDestroyAfterMove.Add(ghostTile2.reference);

                        actuator.tilesToDestroyBeforeMove.Add(tile.reference);
                        actuator.tilesToDestroyBeforeMove.Add(next.reference);

                        // newTile overwrites next in the merge cell and tile's old cell is
                        // cleared; tile's coordinates then point at the merge cell, so the check
                        // below counts it as moved.
                        grid.InsertTile(newTile);
                        grid.RemoveTile(tile, actuator);
                        
                        //Update the position of the tile
                        tile.UpdatePosition(positions.next);

                        //Updatethe score
                        score += newTile.value;
                        // Each merge adds the new value, refreshes the label and reports the
                        // running score.
                        screenManager.screenGame.SetScore(score);
                        //Report the score
                        AchievementsManager.Instance.ReportScore(score);
                        // If reach limit
                        if (newTile.value == 4096)
                            AchievementsManager.Instance.Report4096Merge();

                    } 
                    else 
                    {
                        // With no merge the tile slides to the farthest free cell, which may be
                        // the cell it already occupies.
                        MoveTile(tile, positions.farthest);
                    }
                   
                    // A move that shifts no tile leaves moved false, so no tile is added and
                    // nothing is saved.
                    if (!PositionsEqual(position, tile.GetPosition()))
                    {
                        moved = true;
                    }
                }              
            }
        }
        if (moved) 
        {
            // The new tile is placed before the check, so a board that fills up on this move can
            // end the game.
            AddRandomTile(false);
            
            if (!MovesAvailable())
            { 
                gameOver = true;
                // GameOver is called by name after 1.5 seconds, so renaming that method breaks
                // this call; no save is written here because GameOver clears it.
                Invoke("GameOver", 1.5f);
            } 
            else 
            {
                // Save the game state
                storageManager.SaveGame(grid, score);
            }
            Actuate();
        }
    }

    public void Moved()
    {
    }

    // Get the vector representing the chosen direction
    //In this case 0=up, 1=right, 2=down, 3=left
    public Vector GetVector(int direction)
    {
        // Up lowers y and down raises it; any code outside 0 to 3 leaves the vector at (0, 0).
        int x=0, y=0;

        switch (direction)
        {
            case 0:  // Up
                x = 0; y = -1;
                break;
            case 1:  // Right
                x = 1; y = 0;
                break;
            case 2:  // Down
                x = 0; y = 1;
                break;
            case 3:  // Left
                x = -1; y = 0;
                break;
        }
        return new Vector(x, y);
    }

    // Build a list of positions to traverse in the right order
    public Traversals BuildTraversals(Vector vector)
    {
        Traversals traversals = new Traversals();
        
        // Both lists start as 0 up to size minus 1.
        for (int i=0; i<size; i++)
        {
            traversals.x.Add(i);
            traversals.y.Add(i);
        }

        // Always traverse from the far cell in the chosen direction
        if (vector.x == 1) 
            traversals.x.Reverse();

        // For right, x runs 3,2,1,0 on a 4-wide board, and for down y does; up and left keep
        // ascending order, since index 0 is the wall they move toward.
        if (vector.y == 1) 
            traversals.y.Reverse();

        return traversals;
    }

    /// <summary>
    /// Steps from the start cell along the vector until leaving the board or reaching a tile. E.g.
    /// a tile at (0,2) moving up, with (0,1) empty and (0,0) filled, gives farthest (0,1) and next
    /// (0,0); at an edge next is off the board and CellContent returns null for it.
    /// </summary>
    public Position FindFarthestPosition(Tile cell, Vector vector)
    {
        // Progress towards the vector direction until an obstacle is found
        Tile farthest;

        do {          
            farthest = cell;
            cell = new Tile(farthest.x + vector.x,farthest.y + vector.y, 2);
        }  while (grid.WithinBounds(cell.GetPosition()) && grid.CellAvailable(cell));
       
        // Move reads only farthest and next from this Position, not its own x and y.
        return new Position(0, 0) { farthest = farthest, next = cell };
    }

    public bool MovesAvailable()
    {
        // The match scan runs only on a full board, since || stops at the first true.
        return grid.CellsAvailable() || TileMatchesAvailable();
    }

    // Check for available matches between tiles (more expensive check)
    public bool TileMatchesAvailable() 
    {
        Tile tile;

        for (int x=0; x < size; x++) 
        {
            for (int y=0; y < size; y++) 
            {
                tile = grid.CellContent(new Position(x, y));

                if (tile != null) 
                {
                    // Checks all four neighbours; those off the board give null from CellContent.
                    // Tiles of 4096 never count, matching the merge rule in Move.
                    for (int direction = 0; direction < 4; direction++) 
                    {
                        Vector vector = GetVector(direction);
                        Tile cell = new Tile(x + vector.x, y + vector.y, 2);

                        Tile other = grid.CellContent(cell.GetPosition());

                        if (other != null && other.value == tile.value && tile.value < 4096) 
                        {
                            return true; // These two tiles can be merged
                        }
                    }
                }
            }
        }
        return false;
    }

    public  bool PositionsEqual(Position first, Position second) {
        return first.x == second.x && first.y == second.y;
    }

    public float GetScore(){
        return score;
    }

    public bool CheckShowRateApp()
    {
        // The two stat keys differ in capitalisation and are read and written exactly as spelled
        // here.
        int showRateAppCount = storageManager.GetStat("ShowRateAppCount");
        int showRateAppFirstTime = storageManager.GetStat("showRateAppFirstTime");
        
        // Starting from a count of 0, calls one to five return false and raise it to 5; the sixth
        // returns true, sets the first-time flag and resets the count. After that a count of 10
        // returns true, so every eleventh call shows the prompt.
        if (showRateAppFirstTime == 0 && showRateAppCount == 5)
        {
            storageManager.SetStat("showRateAppFirstTime", 1);
            storageManager.SetStat("ShowRateAppCount", 0);
            return true;
        } 
        else if (showRateAppCount == 10)
        {
            storageManager.SetStat("ShowRateAppCount", 0);
            return true;
        }
        else
        {
            showRateAppCount += 1;
            storageManager.SetStat("ShowRateAppCount", showRateAppCount);
            return false;
        }
    }

    public void HideAllMonsters()
    {
        // ScreenGame.Win reaches the actuator through this method.
        actuator.HideAllMonsters();
    }
}
