/*
 * Main play screen: shows the score with a scale tween, the pause and sound buttons, and either
 * the board or a no-moves label. Its buttons act only when IsTopScreen finds no deeper screen
 * open, so taps on a covered game screen do nothing. GameManager calls SetScore after merges and
 * Win at game end.
 */
using UnityEngine;

public class ScreenGame : ScreenGui {

    public UILabel  labelScore;
    public TweenScale tweenScore;

    public GameObject buttonSoundOn;
    public GameObject buttonSoundOff;
    public GameObject buttonPause;

    public GameObject labelNoMoves;
    public GameObject guiGrid;
    public GameObject HideOnWin;


    public Texture musicOn;
    public Texture musicOff;

    public override void Show()
    {
        base.Show();
        ShowButtons();
        HideOnWin.SetActive(true);
    }

    public override void Hide()
    {
        base.Hide();
        // Resetting on hide means the next Show starts with the grid visible, the no-moves label
        // hidden and its tweens rewound.
        Reset();        
    }

    // Press Pause Button
    public void ButtonPause()
    {
        if (IsTopScreen())
        {
            GameManager.Instance.Pause();
        }
    }

    // Press Sound Button
    public void ButtonSoundOn()
    {
        if (IsTopScreen())
        {
            AudioManager.Instance.SetSound(true);  // Music ON
            SwitchButtonSound(true);
        }
    }

    public void ButtonSoundOff()
    {
        if (IsTopScreen())
        {
            AudioManager.Instance.SetSound(false);  // Music OFF            
            SwitchButtonSound(false);
        }
    }

    public void SwitchButtonSound(bool active)
    {
        if (active)
        {
            buttonSoundOn.SetActive(true);
            buttonSoundOff.SetActive(false);
        }
        else 
        {
            buttonSoundOn.SetActive(false);
            buttonSoundOff.SetActive(true);
        }
    
    }

    public void SetScore(float value)
    {
        labelScore.text = value.ToString();

        // Rewinding before playing restarts the tween on every score change, even one arriving
        // mid-tween.
        tweenScore.ResetToBeginning();
        tweenScore.PlayForward();
    }

    // Reset screen for next use    
    public void Reset()
    {     
        guiGrid.SetActive(true);
        labelNoMoves.SetActive(false);

        labelNoMoves.GetComponent<TweenAlpha>().ResetToBeginning();
        labelNoMoves.GetComponent<TweenAlpha>().enabled = true;
        labelNoMoves.GetComponent<TweenScale>().ResetToBeginning();
        labelNoMoves.GetComponent<TweenScale>().enabled = true;      
    }

    // When loose the game
    public void Win()
    {
        HideButtons();
        HideOnWin.SetActive(false);
        guiGrid.SetActive(false);
       
        // Alpha is zeroed before activation so the label starts invisible.
        labelNoMoves.GetComponent<UILabel>().alpha = 0;
        labelNoMoves.SetActive(true);

        GameManager.Instance.HideAllMonsters();
        // Play win sfx
        AudioManager.Instance.win.Play();
    }

    public void ShowButtons()
    {
        buttonPause.SetActive(true);
        // Only the button matching AudioManager's current sound setting is activated.
        if (AudioManager.Instance.GetSound())
        {
            buttonSoundOn.SetActive(true);
        }
        else
        {
            buttonSoundOff.SetActive(true);
        }
    }

    public void HideButtons()
    {
        buttonSoundOn.SetActive(false);
        buttonSoundOff.SetActive(false);
        buttonPause.SetActive(false);
    }
}
