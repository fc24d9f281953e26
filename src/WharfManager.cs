/*
 * Runs the container shop through four panels: a container list, a detail panel for the chosen
 * container, a box-opening panel and a reward-card panel. Start caches the container table and
 * fills the one-pull and ten-pull price labels by index. Choosing a container stores its index in
 * order and its data in containData, then hands both to the detail panel's WharfRewardCard. A one
 * or ten pull checks the balance for that container's price token, logs an event, deducts the
 * price and moves to the opening panel with openBoxNum set. OpenContainer then waits one second
 * and passes containData and openBoxNum to WharfLockCard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WharfManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so it is null until this component's Start has run.
	/// </summary>
	public static WharfManager instance;
	public GameObject wharfFirstObj;
	public GameObject wharfSecondObj;
	public GameObject wharfThirdObj;
	public GameObject wharfFourthObj;
	public GameObject rightButtonObj;
	public UILabel[] buyOneContainerPriceLabel;
	public UILabel[] buyTenContainerPriceLabel;
	public UISprite[] tokenSprite;

	public SpriteRenderer boxSprite;
	public UITexture texture;

	/// <summary>
	/// Holds the container table in table order. The three OnClick...Container handlers use indices
	/// 0, 1 and 2, so it needs at least three entries.
	/// </summary>
	private List<ContainerData> containerDataList = new List<ContainerData>();

	private ContainerData containData = new ContainerData();
	private int openBoxNum;

	private int order;
	void Start () {
		instance = this;
		containerDataList = ContainerData.getAllContainerDataList();

		// The label arrays are indexed in step with this list and need at least as many entries as
		// there are containers. Tokens other than 100003 and 100002 leave their labels unset.
		for (int i=0; i<containerDataList.Count; i++) {
			switch (containerDataList[i].containerPriceToken) {
			case 100003:
				buyOneContainerPriceLabel[i].text = containerDataList[i].containerPrice.ToString();
				buyTenContainerPriceLabel[i].text = containerDataList[i].containerMorePrice.ToString();
				break;
			case 100002:
				buyOneContainerPriceLabel[i].text = containerDataList[i].containerPrice.ToString();
				buyTenContainerPriceLabel[i].text = containerDataList[i].containerMorePrice.ToString();
				break;
			default:
				break;
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Swaps from the list panel to the detail panel. It records in MainScreenTopButtonManager that
	/// panel 2 is current, with the list and detail panels in slots 1 and 2.
	/// </summary>
	public void FirstObj(){
        wharfFirstObj.SetActive(false);
		wharfSecondObj.SetActive(true);
        MainScreenTopButtonManager.instance.panelNum = 2;
        MainScreenTopButtonManager.instance.panelObj[1] = wharfFirstObj;
		MainScreenTopButtonManager.instance.panelObj[2] = wharfSecondObj;

        rightButtonObj.SetActive(false);
	}

	public void OnClickNormalContainer(){
		FirstObj ();
		order = 0;
		// The detail panel rebuilds its reward strip only when this index differs from the one it
		// was last given.
		wharfSecondObj.GetComponent<WharfRewardCard> ().SetContainerOrder (containerDataList[order],order);
		containData = containerDataList [0];
	}

	public void OnClickHighContainer(){
		FirstObj ();
		order = 1;
		wharfSecondObj.GetComponent<WharfRewardCard> ().SetContainerOrder (containerDataList[order],order);
		containData = containerDataList [1];
	}

	public void OnClickTimeContainer(){
		FirstObj ();
		order = 2;
		wharfSecondObj.GetComponent<WharfRewardCard> ().SetContainerOrder (containerDataList[order],order);
		containData = containerDataList [2];
	}

	public void OnClickBuyOneContainer(){
		// A free pull skips the price check and deduction. It clears isFree and resets
		// ToolsUtil.beginLoadingTime, which WharfRewardCard's countdown measures from.
		if (wharfSecondObj.GetComponent<WharfRewardCard> ().isFree) {
			wharfSecondObj.SetActive (false);
			wharfThirdObj.SetActive (true);
			boxSprite.transform.parent.GetComponent<UITexture> ().mainTexture = texture.mainTexture;
			openBoxNum = 1;
			wharfSecondObj.GetComponent<WharfRewardCard> ().isFree = false;
			ToolsUtil.beginLoadingTime = System.DateTime.Now;
		} else {
			// Token 100003 is paid from goldNumber and 100002 from diamondsNumber. Any other token
			// does nothing.
			switch (containerDataList [order].containerPriceToken) {
			case 100003:
				if (MainScreenTopDataManager.instance.userHelper.goldNumber >= containerDataList [order].containerPrice) {
					switch (order) {
					case 0:
						ToolsUtil.userEvent("7","normal_case_count","1","0");
						break;
					case 1:
						ToolsUtil.userEvent("7","best_case_count","1","0");
						break;
					case 2:
						ToolsUtil.userEvent("7","time_case_count","1","0");
						break;
					
					}
					wharfSecondObj.SetActive (false);
					wharfThirdObj.SetActive (true);
					boxSprite.transform.parent.GetComponent<UITexture> ().mainTexture = texture.mainTexture;
					openBoxNum=1;
					// The cost is passed as a negative amount.
					MainScreenTopDataManager.instance.UpDateCoinLabel(-containerDataList [order].containerPrice);
				} else {
					// When there is not enough coin, a notice frame is built from a resource and
					// shown with a localized message.
					GameObject card =  (GameObject)Instantiate(Resources.Load("GeneralObj/GeneralNoticeFrame") as GameObject);
					card.transform.localScale = Vector3.one;
					card.transform.localPosition = Vector3.zero;
					card.GetComponent<GeneralNotice>().SetNoticeMessage(MyLocalization.getMessageByKey ("NOENOUGHCOIN",Language.chinese),true);

				}
				break;
			case 100002:
				if (MainScreenTopDataManager.instance.userHelper.diamondsNumber >= containerDataList [order].containerPrice) {
					switch (order) {
					case 0:
						ToolsUtil.userEvent("7","normal_case_count","1","0");
						break;
					case 1:
						ToolsUtil.userEvent("7","best_case_count","1","0");
						break;
					case 2:
						ToolsUtil.userEvent("7","time_case_count","1","0");
						break;
					}
					wharfSecondObj.SetActive (false);
					wharfThirdObj.SetActive (true);
					boxSprite.transform.parent.GetComponent<UITexture> ().mainTexture = texture.mainTexture;
					openBoxNum=1;
					MainScreenTopDataManager.instance.UpDateDiamonLabel(-containerDataList [order].containerPrice);
				} else {
					GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey ("NOENOUGHDIAMON",Language.chinese),true);

				}
				break;
			default:
				break;
			}

		}
			
	}

	/// <summary>
	/// Follows the same flow as a paid single pull, but uses containerMorePrice and sets openBoxNum
	/// to 10. There is no free path here.
	/// </summary>
	public void OnClickBuyTenContainer(){

		switch (containerDataList [order].containerPriceToken) {
		case 100003:
			if (MainScreenTopDataManager.instance.userHelper.goldNumber >= containerDataList [order].containerMorePrice) {
				switch (order) {
				case 0:
					ToolsUtil.userEvent("7","normal_case_count","1","0");
					break;
				case 1:
					ToolsUtil.userEvent("7","best_case_count","1","0");
					break;
				case 2:
					ToolsUtil.userEvent("7","time_case_count","1","0");
					break;
				}
				wharfSecondObj.SetActive (false);
				wharfThirdObj.SetActive (true);
				boxSprite.transform.parent.GetComponent<UITexture> ().mainTexture = texture.mainTexture;
				openBoxNum=10;
				MainScreenTopDataManager.instance.UpDateCoinLabel(-containerDataList [order].containerMorePrice);
			} else {
				GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey ("NOENOUGHCOIN",Language.chinese),true);

			}
			break;
		case 100002:
			if (MainScreenTopDataManager.instance.userHelper.diamondsNumber >= containerDataList [order].containerMorePrice) {
				switch (order) {
				case 0:
					ToolsUtil.userEvent("7","normal_case_count","1","0");
					break;
				case 1:
					ToolsUtil.userEvent("7","best_case_count","1","0");
					break;
				case 2:
					ToolsUtil.userEvent("7","time_case_count","1","0");
					break;
				
				}
				wharfSecondObj.SetActive (false);
				wharfThirdObj.SetActive (true);
				boxSprite.transform.parent.GetComponent<UITexture> ().mainTexture = texture.mainTexture;
				openBoxNum=10;
				MainScreenTopDataManager.instance.UpDateDiamonLabel(-containerDataList [order].containerMorePrice);
			} else {
				GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey ("NOENOUGHDIAMON",Language.chinese),true);

			}
			break;
		default:
			break;
		}

	}

	/// <summary>
	/// Shows the box at once and swaps panels after one second. The coroutine passes whatever
	/// containData and openBoxNum hold at that moment.
	/// </summary>
	public void OpenContainer(){
		StartCoroutine ("WaitOpenContain");
		boxSprite.gameObject.SetActive(true);
	}

	IEnumerator WaitOpenContain(){
		yield return new  WaitForSeconds(1);
		boxSprite.gameObject.SetActive (false);
		wharfThirdObj.SetActive(false);
		wharfFourthObj.SetActive (true);
		wharfFourthObj.GetComponent<WharfLockCard> ().SetLockCardContainerData (containData,openBoxNum);
	}

	/// <summary>
	/// Returns to the list panel and sets the panel number back to 1.
	/// </summary>
	public void OnClickContinue(){
		wharfFourthObj.SetActive (false);
		wharfFirstObj.SetActive (true);
		MainScreenTopButtonManager.instance.panelNum = 1;
	}

	/// <summary>
	/// Reopens the detail panel with the same bookkeeping as FirstObj. order and containData are
	/// kept, so the next purchase uses the last chosen container.
	/// </summary>
	public void OnClickBuyAgain(){
		wharfFourthObj.SetActive (false);
		wharfSecondObj.SetActive(true);
		MainScreenTopButtonManager.instance.panelNum = 2;
		MainScreenTopButtonManager.instance.panelObj[1] = wharfFirstObj;
		MainScreenTopButtonManager.instance.panelObj[2] = wharfSecondObj;

	}

	/// <summary>
	/// Only swaps the panels. Unlike OnClickContinue, it does not change panelNum.
	/// </summary>
	public void OnClickCloseSecondButton(){
		wharfSecondObj.SetActive (false);
		wharfFirstObj.SetActive (true);
	}

	public void OnClickOpenBox(){
	
	}



}
