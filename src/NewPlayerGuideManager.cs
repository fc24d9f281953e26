/*
 * Plays a list of guide steps read from a JSON resource, one step for each call to
 * OnClickNextGuide. SetGuideJson parses the list and shows the first step. Each later call first
 * replays the click action of the step being left, if that step asks for it. It then either tears
 * the overlay down when the steps run out, or lays out the next step's text box, highlighted
 * button copy, pointer finger and click area. The order field is the shared cursor into the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class NewPlayerGuideManager : MonoBehaviour {
    public UILabel guideLabel;
    public UISprite guideFrameSprite;
    public UISprite continueSprite;
    private string[] guideWords;
    public UIButton guideButton;
    public UISprite[] newGuideBlackSprites;
    public UISprite peopleIcon;
    public GameObject finger;
    public GameObject gameObj;
    private GameObject obj;
    private GameObject buttonObj;

    private GuideData guideData = new GuideData();
    private int id;
    private string description;
    private float descriptionPosition_X;
    private float descriptionPosition_Y;
    private bool isShowDescription;
    private float description_Width;
    private float description_Height;
    private float button_PosX;
    private float button_PosY;
    private float timeScale;
    private bool isCanSkipOnClickScreen;
    private string hightLightComponentPath;
    private bool isClickComponentFun;
    private List<GuideData> newPlayerGuideDataList;
    private string[] dialouge;
    private int stringguideNum;
    
    /// <summary>
    /// Starts at -1 so that the first OnClickNextGuide raises it to 0 and shows step 0; each call
    /// moves exactly one step.
    /// </summary>
    private int order = -1;

    /// <summary>
    /// 根据json文件名，设置新手引导信息
    /// </summary>
    /// <param name="_guideJson"></param>
    public void SetGuideJson(string _guideJson)
    {
        // The file name is appended to a Resources path, so "map1_1" loads
        // JsonFile/guideJson/map1_1; if the asset is missing the cast gives null and reading .text
        // throws.
        TextAsset guideJson = Resources.Load("JsonFile/guideJson/" + _guideJson) as TextAsset;
        string gudieJson1 = guideJson.text;
        // The guideData instance serves only as the parser that turns the JSON text into the step
        // list.
        newPlayerGuideDataList = guideData.getGuideDataList(gudieJson1);
        OnClickNextGuide();
    }

    private void SetGuideMessage(List<GuideData> _newPlayerGuideData)
    {
        
    }

    public void OnClickNextGuide()
    {
        order++;
        //创建buttonobj，代表buttonMessage中的gameobj,btn直接调用代码中显示的事件，代替执行buttonMessage的event事件
        if (order != 0 && newPlayerGuideDataList[order - 1].isClickComponentFun)
        {
            // The order != 0 check keeps index order - 1 valid on the first call. The on-screen
            // copy of the button has its collider disabled, so the real button at the stored path
            // is found and its UIButtonMessage target is sent the function it would get from a
            // real click.
            GameObject btnTemp1 = GameObject.Find(newPlayerGuideDataList[order - 1].hightLightComponentPath);
            btnTemp1.GetComponent<UIButtonMessage>().target.SendMessage(
                btnTemp1.GetComponent<UIButtonMessage>().functionName, 
                btnTemp1.GetComponent<UIButtonMessage>().target, 
                SendMessageOptions.DontRequireReceiver);
            // If the real button also has a tween, the tween plays forward and gameObj is hidden;
            // GameObjActive shows it again 0.5 seconds later.
            if (btnTemp1.GetComponent<UIPlayTween>() != null)
            {
                btnTemp1.GetComponent<UIPlayTween>().Play(true);
                gameObj.SetActive(false);
                
                StartCoroutine(GameObjActive());
            }
        }
        // With three steps, calls one to three show steps 0 to 2, and the fourth call (order 3)
        // ends the guide, after firing step 2's click action if it has one.
        if (order >= newPlayerGuideDataList.Count)
        {
            // Restores normal time speed, clears the shared guide flag and turns the paused road
            // back on before the overlay destroys itself.
            Time.timeScale = 1;
            NewPlayerGuideFunc.isNewPlayerGuide = false;
            if (RoadInfo.g_currentRoad != null)
            {
                RoadInfo.g_currentRoad.RoadSetEnable(true);
            }
            Destroy(gameObject);
            return;
        }
        else
        {
            // The text box position and size come from the step; the size values are cast to int,
            // so a width of 300.7 becomes 300.
            if (newPlayerGuideDataList[order].isShowDescription)
            {
                guideFrameSprite.gameObject.SetActive(true);
                float x = newPlayerGuideDataList[order].descriptionPosition_X;
                float y = newPlayerGuideDataList[order].descriptionPosition_Y;
                int w = (int)newPlayerGuideDataList[order].description_Width;
                int h = (int)newPlayerGuideDataList[order].description_Height;
                guideLabel.text = newPlayerGuideDataList[order].description;
                guideFrameSprite.transform.localPosition = new Vector3(x, y, 0);
                guideFrameSprite.SetDimensions(w, h);
            }
            else
            {
                guideLabel.text = string.Empty;
                guideFrameSprite.gameObject.SetActive(false);
            }

            // The previous step's button copy is removed first, so at most one copy exists at a
            // time.
            if (buttonObj != null)
            {
                Destroy(buttonObj);
            }
            // A step with no button to highlight stores the literal string "null" as its path.
            if (newPlayerGuideDataList[order].hightLightComponentPath != "null")
            {
                obj = GameObject.Find(newPlayerGuideDataList[order].hightLightComponentPath);
                float x = newPlayerGuideDataList[order].button_PosX;
                float y = newPlayerGuideDataList[order].button_PosY;
                int w = newPlayerGuideDataList[order].button_Width;
                int h = newPlayerGuideDataList[order].button_Height;
                // Indexing element 4 requires at least five entries in newGuideBlackSprites.
                newGuideBlackSprites[4].gameObject.SetActive(true);
                // A clone of the live button is placed under guideButton so it shows above the
                // overlay. Its collider is turned off so that taps go to guideButton and call
                // OnClickNextGuide.
                buttonObj = GameObject.Instantiate(obj) as GameObject;
                buttonObj.transform.parent = guideButton.transform;
                buttonObj.transform.localScale = Vector3.one;
                buttonObj.transform.localPosition = new Vector3(x, y, 0);
                buttonObj.GetComponent<BoxCollider>().enabled = false;
                finger.SetActive(true);
                // The finger sits 100 units above the button copy; a button at (200, -50) gets the
                // finger at (200, 50).
                finger.transform.localPosition = new Vector3(x, (y + 100), 0);
            }
            else
            {
                finger.SetActive(false);
            }

            if (newPlayerGuideDataList[order].isCanSkipOnClickScreen)
            {
                // A skippable step widens the collider to 2700 by 1800 so a tap anywhere advances,
                // and it shows the continue hint.
                guideButton.GetComponent<BoxCollider>().size = new Vector3(2700, 1800, -2);
                continueSprite.gameObject.SetActive(true);
            }
            else
            {
                // Otherwise the collider takes the copy's size and is centred on its position, so
                // only a tap on the highlighted button advances. This branch reads buttonObj, so a
                // step that can't be skipped by tapping the screen is expected to name a
                // highlighted component.
                guideButton.GetComponent<BoxCollider>().size = buttonObj.GetComponent<BoxCollider>().size;
                guideButton.GetComponent<BoxCollider>().center = buttonObj.transform.localPosition;
                continueSprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs as a coroutine on this overlay, so it waits out the 0.5 seconds before showing gameObj
    /// again.
    /// </summary>
    IEnumerator GameObjActive()
    {
        yield return new WaitForSeconds(0.5f);
        gameObj.SetActive(true);
    }
}
