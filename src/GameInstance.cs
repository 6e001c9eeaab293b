/*
 * Holds run-wide state in a lazily created singleton: flags the scenes read, the level to open
 * next, and timing curves for the balloon round. The speed methods map remaining seconds to a
 * rise-speed multiplier and a spawn interval, both growing faster as time runs out. The best
 * balloon score and a version string are kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameInstance
{

    private static GameInstance instance;

    public bool loadingComplete = false;

    public bool IsPlatform = true;

    public bool IsFirst = true;

    public bool IsObjectPool = true;

    public float ScrollValue { get; set; }

    public string NextLevelName { get; set; }

    public static GameInstance Instance
    {
        get
        {
            if(instance == null)
            {
                // Created on first access and then shared. It is a plain class rather than a
                // MonoBehaviour, so its state survives scene loads.
                instance = new GameInstance();
            }
            return instance;
        }
        // The setter discards its value, so Instance cannot be replaced.
        set
        {

        }
    }

    public Dictionary<int, float> speedDic;

    public GameInstance()
    {
        var dic = new Dictionary<int, float>();
        dic.Add(45, 0.85f);
        dic.Add(30, 0.7f);
        dic.Add(15, 0.5f);
        speedDic = dic;
        BalloonSpeed = 10;
        CreateBalloonSpeed = 0.5f;
    }

    public float CreateBalloonSpeed;

    public float BalloonSpeed;

    public float GetBalloonSpeedValue(int time)
    {
        // Bands are closed at the top: 46 to 60 gives 1, 31 to 45 gives 1.3, and 16 to 30 gives
        // 1.6. Anything else, including values over 60 or 15 and below, gives 2.
        if(time > 45 && time <= 60)
        {
            return 1;
        }
        if (time > 30 && time <= 45)
        {
            return 1.3f;
        }
        if (time > 15 && time <= 30)
        {
            return 1.6f;
        }

        return 2;
    }

    public float GetCreateSpeedValue(int time)
    {
        // Same bands for the wait between spawns: 0.5, 0.45, 0.35 and 0.25 seconds. For example,
        // 50 seconds left gives 0.5.
        if (time > 45 && time <= 60)
        {
            return 0.5f;
        }
        if (time > 30 && time <= 45)
        {
            return 0.45f;
        }
        if (time > 15 && time <= 30)
        {
            return 0.35f;
        }
        return 0.25f;
    }

    public void SaveScore(int value)
    {
        // Only ever raises the stored value: saving 8 over a stored 12 changes nothing.
        if (PlayerPrefs.HasKey("Score"))
        {
            var score = PlayerPrefs.GetInt("Score");
            if(value > score)
            {
                PlayerPrefs.SetInt("Score", value);
            }
        }
        else
        {
            PlayerPrefs.SetInt("Score",value);
        }
    }

    public int GetScore()
    {
        if (PlayerPrefs.HasKey("Score"))
        {
            return PlayerPrefs.GetInt("Score");
        }
        else
        {
            // No saved score counts as 0, so any positive round score is a record.
            return 0;
        }
    }

    public string GetVersion()
    {
        if (PlayerPrefs.HasKey("Version"))
        {
            return PlayerPrefs.GetString("Version");
        }
        else
        {
            return string.Empty;
        }
    }
}
