/*
 * Loads a scene asynchronously with activation held back, shows its progress as a percentage, then
 * lets it activate.
 */
using UnityEngine;

public class Loading  : MonoBehaviour{

	// Use this for initialization
	private AsyncOperation async;
	private bool isLoading;
	public UILabel textLoading;
	void Start () {
	
	}
	public void SetSceneName(string sceneName)
	{
		async = Application.LoadLevelAsync(sceneName);
		async.allowSceneActivation = false;
		isLoading = true;
	}
	// Update is called once per frame
	void Update () {
		ToolsUtil.debugLog("@#$ async="+async);
		if(isLoading)
		{
			// While activation is held back progress stops at 0.9, so that value marks a finished
			// load.
			if(async.progress < 0.9f)
			{
				textLoading.text = Mathf.RoundToInt(async.progress*100).ToString();
			}else{
				textLoading.text = "99";
				async.allowSceneActivation = true;
				isLoading = false;
			}
		}
	}
}
