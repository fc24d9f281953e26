/*
 * Maps one on-screen steering button onto the shared RacingUI state. Pressing sets nSteerValue to
 * this button's nLRBtn only when nothing else is steering, releasing clears it only if this button
 * set it, and holding longer than 0.4 seconds turns on bDrift.
 */
using UnityEngine;

public class SteerButton : MonoBehaviour {

    /// <summary>
    /// -1 marks the button as not held.
    /// </summary>
    protected float m_fDownTime;

    public int nLRBtn;

	void Start ()
    {
        m_fDownTime = -1.0f;
	}

    public void OnButtonDown()
    {
        if ((int)RacingUI.instance.nSteerValue != 0)
            return;

        RacingUI.instance.nSteerValue = nLRBtn;
        m_fDownTime = 0;
        RacingUI.instance.bDrift = false;
    }
	
    public void OnButtonnUp()
    {
        if ((int)RacingUI.instance.nSteerValue != nLRBtn)
            return;

        RacingUI.instance.nSteerValue = 0;
        m_fDownTime = -1.0f;
        RacingUI.instance.bDrift = false;
    }

	// Update is called once per frame
	public void Update ()
    {
        if (m_fDownTime > -0.001f)
        {
            m_fDownTime += Time.deltaTime;
            if (m_fDownTime > 0.4f)
            {
                RacingUI.instance.bDrift = true;
            }
        }   
	}



}
