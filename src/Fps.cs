/*
 * Counts frames between wall-clock samples taken from DateTime.Now. Once at least a second has
 * passed, it writes "FPS:<rate>@<fixed rate>" into this object's UILabel. The fixed rate comes
 * from FixedUpdate.
 */
using UnityEngine;
using System.Text;
using System;

public class Fps : MonoBehaviour
{
    long mFrameCount;
    long mLastFrameTime;
    private static long mLastFps = 0;

    int m_nFixedFps;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        ++mFrameCount;
        long curTime = TickToMilliSec(DateTime.Now.Ticks);
        // On the first frame this opens the measuring window, so the first report comes about a
        // second later.
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
        }
        if ((curTime - mLastFrameTime) >= 1000)
        {
            // The rate is frames divided by elapsed seconds. For example, 61 frames over 1016 ms
            // gives 61/1.016 ≈ 60.04, which is truncated to 60.
            long tempFps = (long)(((float)mFrameCount) * 1f / ((curTime - mLastFrameTime) / 1000f));
            mLastFps = tempFps;
            mFrameCount = 0;
            mLastFrameTime = curTime;

            StringBuilder fpsStr = new StringBuilder(mLastFps.ToString());
            fpsStr.Insert(0, "FPS:");
            fpsStr.Append("@");
            fpsStr.Append(m_nFixedFps);

            gameObject.GetComponent<UILabel>().text = fpsStr.ToString();
        }
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so this is the physics
        // step rate, e.g. 1/0.02 = 50.
        m_nFixedFps = (int)(1 / Time.deltaTime);
    }

    //公共方法
    /// <summary>
    /// 将.Net中的Ticks转换为毫秒数
    /// </summary>
    /// <param name="tick">Ticks数</param>
    public static long TickToMilliSec(long tick)
    {
        // TicksPerMillisecond is 10,000, so 25,000 ticks become 2 ms; integer division drops the
        // remainder.
        return tick / System.TimeSpan.TicksPerMillisecond;
    }
}
