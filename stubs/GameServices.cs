// Stand-in for the platform's leaderboard and achievement service (a sign-in service, not rebuilt):
// each call looks its key up for the service's ID, and records and logs what it would send.
using UnityEngine;
using System.Collections.Generic;

public class GameServices : MonoBehaviour
{
    public static GameServices Instance
    {
        get;
        private set;
    }

    public Dictionary<string, string> leaderboards = new Dictionary<string, string>();
    public Dictionary<string, string> achievements = new Dictionary<string, string>();
    public List<string> sent = new List<string>();

    private void Awake()
    {
        Instance = this;
    }

    public void PostScore(long score, string key)
    {
        Send("score " + leaderboards[key] + " " + score);
    }

    public void UnlockAchievement(string key)
    {
        Send("achievement " + achievements[key]);
    }

    void Send(string message)
    {
        sent.Add(message);
        Debug.Log("GameServices: " + message);
    }
}
