using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    readonly string prefs = Path.GetTempFileName();

    static ScreenManager Screens => GameManager.Instance.screenManager;
    static string Score => Screens.screenGame.labelScore.text;
    static int Tiles => Enumerable.Range(0, 16).Count(i => Program.At(i % 4, i / 4) != 0);
    static string Board => string.Join(" ", Enumerable.Range(0, 16).Select(i => Program.At(i % 4, i / 4)));
    static int Stat(string name) => GameManager.Instance.storageManager.GetStat(name);

    public void Dispose() => File.Delete(prefs);

    // A scene past the tutorial on a saved board, given as rows from the top; "." is an empty cell.
    void Start(string morePrefs, params string[] rows)
    {
        string grid = string.Join(";", Enumerable.Range(0, 4).Select(x => string.Join(",", rows.Select(row => row.Split(' ')[x].Replace(".", "0")))));
        File.WriteAllText(prefs, "HideTutorial=1\nSavedGrid=" + grid + "\n" + morePrefs);
        Program.Build(prefs);
    }

    void StartWithTwo(string morePrefs = "") => Start(morePrefs, "2 4 . .", ". . . .", ". . . .", ". . . .");

    static string Output(string command)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Program.Do(command);
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void LeftMergesTwoTilesScoresAndAddsOne()
    {
        Start("", "2 2 . .", ". . . .", ". . . .", ". . . .");
        Program.Do("left");
        Assert.Equal(4, Program.At(0, 0));
        Assert.Equal(2, Tiles);
        Assert.Equal("4", Score);
    }

    [Theory]
    [InlineData("right", 3, 1)]
    [InlineData("up", 1, 0)]
    [InlineData("down", 1, 3)]
    [InlineData("swipe left", 0, 1)]
    [InlineData("swipe right", 3, 1)]
    [InlineData("swipe up", 1, 0)]
    [InlineData("swipe down", 1, 3)]
    public void KeysAndSwipesMoveTheirWay(string command, int x, int y)
    {
        Start("", ". . . .", ". 8 . .", ". . . .", ". . . .");
        Program.Do(command);
        Assert.Equal(8, Program.At(x, y));
        Assert.Equal(2, Tiles);
    }

    [Fact]
    public void MoveThatMovesNoTileAddsNoneAndKeepsScore()
    {
        Start("SavedScore=12\n", "2 . . .", ". . . .", ". . . .", ". . . .");
        Program.Do("left");
        Program.Do("swipe up");
        Assert.Equal(1, Tiles);
        Assert.Equal("12", Score);
    }

    [Fact]
    public void EachTileMergesOncePerMove()
    {
        Start("", "2 2 2 2", ". . . .", ". . . .", ". . . .");
        Program.Do("left");
        Assert.Equal(4, Program.At(0, 0));
        Assert.Equal(4, Program.At(1, 0));
        Assert.Equal("8", Score);
    }

    [Fact]
    public void Two4096TilesNeverMerge()
    {
        Start("", "4096 4096 . .", ". . . .", ". . . .", ". . . .");
        Program.Do("left");
        Assert.Equal("4096 4096", Board.Replace(" 0", ""));
    }

    [Fact]
    public void InputIsIgnoredWhileTilesAnimate()
    {
        Start("", "2 2 . .", ". . . .", ". . . .", ". . . .");
        Host.Press(KeyCode.LeftArrow);
        Host.Frame(1f / 30f);
        Program.Do("right");
        Assert.Equal(4, Program.At(0, 0));
    }

    [Fact]
    public void NewSceneResumesSavedGame()
    {
        Start("", "2 2 . .", ". . . .", "8 . . .", ". . . .");
        Program.Do("left");
        string board = Board;
        Program.Build(prefs);
        Assert.Equal(board, Board);
        Assert.Equal("4", Score);
    }

    [Fact]
    public void NewGameClearsSavedGame()
    {
        Start("SavedScore=20\n", "2 4 8 .", ". . . .", ". . . .", ". . . .");
        Program.Do("ButtonPause");
        Program.Do("ButtonNewGame");
        Program.Build(prefs);
        Assert.Equal(2, Tiles);
        Assert.Equal("0", Score);
    }

    [Fact]
    public void TutorialShowsOnFirstStartAndOnT()
    {
        File.WriteAllText(prefs, "");
        Program.Build(prefs);
        Assert.True(Screens.screenTutorial.gameObject.activeSelf);
        Program.Do("ButtonContinue");
        Assert.True(Screens.screenGame.gameObject.activeSelf);
        Assert.Equal(2, Tiles);

        Program.Build(prefs);
        Assert.True(Screens.screenGame.gameObject.activeSelf);

        StartWithTwo();
        Program.Do("t");
        Assert.True(Screens.screenTutorial.gameObject.activeSelf);
        Program.Do("esc");
        Assert.True(Screens.screenGame.gameObject.activeSelf);
        Assert.Equal("2 4", Board.Replace(" 0", ""));
    }

    [Fact]
    public void PauseContinuesStartsNewGameAndQuits()
    {
        StartWithTwo("SavedScore=30\n");
        Program.Do("ButtonPause");
        Assert.True(Screens.screenPause.gameObject.activeSelf);
        Program.Do("ButtonContinue");
        Assert.Equal("2 4", Board.Replace(" 0", ""));
        Program.Do("esc");
        Program.Do("ButtonNewGame");
        Assert.Equal("0", Score);
        Program.Do("esc");
        Program.Do("esc");
        Assert.True(Host.quit);
    }

    [Fact]
    public void MoveLeavingNoMoveEndsGameWithWinScreen()
    {
        Start("SavedScore=100\nBestScore=50\n", ". 8 16 8", "16 8 16 8", "8 16 8 16", "16 8 16 8");
        Assert.Contains("Play win", Output("left"));
        Assert.True(Screens.screenGame.labelNoMoves.activeSelf);
        Assert.Equal("Score 100  New best score!", Screens.screenWin.GetComponent<UILabel>().text);
        Assert.Equal(0, Tiles);
        Assert.Equal(100, Stat("BestScore"));

        Program.Do("ButtonNewGame");
        Assert.Equal(2, Tiles);
        Program.Do("e");
        Assert.Equal("Score 0", Screens.screenWin.GetComponent<UILabel>().text);
        Program.Do("esc");
        Assert.True(Host.quit);
    }

    [Fact]
    public void RateOpensStoreAndReturnsToPlay()
    {
        StartWithTwo("ShowRateAppCount=5\n");
        Program.Do("r");
        Assert.True(Screens.screenRateApp.gameObject.activeSelf);
        Program.Do("esc");
        Assert.Equal("2 4", Board.Replace(" 0", ""));

        Program.Do("e");
        Program.Do("ButtonNewGame");
        Assert.True(Screens.screenRateApp.gameObject.activeSelf);
        Assert.Contains("OpenURL " + GameManager.Instance.googlePlayStoreUrl, Output("ButtonYes"));
        Assert.True(Screens.screenGame.gameObject.activeSelf);
        Assert.Equal(2, Tiles);
    }

    [Fact]
    public void RatePromptComesOnSixthCallThenEveryEleventh()
    {
        StartWithTwo();
        Assert.Equal(new[] { 6, 17, 28 }, Enumerable.Range(1, 30).Where(_ => GameManager.Instance.CheckShowRateApp()));
    }

    [Fact]
    public void SoundOffHoldsAcrossStartsAndMutesWin()
    {
        StartWithTwo();
        Program.Do("ButtonSoundOff");
        Program.Build(prefs);
        Assert.True(Screens.screenGame.buttonSoundOff.activeSelf);
        Assert.False(Screens.screenGame.buttonSoundOn.activeSelf);
        Assert.DoesNotContain("Play win", Output("e"));

        Program.Do("ButtonSoundOn");
        Assert.False(AudioManager.Instance.GetSound());
        Program.Do("ButtonNewGame");
        Program.Do("ButtonSoundOn");
        Assert.True(Screens.screenGame.buttonSoundOn.activeSelf);
        Assert.Contains("Play win", Output("e"));
    }

    [Fact]
    public void MergesAndScoreUnlockEachAchievementOnce()
    {
        Start("", "512 512 . .", ". . . .", "8 . . .", "8 . . .");
        Program.Do("left");
        Program.Do("up");
        Assert.Single(GameServices.Instance.sent, "achievement YOUR_ACHIEVEMENT_ID_FIRST_MERGE");
        Assert.Single(GameServices.Instance.sent, "achievement YOUR_ACHIEVEMENT_ID_SCORE_1000");
        Assert.Equal(2, Stat("Merges"));
    }

    [Fact]
    public void NewBestScoreIsPosted()
    {
        StartWithTwo("SavedScore=100\nBestScore=50\n");
        Program.Do("e");
        Assert.Contains("score YOUR_LEADERBOARD_ID_MAIN 100", GameServices.Instance.sent);
    }

    [Fact]
    public void StartOnNewDayIsCountedOnce()
    {
        File.WriteAllText(prefs, "HideTutorial=1\nDaysPlayed=1\nLastPlayDay=" + DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));
        Program.Build(prefs);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_PLAY_2_DAYS", GameServices.Instance.sent);
        Program.Build(prefs);
        Assert.Equal(2, Stat("DaysPlayed"));
    }

    [Fact]
    public void ShareButtonsPostTheirCaptions()
    {
        StartWithTwo("SavedScore=100\n");
        Program.Do("ButtonPause");
        Program.Do("ButtonShare");
        Program.Do("ButtonContinue");
        Program.Do("e");
        Program.Do("ButtonShare");
        FacebookManager facebook = FacebookManager.Instance;
        Assert.StartsWith(Screens.screenPause.feedCaption + " | ", facebook.posted[0]);
        Assert.Contains("scored 100 in", facebook.posted[1]);
        Assert.Equal(Screens.screenWin.feedCaption.Replace("%SCORE%", "100") + " | Try to beat my score! | http://game.example/heroes/ | "
            + facebook.feedLinkName + " | " + facebook.feedPicture, facebook.posted[1]);
    }

    [Fact]
    public void InfoButtonShowsThenHidesHeroList()
    {
        StartWithTwo();
        Program.Do("OnButtonPress");
        Assert.True(Program.HeroListShown());
        Program.Do("OnButtonPress");
        Assert.False(Program.HeroListShown());
    }
}
