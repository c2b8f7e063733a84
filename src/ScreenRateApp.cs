using UnityEngine;

public class ScreenRateApp : ScreenGui {

    public void ButtonYes()
    {
        if (IsTopScreen())
        {
            Application.OpenURL(GameManager.Instance.marketUrl);
            GameManager.Instance.PlayGame();
        }
    }

    // After a game over the saved game is cleared, so PlayGame deals a new board.
    public void ButtonNo()
    {
        if (IsTopScreen())
        {
            GameManager.Instance.PlayGame();
        }
    }
}
