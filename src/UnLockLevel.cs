/*
 * Runs the diamond-paid unlock dialog for career levels. SetData looks up the level's entry and
 * decides whether the offer is a single level or a whole chapter, setting the price text and
 * isChapter. OnEnsureButton starts a purchase through ToolsUtil.Buy, naming this object and
 * PayResult. PayResult then writes the new unlock states and refreshes the level list. SetData
 * must run first, since the other two methods read mode, chapter, isChapter and careerData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UnLockLevel : MonoBehaviour {

	public UILabel descriptLabel;
	public UIGrid careerGrid;
	private LevelData careerData;
	private int chapter;
	private int mode;
	private bool isChapter;
	private GameObject obj;
	
	private List<LevelData> careerModeDataList = new List<LevelData>();//条件模式总集
	private List<LevelData> careerExpertDataList = new List<LevelData>();//专家模式总集

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// The entry is at (chapter-1)*6 + levelSmallNum - 1; for chapter 2, level 3 that is index 8.
	/// If its state is non-zero, one level is offered (normal 5, expert 2). If its state is 0, the
	/// chapter is offered (normal 25, expert 10). The expert branch reads ExpertLevelState from
	/// careerModeDataList. Modes other than 0 and 1 leave the label and isChapter unchanged.
	/// </summary>
	public void SetData(LevelData _careerData,int _levelType,int _mode){
		careerData = _careerData;
		chapter = careerData.LevelChapter;
		mode = _mode;
		careerModeDataList = CareerDataManager.careerModeDataList;
		careerExpertDataList = CareerDataManager.careerExpertDataList; 
		switch (mode) {
				case 0:
						if(careerModeDataList[(chapter-1)*6 + careerData.levelSmallNum-1].LevelState != 0){
							descriptLabel.text = (string.Format(MyLocalization.getMessageByKey("UNLOCKNOWLEVEL",Language.chinese),5,"钻石"));
							isChapter = false;
						}
						else{
							descriptLabel.text = (string.Format(MyLocalization.getMessageByKey("UNLOCKCHAPTERLEVEL",Language.chinese),25,"钻石"));
							isChapter = true;
						}
						break;
				case 1:
						if(careerModeDataList[(chapter-1)*6 + careerData.levelSmallNum-1].ExpertLevelState != 0){
						descriptLabel.text = (string.Format(MyLocalization.getMessageByKey("UNLOCKNOWLEVEL",Language.chinese),2,"钻石"));
						isChapter = false;
						}
						else{
						descriptLabel.text = (string.Format(MyLocalization.getMessageByKey("UNLOCKCHAPTERLEVEL",Language.chinese),10,"钻石"));
						isChapter = true;
						}
						break;
		}
	}

	/// <summary>
	/// The result string is split on '|'. Only a first field of "0" counts as success; any other
	/// code leaves all state and the dialog as they were.
	/// </summary>
	public void PayResult(string _code){
		string[] paystringarry = _code.Split('|');
		if(paystringarry[0].Equals("0")){//充值成功
			if(mode == 0)
			{
				if(isChapter)
				{
					if(chapter != 10){
						// The normal branch passes the entry at index chapter*6; for chapter 3
						// that is index 18, the first slot of chapter 4. Chapter 10 passes null
						// instead.
						LevelDataHelper.updateLevelChapterState(chapter,careerModeDataList[chapter*6],mode,1);
					}
					else{
						LevelDataHelper.updateLevelChapterState(chapter,null,mode,1);//解锁倒数第二章节
					}
				}
				else{
					// The single-level unlock sets this entry to 1 and the next one to 2. For
					// chapter 2, level 3, index 8 becomes 1 and index 9 becomes 2.
					careerModeDataList[(chapter-1)*6 + careerData.levelSmallNum-1].LevelState = 1;
					careerModeDataList[(chapter-1)*6 + careerData.levelSmallNum-1].updateDataMessage();//解锁章节关卡
					careerModeDataList[(chapter-1)*6 + careerData.levelSmallNum].LevelState = 2;
					careerModeDataList[(chapter-1)*6 + careerData.levelSmallNum].updateDataMessage();//最后解锁关卡后一个				
				}
			}
			else if(mode == 1)
			{
				if(isChapter)
				{
					if(chapter != 10)
					{
						// The expert branch passes index chapter*6-1; for chapter 3 that is 17,
						// the last slot of chapter 3.
						LevelDataHelper.updateLevelChapterState(chapter,careerExpertDataList[chapter*6-1],mode,1);//解锁章节关卡
					}
					else{
						LevelDataHelper.updateLevelChapterState(chapter,null,mode,1);//解锁章节关卡
					}
				}
				else{
					careerExpertDataList[(chapter-1)*6 + careerData.levelSmallNum-1].ExpertLevelState = 1;
					careerExpertDataList[(chapter-1)*6 + careerData.levelSmallNum-1].updateDataMessage();//解锁章节关卡
					careerExpertDataList[(chapter-1)*6 + careerData.levelSmallNum].ExpertLevelState = 2;
					careerExpertDataList[(chapter-1)*6 + careerData.levelSmallNum].updateDataMessage();//最后解锁关卡后一个				
				}
			}
			
			for(int i = 0 ; i < careerGrid.transform.childCount;i++){
				// Reactivates every level tile in the grid before the manager refreshes all level
				// messages.
				careerGrid.transform.GetChild(i).gameObject.SetActive(true);
			}
			
			CareerDataManager.instance.SetAllLevelMessage();
			this.gameObject.SetActive (false);
		}
	}
	
	public void OnEnsureButton(){
		if(mode == 0)
		{
			if(isChapter)
			{//解锁关卡章节
				// Normal mode checks the balance before buying and lowers the shown diamond count
				// right away, before PayResult reports the outcome.
				if(MainScreenTopDataManager.instance.userHelper.diamondsNumber >= 25)
				{
					ToolsUtil.Buy("UNLOCKCHAPTERLEVEL",25,this.gameObject.name,"PayResult");
					MainScreenTopDataManager.instance.UpDateDiamonLabel(-25);
				}
				else
				{
					if(ToolsUtil.isPopup){GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("NOENOUGHDIAMON",Language.chinese),false);}
				}
			}
			else
			{
				if(MainScreenTopDataManager.instance.userHelper.diamondsNumber >= 5)
				{
					ToolsUtil.Buy("UNLOCKNOWLEVEL",5,this.gameObject.name,"PayResult");
					MainScreenTopDataManager.instance.UpDateDiamonLabel(-5);
				}
				else
				{
					if(ToolsUtil.isPopup){GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("NOENOUGHDIAMON",Language.chinese),false);}
				}
			}
			
			return;
		}
		else if(mode == 1)
		{
			if(isChapter){//解锁关卡章节
				// Expert mode calls Buy without checking the balance or changing the diamond
				// label.
				ToolsUtil.Buy("UNLOCKCHAPTERLEVEL",10,this.gameObject.name,"PayResult");
			}
			else{
				ToolsUtil.Buy("UNLOCKNOWLEVEL",2,this.gameObject.name,"PayResult");
			}
			
			return;
		}
	}
	
	public void OnCloseButton(){
		this.gameObject.SetActive (false);
	}
}
