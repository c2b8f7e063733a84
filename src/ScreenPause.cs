/*
 * Buttons of the pause screen, each acting only while this screen is on top: continue, start a new
 * game, or share a feed whose caption has %SCORE% replaced by the current score.
 */
using UnityEngine;

public class ScreenPause : ScreenGui {

    public string feedCaption;
    public string feedDescription;

    public void ButtonContinue()
    {
        if (IsTopScreen())
        {
            GameManager.Instance.Continue();
        }
    }

    public void ButtonNewGame()
    {
        if (IsTopScreen())
        {
            GameManager.Instance.NewGame();
        }
    }

    public void ButtonShare()
    {
        if (IsTopScreen())
        {
            FacebookManager.Instance.PostFeed(feedCaption.Replace("%SCORE%", GameManager.Instance.GetScore().ToString()), feedDescription);
        }
    }
}
