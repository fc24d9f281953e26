/*
 * Wraps calls into the Android activity through AndroidJavaObject. Each method checks the
 * platform, fetches UnityPlayer.currentActivity through Init, and invokes a Java method by name.
 * Off Android the calls do nothing, return fixed values, or, for payments, send the result message
 * straight back to the named GameObject. Both Android handles are static and cached after the
 * first Init, so all methods share them.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class JNI
{
	
	public static void pushToast(string msg)
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
    
		ToolsUtil.debugLog("@#$ pushToast msg=" + msg);
		Init();
		// Call<int> expects the Java method to return an int; the result is discarded.
		unityAndroidActivity.Call<int>("pushToast", msg);
	}

    ///*
    // * 获取程序包名
    // */
    public static string getGamePackageName()
    {
        // Returns an empty string off Android.
        if (Application.platform != RuntimePlatform.Android)
            return string.Empty;
        ToolsUtil.debugLog("@#$ getGamePackageName");
        string packageName = string.Empty;
        Init();
        packageName = unityAndroidActivity.Call<string>("getGamePackageName");
        return packageName;
    }

    public static void showMore()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        ToolsUtil.debugLog("@#$ showMore");
        Init();
        unityAndroidActivity.Call("showMore");
    }

    public static void showQuitGameConfirmDialog()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        ToolsUtil.debugLog("@#$ showQuitGameConfirmDialog");
        Init();
        // Passes a GameObject name and the name of DataBaseConnectionControl.quitGame as the
        // callback target for the dialog.
        unityAndroidActivity.Call("showQuitGameConfirmDialog", "dataBaseConnectionControl", "quitGame");
    }

    public static string getVserionName()
    {
        // Off Android these getters return fixed values: "1.0" here, 0 for the version code and
        // IMSI, "1000" for the app id, "1070" for the game id and "0" for the IMEI.
        if (Application.platform != RuntimePlatform.Android)
            return "1.0";
        ToolsUtil.debugLog("@#$ getVserionName");
        string name = string.Empty;
        Init();
        name = unityAndroidActivity.Call<string>("getVserionName");
        return name;
    }

    public static int getVserionCode()
    {
        if (Application.platform != RuntimePlatform.Android)
            return 0;
        ToolsUtil.debugLog("@#$ getVserionCode");
        int code = 0;
        Init();
        code = unityAndroidActivity.Call<int>("getVserionCode");
        return code;
    }

    public static string getAppid()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "1000";
        ToolsUtil.debugLog("@#$ getAppid");
        string code = string.Empty;
        Init();
        code = unityAndroidActivity.Call<string>("getAppid");
        return code;
    }

    public static string getGameId()
    {
        if (Application.platform != RuntimePlatform.Android)
        return "1070";
    ToolsUtil.debugLog("@#$ getGameId");
    string code = string.Empty;
    Init();
    code = unityAndroidActivity.Call<string>("getGameId");
    return code;
    }

    public static int getImsi()
    {
        if (Application.platform != RuntimePlatform.Android)
            return 0;
        ToolsUtil.debugLog("@#$ getImsi");
        int code = 0;
        Init();
        code = unityAndroidActivity.Call<int>("getImsi");
        return code;
    }

    public static string getImei()
    {
        if (Application.platform != RuntimePlatform.Android)
            return "0";
        ToolsUtil.debugLog("@#$ getImei");
        string code = string.Empty;
        Init();
        code = unityAndroidActivity.Call<string>("getImei");
        return code;
    }
	
    ///*
    // * 用户行为统计
    // */
    public static void userEvent(string eventNum, string subevent, string param, string sucflag)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        ToolsUtil.debugLog("@#$ userEvent");
        Init();
        // Forwards the four strings to the Java onEvent method in this order.
        unityAndroidActivity.Call<int>("onEvent", eventNum, subevent, param, sucflag);
    }

    ///*
    // * 支付  参数：
    // * productID：功能的标识id
    // * rmb：钱数
    // * className：回调对象的游戏主体名称
    // * classNameMathod：回调对象中的方法名
    // */
    public static void Buy(string productID, int rmb, string className, string classNameMathod)
    {
        ToolsUtil.debugLog("@#$ Buy");
        if (Application.platform == RuntimePlatform.Android)
        {
            Init();
            // The Java method is resolved by name and argument list at run time, so the order
            // matters: callback object, callback method, an empty string, the amount, then
            // productID.
            unityAndroidActivity.Call<int>("showPaySDK", className, classNameMathod, string.Empty, rmb, productID);
        }
        else
        {
            GameObject.Find(className).BroadcastMessage(classNameMathod, "0|" + productID);
        }
    }

    ///*
    // * 支付  参数：
    // * productID：功能的标识id
    // * rmb：钱数
    // * className：回调对象的游戏主体名称
    // * classNameMathod：回调对象中的方法名
    // */
    public static void showPayChooseSDK(string productID, int rmb, string className, string classNameMathod)
    {
        ToolsUtil.debugLog("@#$ Buy");
        if (Application.platform == RuntimePlatform.Android)
        {
            Init();
            unityAndroidActivity.Call<int>("showPayChooseSDK", className, classNameMathod, string.Empty, rmb, productID);
        }
        else
        {
            GameObject.Find(className).BroadcastMessage(classNameMathod, "0|" + productID);
        }
    }

    ///*
    // * 显示web网页
    // */
    public static void showWebView(string url)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			Init();
			ToolsUtil.debugLog("@#$ url=" + url);
			unityAndroidActivity.Call<int>("showWebView", url);
		}
		else
		{
			
		}
    }

    // 手机摇动
    public static void phoneShake(long shakeDuration = 1000)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ToolsUtil.debugLog("@#$ JNI phoneShake");
            Init();
            unityAndroidActivity.Call("phoneShake", shakeDuration);
        }
        else
        {

        }
    }

    public static void loginCYRIRA()
    {
		// The network check runs first on every platform. Its toast goes through pushToast, which
		// shows nothing off Android.
		if (Application.internetReachability == NetworkReachability.NotReachable)
        {
			pushToast(MyLocalization.getMessageByKey("NETWORKISUNREACHABLE",Language.chinese));
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
			ToolsUtil.debugLog("@#$ JNI loginCYRIRA");
            Init();
            unityAndroidActivity.Call("loginCYRIRA");
        }
        else
        {

        }
    }
	
    public static void TCAgentOnEvent(string eventNumber, string eventid, string param, string flag)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
			ToolsUtil.debugLog("@#$ JNI TCAgentOnEvent");
            Init();
            unityAndroidActivity.Call("TCAgentOnEvent", eventNumber, eventid, param, flag);
        }
        else
        {

        }
    }
	
    private static AndroidJavaClass unityAndroidJavaClass;
	
    private static AndroidJavaObject unityAndroidActivity;
	
    /// <summary>
    /// Only unityAndroidJavaClass is tested, so both handles are fetched together once and then
    /// reused. currentActivity is read at that moment and not refreshed later.
    /// </summary>
    private static 	void Init()
	{
		if (Application.platform != RuntimePlatform.Android)
			return;
		
		if (unityAndroidJavaClass == null)
		{
			unityAndroidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			unityAndroidActivity = unityAndroidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			ToolsUtil.debugLog("unityAndroidJavaClass.....=" + unityAndroidJavaClass);
			ToolsUtil.debugLog("unityAndroidActivity......=" + unityAndroidActivity);		
		}
	}
	
}
