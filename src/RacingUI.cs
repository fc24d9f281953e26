/*
 * A single shared instance holds steering and drift input plus a sprint callback, which
 * ToggleSprintState calls only when one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RacingUI
{
    public static RacingUI instance = new RacingUI();
    public float nSteerValue;
    public bool bDrift;

    public delegate void pfnToggleSprintState();
    public pfnToggleSprintState m_pfnSprintTrigger;
    public void ToggleSprintState()
    {
        if (m_pfnSprintTrigger != null)
        {
            m_pfnSprintTrigger.Invoke();
        }
    }
}
