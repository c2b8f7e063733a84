/*
 * Fills in game-specific settings on shared instances at scene start: store addresses on
 * GameManager, leaderboard and achievement ID tables on GameServices, and share-feed link, name,
 * picture and message text on FacebookManager and the win and pause screens. It runs in Start,
 * which Unity calls after Awake on every object active at load, so the Instance set in
 * GameManager.Awake is available here.
 */
using UnityEngine;

public class GamePreSetup : MonoBehaviour {

    void Start()
    {
        // Store url
        GameManager.Instance.appStoreUrl = "https://itunes.apple.com/us/app/2048-heroes-3d/idYOUR_APP_STORE_ID";
        GameManager.Instance.googlePlayStoreUrl = "https://play.google.com/store/apps/details?id=YOUR_BUNDLE_ID";
        // marketUrl receives the value googlePlayStoreUrl holds at this point; later assignments
        // to either field do not change the other.
        GameManager.Instance.marketUrl = GameManager.Instance.googlePlayStoreUrl;

        // Leaderboards and achievements detail

        GameServices.Instance.leaderboards.Add("Main", "YOUR_LEADERBOARD_ID_MAIN");

        // The "Main" leaderboard added above is the one GameManager.GameOver posts to. In each Add
        // the left string is the key used inside the game and the right string the ID it maps to.
        GameServices.Instance.achievements.Add("first_merge",   "YOUR_ACHIEVEMENT_ID_FIRST_MERGE");

        GameServices.Instance.achievements.Add("merge_50_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_50");
        GameServices.Instance.achievements.Add("merge_100_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_100");
        GameServices.Instance.achievements.Add("merge_500_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_500");
        GameServices.Instance.achievements.Add("merge_1000_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_1000");
        GameServices.Instance.achievements.Add("merge_5000_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_5000");
        GameServices.Instance.achievements.Add("merge_10000_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_10000");
        GameServices.Instance.achievements.Add("merge_50000_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_50000");
        GameServices.Instance.achievements.Add("merge_100000_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_100000");
    
        GameServices.Instance.achievements.Add("get_1000_score",   "YOUR_ACHIEVEMENT_ID_SCORE_1000");
        GameServices.Instance.achievements.Add("get_5000_score",   "YOUR_ACHIEVEMENT_ID_SCORE_5000");
        GameServices.Instance.achievements.Add("get_10000_score",   "YOUR_ACHIEVEMENT_ID_SCORE_10000");
        GameServices.Instance.achievements.Add("get_50000_score",   "YOUR_ACHIEVEMENT_ID_SCORE_50000");

        GameServices.Instance.achievements.Add("play_2_days",   "YOUR_ACHIEVEMENT_ID_PLAY_2_DAYS");
        GameServices.Instance.achievements.Add("play_5_days",   "YOUR_ACHIEVEMENT_ID_PLAY_5_DAYS");
        GameServices.Instance.achievements.Add("play_10_days",   "YOUR_ACHIEVEMENT_ID_PLAY_10_DAYS");
        GameServices.Instance.achievements.Add("play_30_days",   "YOUR_ACHIEVEMENT_ID_PLAY_30_DAYS");

        GameServices.Instance.achievements.Add("merge_strongest_monsters",   "YOUR_ACHIEVEMENT_ID_MERGE_STRONGEST");



        /************ FACEBOOK URLS ************/
        FacebookManager.Instance.feedLink = "http://game.example/heroes/";
        FacebookManager.Instance.feedLinkName = "2048 Heroes 3D";
        FacebookManager.Instance.feedPicture = "http://game.example/games/2048Heroes3D/en/images/icon.png";

        // messages
        GameManager.Instance.screenManager.screenWin.feedCaption = "%NAME% scored %SCORE% in 2048 Heroes 3D.";
        // Captions keep the %NAME% and %SCORE% tokens in the text as written; the win caption
        // carries both, the pause caption only %NAME%.
        GameManager.Instance.screenManager.screenWin.feedDescription = "Try to beat my score!";
        GameManager.Instance.screenManager.screenPause.feedCaption = "%NAME% is Playing 2048 Heroes 3D.";
        GameManager.Instance.screenManager.screenPause.feedDescription = "Try to beat my score!";
   }
}
