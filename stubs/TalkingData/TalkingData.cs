// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount): each call is logged to standard error, nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TalkingDataGA
{
	const string DeviceIdKey = "TalkingDataGA.DeviceId";

	public static void OnStart (string appId, string channelId)
	{
		Console.Error.WriteLine("[talkingdata] OnStart appId=" + appId + " channelId=" + channelId);
	}

	public static void OnEnd ()
	{
		Console.Error.WriteLine("[talkingdata] OnEnd");
	}

	public static void OnEvent (string actionId, Dictionary<string, object> parameters)
	{
		string args = (parameters == null) ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray());
		Console.Error.WriteLine("[talkingdata] OnEvent " + actionId + " {" + args + "}");
	}

	/// <summary>The SDK's id of this install: made once, then kept with the player's preferences.</summary>
	public static string GetDeviceId ()
	{
		string id = PlayerPrefs.GetString(DeviceIdKey, "");
		if (id == "")
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(DeviceIdKey, id);
		}
		Console.Error.WriteLine("[talkingdata] GetDeviceId " + id);
		return id;
	}
}

public class TDGAAccount
{
	public static void SetAccount (string accountId)
	{
		Console.Error.WriteLine("[talkingdata] SetAccount " + accountId);
	}
}
