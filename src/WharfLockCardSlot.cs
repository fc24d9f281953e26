/*
 * A single card in the opened-container reward view. Given one reward id, it shows that reward's
 * name, star colour and icon. Ids from 200101 to 201604 are read as ComponentData and ids from
 * 300101 to 302105 as PartData. The first click flips the card, grants one of that reward and adds
 * one to WharfLockCard's shared flip count. When the count reaches the total, that panel's button
 * is shown. A white overlay appears half a second after the flip, and TurnLockCard hides it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WharfLockCardSlot : MonoBehaviour {

	private int order;
	private int totalNum;

	public UILabel nameLabel;
	public UILabel rewardNumLabel;
	public UISprite bgSprite;
	public GameObject turnCardObj;
	public UISprite whiteSprite;
	public UISprite bgStarSprite;

	public UISprite partOrComponentSprite;
	public UISprite signSprite;

	private int containerID;


	private ComponentData componentData;

	private PartData partData;


	/// <summary>
	/// True while the card can still be flipped. It is set by OnSetContainData and cleared by the
	/// first OnClick, so later clicks grant nothing.
	/// </summary>
	private bool isTurned;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// This must run before OnClick, which uses the data loaded here and totalNum. An id outside
	/// both ranges changes only the "x1" label.
	/// </summary>
	public void OnSetContainData(int _containerID,int _order,int _totalNum){
		isTurned = true;
		containerID = _containerID;
		order = _order;
		totalNum = _totalNum;
		rewardNumLabel.text = "x1";
		// The bounds are exclusive, so 200100 and 201605 themselves match neither range.
		if (containerID>200100 && containerID<201605) {
			signSprite.spriteName = "car_jiaoyidating_tubiao3";
			partOrComponentSprite.gameObject.SetActive(true);
			componentData = ComponentData.getBaseComponentDataById(containerID);
			nameLabel.text = componentData.componentName;

			switch ((int)componentData.starLevel) {
			case 1:
				// Channels are written as 0–255 and divided by 255 to get Unity's 0–1 range. A
				// star level outside 1–5 keeps the current colour.
				bgStarSprite.color  = new Color(255,255,255,255)/255;
				break;
			case 2:
				bgStarSprite.color  = new Color(173,255,80,255)/255;
				break;
			case 3:
				bgStarSprite.color  = new Color(80,197,255,255)/255;
				break;
			case 4:
				bgStarSprite.color  = new Color(223,80,255,255)/255;
				break;
			case 5:
				bgStarSprite.color  = new Color(255,174,31,255)/255;
				break;
			default:
				break;
			}

			switch (componentData.componentType) {
			case 0:
				partOrComponentSprite.spriteName = "car_gaizhuang_yinqing";
				break;
			case 1:
				partOrComponentSprite.spriteName = "car_gaizhuang_biansu";
				break;
			case 2:
				partOrComponentSprite.spriteName = "car_gaizhuang_luntai";
				break;
			case 3:
				partOrComponentSprite.spriteName = "car_gaizhuang_danqi";
				break;
			default:
				break;
			}
          

		}else if(containerID>300100 && containerID<302106){
			signSprite.spriteName = "car_jiaoyidating_tubiao0";
			partOrComponentSprite.gameObject.SetActive(true);
			partData = PartData.getBasePartDataById(containerID);
			nameLabel.text = partData.partName;
			switch (partData.partStarLevel) {
			case 1:
				bgStarSprite.color  = new Color(255,255,255,255)/255;
				break;
			case 2:
				bgStarSprite.color  = new Color(173,255,80,255)/255;
				break;
			case 3:
				bgStarSprite.color  = new Color(80,197,255,255)/255;
				break;
			case 4:
				bgStarSprite.color  = new Color(223,80,255,255)/255;
				break;
			case 5:
				bgStarSprite.color  = new Color(255,174,31,255)/255;
				break;
			default:
				break;
			}
			switch (partData.partType) {
			case 1:
				partOrComponentSprite.spriteName = "car_gaizhuang_lingjian_tanhuang";
				break;
			case 2:
				partOrComponentSprite.spriteName = "car_gaizhuang_lingjian_chilun";
				break;
			case 3:
				partOrComponentSprite.spriteName = "car_gaizhuang_lingjian_xinpian";
				break;
			case 4:
				partOrComponentSprite.spriteName = "car_gaizhuang1_tuzhi1";
				break;
			case 5:
				partOrComponentSprite.spriteName = "car_gaizhuang1_tuzhi2";
				break;
			case 6:
				partOrComponentSprite.spriteName = "car_gaizhuang_mokuai_yingqing";
				break;
			case 7:
				partOrComponentSprite.spriteName = "car_gaizhuang_mokuai_chuandong";
				break;
			case 8:
				partOrComponentSprite.spriteName = "car_gaizhuang_mokuai_luntai";
				break;
			case 9:
				partOrComponentSprite.spriteName = "car_gaizhuang_mokuai_qiping";
				break;
			default:
				break;
			}
		}
	}


	public void OnClick(){
		ToolsUtil.debugLog("onclick trun");
		if (isTurned) {
			isTurned = false;
            bgSprite.GetComponent<TweenScale>().PlayForward();

			// Grants exactly one of the reward, using the same id ranges as OnSetContainData.
			if (containerID>200100 && containerID<201605) {
				ComponentData.addComponentMessage(componentData,1,true);
			}else if(containerID>300100 && containerID<302106){
				PartData.addPartDataMessage(partData,1,true);
			}

			// turnCardNum is one counter on the WharfLockCard instance, so the button appears only
			// once the totalNum-th card has been flipped.
			WharfLockCard.instance.turnCardNum++;
			if (WharfLockCard.instance.turnCardNum >= totalNum) {
				WharfLockCard.instance.buttonObj.SetActive(true);
			}
			// The coroutine is started by name on this component, and the overlay shows after 0.5
			// s of scaled game time.
			StartCoroutine("TurnWhiteSprite");
		}
	}

	IEnumerator TurnWhiteSprite(){
		yield return new WaitForSeconds (0.5f);
		whiteSprite.gameObject.SetActive(true);
	}

	/// <summary>
	/// Resets the card's look by showing the turn-card object and hiding the white overlay.
	/// </summary>
	public void  TurnLockCard(){
		turnCardObj.SetActive(true);
		whiteSprite.gameObject.SetActive(false);
	}

}
