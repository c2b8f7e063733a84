using UnityEngine;
using System;

/// <summary>
/// Counts kept in the stats unlock the achievements that GamePreSetup maps. Each achievement is
/// sent once: a stat under its key remembers it.
/// </summary>
public class AchievementsManager : MonoBehaviour {

    public static AchievementsManager Instance
    {
        get;
        private set;
    }

    StorageManager storageManager;

    private void Awake()
    {
        Instance = this;
        storageManager = GetComponent<StorageManager>();
    }

    // A day counts when today differs from the last day stored, so several starts on one day count
    // once.
    public void ReportGameLoaded()
    {
        int today = int.Parse(DateTime.Today.ToString("yyyyMMdd"));
        if (storageManager.GetStat("LastPlayDay") != today)
        {
            storageManager.SetStat("LastPlayDay", today);
            storageManager.SetStat("DaysPlayed", storageManager.GetStat("DaysPlayed") + 1);
        }
        UnlockReached(storageManager.GetStat("DaysPlayed"), "play_{0}_days", 2, 5, 10, 30);
    }

    public void ReportMerge()
    {
        int merges = storageManager.GetStat("Merges") + 1;
        storageManager.SetStat("Merges", merges);
        Unlock("first_merge");
        UnlockReached(merges, "merge_{0}_monsters", 50, 100, 500, 1000, 5000, 10000, 50000, 100000);
    }

    public void ReportScore(float score)
    {
        UnlockReached(score, "get_{0}_score", 1000, 5000, 10000, 50000);
    }

    public void Report4096Merge()
    {
        Unlock("merge_strongest_monsters");
    }

    void UnlockReached(float count, string key, params int[] goals)
    {
        foreach (int goal in goals)
        {
            if (count >= goal)
                Unlock(string.Format(key, goal));
        }
    }

    void Unlock(string key)
    {
        if (storageManager.GetStat(key) == 0)
        {
            storageManager.SetStat(key, 1);
            GameServices.Instance.UnlockAchievement(key);
        }
    }
}
