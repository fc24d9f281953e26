/*
 * Spawns the new-player guide overlay at set moments, keyed off the saved "Guide" stage in
 * PlayerPrefs. Each entry point clones the cached prefab under the scene object named "Container"
 * and passes its NewPlayerGuideManager the name of a JSON step file. The main-screen guide runs
 * only at stage 0. The nitro, drift and acceleration-board guides run only at stage 1, each at
 * most once per app run through its own static flag, and they pause the current road until the
 * manager turns it back on after the last step.
 */
using UnityEngine;

public class NewPlayerGuideFunc : MonoBehaviour {
    /// <summary>
    /// Shared with NewPlayerGuideManager: cleared here when the stage is not 0, set when an in-race
    /// guide starts, and cleared again by the manager once its steps run out.
    /// </summary>
    public static bool isNewPlayerGuide = true;//正在进行新手引导，所以为真
    protected static bool isFirstEatNItro = true;
    protected static bool isFirstDriftNitro = true;
    protected static bool isFirstAccBord = true;
    private static GameObject newGuideObjPrefab;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Loads the prefab on the first call and reuses the cached reference afterwards; if the load
    /// returns null, the next call tries again.
    /// </summary>
    private static GameObject getNewGuideObjePrefab()
    {
        if (newGuideObjPrefab == null)
        {
            newGuideObjPrefab = Resources.Load("NewPlayerGuidePrefab/NewPlayerGuide") as GameObject;
        }
        return newGuideObjPrefab;
    }

    /// <summary>
    /// 第一次主界面导航
    /// </summary>
    public static void FirstMainScreenGuide()
    {
        // The default of 0 means a player with no saved key sees the main-screen guide; any other
        // stored value only marks the guide as not running.
        if (PlayerPrefs.GetInt("Guide", 0) == 0)
        {
            GameObject guideObj = GameObject.Instantiate(getNewGuideObjePrefab()) as GameObject;
            // Needs an active scene object named "Container"; GameObject.Find returns null
            // otherwise and reading its transform throws.
            guideObj.transform.parent = GameObject.Find("Container").transform;
            // Scale and position are reset after reparenting so the overlay sits at the
            // container's origin at unit scale, whatever transform the prefab was saved with.
            guideObj.transform.localScale = Vector3.one;
            guideObj.transform.localPosition = Vector3.zero;
            guideObj.GetComponent<NewPlayerGuideManager>().SetGuideJson("map1_1");
        }
        else
        {
            isNewPlayerGuide = false;
        }
    }

    /// <summary>
    /// 吃惊重时引导
    /// </summary>
    public static void FirstEatNitroGuide()
    {
        if (PlayerPrefs.GetInt("Guide", 0)==1 && isFirstEatNItro)
        {
            GameObject guideObj = GameObject.Instantiate(getNewGuideObjePrefab()) as GameObject;
            guideObj.transform.parent = GameObject.Find("Container").transform;
            guideObj.transform.localScale = Vector3.one;
            guideObj.transform.localPosition = Vector3.zero;
            guideObj.GetComponent<NewPlayerGuideManager>().SetGuideJson("Guide_FirstNitro");
            // Cleared so that a later nitro pickup in the same run skips this guide, even though
            // the saved stage is still 1.
            isFirstEatNItro = false;
            isNewPlayerGuide = true;

            if (RoadInfo.g_currentRoad != null)
            {
                // The road stays off while the guide is shown; NewPlayerGuideManager turns it back
                // on when its steps end.
                RoadInfo.g_currentRoad.RoadSetEnable(false);
            }
        }
    }

    /// <summary>
    /// 第一次漂移依然不引导式吃氮气的引导
    /// </summary>
    public static void FirstDriftNitroGuide()
    {
        if (PlayerPrefs.GetInt("Guide", 0) == 1 && isFirstDriftNitro)
        {
            GameObject guideObj = GameObject.Instantiate(getNewGuideObjePrefab()) as GameObject;
            guideObj.transform.parent = GameObject.Find("Container").transform;
            guideObj.transform.localScale = Vector3.one;
            guideObj.transform.localPosition = Vector3.zero;
            guideObj.GetComponent<NewPlayerGuideManager>().SetGuideJson("Guide_FirstDrift");
            isFirstDriftNitro = false;
            isNewPlayerGuide = true;

            if (RoadInfo.g_currentRoad != null)
            {
                RoadInfo.g_currentRoad.RoadSetEnable(false);
            }
        }
    }

    /// <summary>
    /// 第一次加速公告的收拾有
    /// </summary>
    public static void FirstAccBordGuide()
    {
        if (PlayerPrefs.GetInt("Guide", 0) == 1 && isFirstAccBord)
        {
            GameObject guideObj = GameObject.Instantiate(getNewGuideObjePrefab()) as GameObject;
            guideObj.transform.parent = GameObject.Find("Container").transform;
            guideObj.transform.localScale = Vector3.one;
            guideObj.transform.localPosition = Vector3.zero;
            guideObj.GetComponent<NewPlayerGuideManager>().SetGuideJson("Guide_FirstAccBord");
            // Moving the stage to 2 stops all three in-race guides on later launches, because each
            // one checks for stage 1; the static once-per-run flags reset when the app restarts.
            PlayerPrefs.SetInt("Guide", 2);
            isFirstAccBord = false;
            isNewPlayerGuide = true;
            if (RoadInfo.g_currentRoad != null)
            {
                RoadInfo.g_currentRoad.RoadSetEnable(false);
            }
        }
    }
}
