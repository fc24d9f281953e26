/*
 * Shows one chapter-level where a part can be earned. On click, it opens a popup for that level if
 * it is unlocked, or a localized lock notice if not. SetGetWay must run before OnClick, since the
 * unlock state is filled there.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainScreenPartGetWay : MonoBehaviour {
    public UILabel modeLabel;
    public UILabel getWayLabel;
    private GameObject obj;
    private int listOrder;
    private PartData partData;
    private int order;
    private int[] state;
    private List<LevelData> careerModeDataList = new List<LevelData>();
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetGetWay(PartData _partData , int _order)
    {
        partData = _partData;
        order = _order;
        modeLabel.text = "职业生涯";
        getWayLabel.text = partData.partGetChapterLevels[order][0] + "-" + partData.partGetChapterLevels[order][1]; 
        // Flattens chapter and level into a zero-based index with six levels per chapter, so
        // chapter 2, level 3 gives 6 + 2 = 8.
        listOrder = (partData.partGetChapterLevels[order][0] - 1) * 6 + (partData.partGetChapterLevels[order][1] - 1);
        state = LevelDataHelper.isUnlockedLevelChapter(partData.partGetChapterLevels[order][0], partData.partGetChapterLevels[order][1]);
    }
    public void OnClick()
    {
        // Only the first entry of the unlock state is checked.
        if(state[0] != 0)
        {
            obj = Instantiate(Resources.Load("GeneralObj/GeneralButton") as GameObject) as GameObject;
            obj.transform.parent = GameObject.Find("UI Root").transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<GeneralManager>().SetMaterialData(partData, partData.partGetChapterLevels[order][0], partData.partGetChapterLevels[order][1]);
        }
        else
        {
            GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("LEVELLOCK" , Language.chinese) , false);
        }
    }
}
