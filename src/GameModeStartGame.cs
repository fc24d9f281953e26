/*
 * Loads the GameIn scene asynchronously behind a loading screen: OnClick starts the load with
 * activation held back, and Update shows progress as a percent (0.456 shows 46) until it reaches
 * 0.9, then shows 100 and lets the scene activate.
 */
using UnityEngine;

public class GameModeStartGame : MonoBehaviour {

	GameObject loadingObj;
	AsyncOperation async;
	bool isLoading = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(isLoading){
			if(async.progress < 0.9f){
				loadingObj.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = Mathf.RoundToInt(async.progress * 100).ToString();
			}else{
				loadingObj.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "100";
				async.allowSceneActivation = true;
				isLoading = false;
			}
		}
	}
	public void OnClick(){
		loadingObj = Instantiate(Resources.Load("Loading/LoadingUIRoot")) as GameObject;
		async = Application.LoadLevelAsync ("GameIn");
		async.allowSceneActivation = false;
		isLoading = true;
	}
}
