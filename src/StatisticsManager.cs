/*
 * Keeps lifetime single-player counters and play times in a persistent singleton, saving them as
 * JSON to a file under the persistent data path and reading them back once when the first instance
 * wakes. That first instance loads the file, survives scene loads and becomes the shared instance;
 * any later instance removes only its own component. Each Add or Update method changes its field
 * and then saves all six values at once through a StatisticData snapshot. The Get methods turn the
 * values into strings for display, with times shown as hh:mm:ss.
 */
using System;
using System.IO;
using UnityEngine;

public class StatisticsManager : MonoBehaviour
{
    [SerializeField] private int TotalWins;
    [SerializeField] private int TotalLosses;
    [SerializeField] private int TotalMarshalKillsBySpy;
    [SerializeField] private int TotalBombsDefused;

    //Times in seconds
    [SerializeField] private float TotalTimePlayed;
    [SerializeField] private float FastestGamePlayed;

    public static StatisticsManager instance;

    private void Awake()
    {
        // Loading happens before instance is assigned, so other scripts see the shared instance
        // only once the saved values are already in place.
        if (instance == null)
        {
            LoadStatistics();
            DontDestroyOnLoad(gameObject);

            instance = this;
        }
        else
        {
            // Destroy(this) removes this component only, leaving its GameObject in the scene.
            Destroy(this);
        }
    }

    public void UpdateStatisticsTime(float TimePlayedThisBattle)
    {
        TotalTimePlayed += TimePlayedThisBattle;

        // A FastestGamePlayed of 0 stands for no recorded game. With fastest 0 and a 95 second
        // battle, the first test fails because 95 is not below 0, and the second sets 95.
        if (TimePlayedThisBattle < FastestGamePlayed)
        {
            FastestGamePlayed = TimePlayedThisBattle;
        }
        else if (FastestGamePlayed == 0)
        {
            FastestGamePlayed = TimePlayedThisBattle;
        }

        SaveStatistics();
    }

    public void AddWinSPToStatistic()
    {
        TotalWins++;
        SaveStatistics();
    }

    public void AddLossSPToStatistic()
    {
        TotalLosses++;
        SaveStatistics();
    }

    public void AddMarshalKillBySpy()
    {
        TotalMarshalKillsBySpy++;
        SaveStatistics();
    }

    public void AddBombDefused()
    {
        TotalBombsDefused++;
        SaveStatistics();
    }

    //Save/Load functions
    private void SaveStatistics()
    {
        StatisticData statisticData = new StatisticData();
        statisticData.TotalWins = TotalWins;
        statisticData.TotalLosses = TotalLosses;
        statisticData.TotalMarshalKillsBySpy = TotalMarshalKillsBySpy;
        statisticData.TotalBombsDefused = TotalBombsDefused;
        statisticData.TotalTimePlayed = TotalTimePlayed;
        statisticData.FastestGamePlayed = FastestGamePlayed;
        // Each save rewrites the whole file with the JSON of all six fields.
        File.WriteAllText(Application.persistentDataPath + "/StatisticsStrategoBattleCard.dat", JsonUtility.ToJson(statisticData));
    }

    private void LoadStatistics()
    {
        // If the file is missing, is not valid JSON or parses to null, the fields keep their
        // serialized inspector values.
        if (File.Exists(Application.persistentDataPath + "/StatisticsStrategoBattleCard.dat"))
        {
            StatisticData statisticData;
            try
            {
                statisticData = JsonUtility.FromJson<StatisticData>(File.ReadAllText(Application.persistentDataPath + "/StatisticsStrategoBattleCard.dat"));
            }
            catch (ArgumentException)
            {
                return;
            }

            if (statisticData == null)
            {
                return;
            }

            TotalWins = statisticData.TotalWins;
            TotalLosses = statisticData.TotalLosses;
            TotalMarshalKillsBySpy = statisticData.TotalMarshalKillsBySpy;
            TotalBombsDefused = statisticData.TotalBombsDefused;
            TotalTimePlayed = statisticData.TotalTimePlayed;
            FastestGamePlayed = statisticData.FastestGamePlayed;
        }
    }

    //Get Times
    public string GetTotalTimeString()
    {
        // Fractional seconds are cut off first. For 3725.9 this gives 3725, then hours 1, minutes
        // 62 % 60 = 2 and seconds 5, returned as 01:02:05. Hours are not capped, so 100 or more
        // print as three digits.
        int wholeSeconds = (int)TotalTimePlayed;

        //Computations for hours:minutes:seconds of the timer - per Second
        int hours = Mathf.FloorToInt(wholeSeconds / 3600f);
        string tempHours = hours < 10 ? "0" + hours : "" + hours;

        int minutes = Mathf.FloorToInt(wholeSeconds / 60f);
        minutes %= 60;
        string tempMinutes = minutes < 10 ? "0" + minutes : "" + minutes;

        int seconds = wholeSeconds % 60;
        string tempSeconds = seconds < 10 ? "0" + seconds : "" + seconds;

        return tempHours + ":" + tempMinutes + ":" + tempSeconds;
    }

    public string GetFastestTimeString()
    {
        // Before any game is recorded this value is 0, so the string reads 00:00:00.
        int wholeSeconds = (int)FastestGamePlayed;

        //Computations for hours:minutes:seconds of the timer - per Second
        int hours = Mathf.FloorToInt(wholeSeconds / 3600f);
        string tempHours = hours < 10 ? "0" + hours : "" + hours;

        int minutes = Mathf.FloorToInt(wholeSeconds / 60f);
        minutes %= 60;
        string tempMinutes = minutes < 10 ? "0" + minutes : "" + minutes;

        int seconds = wholeSeconds % 60;
        string tempSeconds = seconds < 10 ? "0" + seconds : "" + seconds;

        return tempHours + ":" + tempMinutes + ":" + tempSeconds;
    }

    public string GetTotalMarshalKilsBySpy()
    {
        return TotalMarshalKillsBySpy.ToString();
    }

    public string GetTotalBombsDefused()
    {
        return TotalBombsDefused.ToString();
    }

    public string GetTotalWins()
    {
        return TotalWins.ToString();
    }

    public string GetTotalLosses()
    {
        return TotalLosses.ToString();
    }
}

//This is a serialized class that works together with the Serializer functionalities
[Serializable]
class StatisticData
{
    /// <summary>
    /// Field names match those in StatisticsManager so JsonUtility writes and reads the same keys;
    /// only these public fields reach the file.
    /// </summary>
    public int TotalWins;
    public int TotalLosses;
    public int TotalMarshalKillsBySpy;
    public int TotalBombsDefused;

    //Times in seconds
    public float TotalTimePlayed;
    public float FastestGamePlayed;
}
