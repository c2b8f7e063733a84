/*
 * End-of-game screen: SetAnimate keeps the score and calls Show one second later, and Show's label
 * gives that score with a new-best note. Hide also hides bg and clears newBestScore. Buttons act
 * only while this screen is on top. A new game goes first to the rate-app screen when
 * CheckShowRateApp allows, and sharing puts the kept score into the caption.
 */
using UnityEngine;

public class ScreenWin : ScreenGui {

    public string feedCaption;
    public string feedDescription;

    public GameObject bg;

    [HideInInspector]
    public bool newBestScore;

    float score;

    // The screen shows once the no-moves label has had its time; GameOver sets newBestScore after
    // this call, so it is read then.
    public void SetAnimate(float score)
    {
        this.score = score;
        Invoke("Show", 1f);
    }

    public override void Show()
    {
        base.Show();
        GetComponent<UILabel>().text = "Score " + score + (newBestScore ? "  New best score!" : "");
    }

    public override void Hide()
    {
        base.Hide();
        bg.SetActive(false);
        newBestScore = false;
    }

    public void ButtonNewGame()
    {
        if (IsTopScreen())
        {
            if (GameManager.Instance.CheckShowRateApp())
            {
                GameManager.Instance.RateApp();
            }
            else
            {
                GameManager.Instance.NewGame();
            }
        }
    }

    public void ButtonShare()
    {
        if (IsTopScreen())
        {
            FacebookManager.Instance.PostFeed(feedCaption.Replace("%SCORE%", score.ToString()), feedDescription);
        }
    }
}
