using UnityEngine;


/// <summary>
/// Only the first member has an explicit value; the rest count up from 0, so inserting a new member
/// shifts every member after it.
/// </summary>
public enum objCmd  {
	Cmd_GetDmgHP		= 0
	,Cmd_IncCoin
	,Cmd_SuperNitro
	,Cmd_IncNitro
	, Cmd_IncAccelerator
	,Cmd_OnRaceStart
	,Cmd_OnRaceOver
	,Cmd_ContactAdjSpeed

	,Cmd_OnNpcReset

	,Cmd_SetCtrlMod
	,Cmd_UpdateAudioCfg
	
	,Cmd_OnEnable
	,Cmd_CrossCheckPt
	,Cmd_ActivePolice
};


/// <summary>
/// Objects receive numbered commands; the data travels by ref, so the receiver can change it.
/// </summary>
public interface IMyObj{
	int RunCommand (objCmd nCmd, ref cmdData dt);
}

/// <summary>
/// The data a command carries: one number, and any other object the command needs.
/// </summary>
public struct cmdData {
	public float f1;
	public object pAny;

	public static readonly cmdData zero = new cmdData(0f);

	public cmdData(float f)
	{
		f1 = f;
		pAny = null;
	}
};
