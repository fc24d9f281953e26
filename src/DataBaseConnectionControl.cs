/*
 * Scene-persistent MonoBehaviour that exposes itself through a static instance. It releases the
 * database helper on quit, posts form requests to the game server and quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class DataBaseConnectionControl : MonoBehaviour {

	public static DataBaseConnectionControl _instance = null;
	void Awake()
    {
        // Set in Awake, so it is available in other scripts' Start. Another copy in a later scene
        // overwrites it.
        _instance = this;
    }
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
	
	void OnApplicationQuit()
	{
        new SQLiteHelper("database.db").destroy();
	}


    /* 
     * 要求网络通讯接口
    */ 
    public void requestServerMessage(Dictionary<string, string> urlParams)
    {
        StartCoroutine(getServerMessage(urlParams));
    }

    /// <summary>
    /// Adds ToolsUtil's common parameters, posts every pair as a form field to SERVER_URL and waits
    /// for the WWW to finish. messageParams is built only for the log, and the response text is
    /// logged but not handed back to any caller.
    /// </summary>
    private static IEnumerator getServerMessage(Dictionary<string, string> urlParams)
    {
        urlParams = ToolsUtil.getConnectionServerParams(urlParams);
        string requesturl = ToolsUtil.SERVER_URL;

        
        ToolsUtil.debugLog("@#$ beginRequestServerMessage requesturl=" + requesturl + ",urlParams=" + urlParams);
        WWWForm form = new WWWForm();
        StringBuilder messageParams = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in urlParams)
        {
            form.AddField(kv.Key, kv.Value);
            messageParams.Append(kv.Key);
            messageParams.Append("=");
            messageParams.Append(kv.Value);
            messageParams.Append("&");
        }
        ToolsUtil.debugLog("@#$  form=" + form + ",messageParams=" + messageParams);
        WWW loadfile = new WWW(requesturl,form);
        while (!loadfile.isDone)
        {
            yield return loadfile;
        }
        ToolsUtil.debugLog("@#$ loadfile=" + loadfile.text);
    }
	
	/// <summary>
	/// This method's name is the callback that JNI.showQuitGameConfirmDialog passes to the Android
	/// side.
	/// </summary>
	public void quitGame()
    {
		Application.Quit();
		TalkingDataGA.OnEnd();
    }
}
