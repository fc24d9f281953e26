/*
 * Each frame it reads elapsed seconds from the current road and splits them into minutes, seconds
 * and hundredths. Each digit is written into one of six sprites through a lookup table. Hours are
 * removed and not shown. AddTime only adds to totalUpdateTime.
 */
using UnityEngine;

public class GameInRunTime : MonoBehaviour
{
    public static GameInRunTime instance;

    /// <summary>
    /// 下标对应字符
    /// </summary>
    private static readonly string[] g_strIndex2Name = new string[]
    {
        "car_youxinei_zi_0", 
        "car_youxinei_zi_1", 
        "car_youxinei_zi_2",
        "car_youxinei_zi_3",
        "car_youxinei_zi_4",
        "car_youxinei_zi_5",
        "car_youxinei_zi_6",
        "car_youxinei_zi_7",
        "car_youxinei_zi_8",
        "car_youxinei_zi_9",
    };

    /// <summary>
    /// 更新时间表格精灵
    /// </summary>
    public UISprite[] runTimeSprite;

    long ticks;
    public float ticks_Time;
    public string runTimeString;
    public bool isTimeScale;

    int LEVEL_INFO;

    public float totalUpdateTime;

    // Use this for initialization
    void Start()
    {
        instance = this;
        LEVEL_INFO = LevelEnsure.levelData.GameMode;
    }

    public void AddTime(float addTicks)
    {
        totalUpdateTime += addTicks;
    }

    // Update is called once per frame
    void Update()
    {
        if (RoadInfo.g_currentRoad != null)
        {
            ticks_Time = RoadInfo.g_currentRoad.GetTime();

            // Values below 0.001, including negatives, become 0, which keeps the digit indexes
            // non-negative.
            if (ticks_Time < 0.001f)
            {
                ticks_Time = 0;
            }

            // Hours are subtracted but not displayed, so minutes restart after each hour. For
            // example, 3725.5 s gives hours 1, minutes 2, seconds 5 and hundredths 50.
            int hours = (int)(ticks_Time / 3600); //小时 无需定位
            int minutes = (int)((ticks_Time - hours * 3600) / 60);

            // After hours are removed, minutes is 0-59, so the tens digit is 0-5.
            int minutesTens = minutes / 10;
            int minutesUnits = minutes - minutesTens * 10;

            runTimeSprite[0].spriteName = g_strIndex2Name[minutesTens];
            runTimeSprite[1].spriteName = g_strIndex2Name[minutesUnits];

            int seconds = (int)(ticks_Time - hours * 3600 - minutes * 60);

            int secondsTens = seconds / 10;
            int secondsUnits = seconds - secondsTens * 10;

            // Slots 0-1 hold minutes, 2-3 seconds and 4-5 hundredths, with tens first in each
            // pair.
            runTimeSprite[3].spriteName = g_strIndex2Name[secondsUnits];
            runTimeSprite[2].spriteName = g_strIndex2Name[secondsTens];

            // The fractional second times 100 gives a 0-99 value; a fraction of 0.5 becomes 50,
            // shown as 5 then 0.
            int millliseconds = (int)((ticks_Time - hours * 3600 - minutes * 60 - seconds) * 100);

            int millisecondsTens = millliseconds / 10;
            int millisecondsUnits = millliseconds - millisecondsTens * 10;

            runTimeSprite[5].spriteName = g_strIndex2Name[millisecondsUnits];
            runTimeSprite[4].spriteName = g_strIndex2Name[millisecondsTens];
        }
        else
        {
            return;
        }
    }
}
