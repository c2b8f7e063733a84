/*
 * Continue, when on top, stores HideTutorial as 1 and starts play.
 */
using UnityEngine;

public class ScreenTutorial : ScreenGui {

    public void ButtonContinue()
    {
        if (IsTopScreen())
        {
            GameManager.Instance.storageManager.SetStat("HideTutorial", 1);
            GameManager.Instance.PlayGame();
        }
    }
}
