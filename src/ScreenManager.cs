/*
 * Holds the five screens and hands them to other code through Instance. HideAllScreens calls Hide
 * on each of the five in turn, so all five must be assigned before it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenManager : MonoBehaviour
{
    public static ScreenManager Instance
    {
        get;
        private set;
    }

    public ScreenGame screenGame;
    public ScreenTutorial screenTutorial;
    public ScreenPause screenPause;
    public ScreenRateApp screenRateApp;
    public ScreenWin screenWin;

    [HideInInspector]
    public List<ScreenGui> activeScreens = new List<ScreenGui>();

    private void Awake()
    {
        Instance = this;
    }

    public void HideAllScreens()
    {
        screenGame.Hide();
        screenTutorial.Hide();
        screenPause.Hide();
        screenRateApp.Hide();
        screenWin.Hide();
    }
}
