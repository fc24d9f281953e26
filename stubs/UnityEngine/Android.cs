// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject and the phone behind them: the UnityPlayer's
// currentActivity answers the methods that JNI.cs calls (a fixed stand-in identity, logged side effects) and
// is the billing stand-in: a payment answers through UnitySendMessage's route in the next frame, "0|<productID>"
// (paid) only when Headless.BillingAnswersPaid is set, else "1|<productID>" (failed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Device.Call(className, methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			object r = Device.Call(className, methodName, args);
			if (r == null) return default(ReturnType);
			return (ReturnType)Convert.ChangeType(r, typeof(ReturnType));
		}
		public void CallStatic(string methodName, params object[] args) { Device.Call(className, methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Call<ReturnType>(methodName, args); }
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
				return (FieldType)(object)new AndroidJavaObject("currentActivity");
			return default(FieldType);
		}
		public void Dispose() { }
		public override string ToString() { return "AndroidJavaObject(" + className + ")"; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	internal static class Device
	{
		static void Log(string name, object[] args)
		{
			Console.Error.WriteLine("[device] " + name + (args.Length > 0 ? " " + string.Join(" ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) : ""));
		}

		internal static object Call(string className, string name, object[] args)
		{
			if (className != "currentActivity") { Log(className + "." + name, args); return null; }
			switch (name)
			{
				case "getVserionName": return "1.0";
				case "getVserionCode": return 1;
				case "getAppid": return "1000";
				case "getGameId": return "1070";
				case "getImsi": return 460000000;
				case "getImei": return "860000000000000";
				case "getGamePackageName": return "com.example.kart";
				case "showPaySDK":
				case "showPayChooseSDK":
					Log(name, args);
					Pay((string)args[0], (string)args[1], Convert.ToString(args[4]));
					return 0;
				default:
					Log(name, args);
					return 0;
			}
		}

		// The Java side answers with UnitySendMessage, which Unity delivers on the main thread in a later frame.
		static void Pay(string objectName, string method, string productID)
		{
			string answer = (Headless.BillingAnswersPaid ? "0" : "1") + "|" + productID;
			Engine.nextFrame.Add(() =>
			{
				GameObject target = GameObject.Find(objectName);
				if (target == null) Debug.LogError("[device] payment answer: object " + objectName + " not found");
				else target.BroadcastMessage(method, answer);
			});
		}
	}
}
