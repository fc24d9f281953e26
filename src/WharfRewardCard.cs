/*
 * Detail panel for one container. SetContainerOrder shows the price token and both prices. When
 * the container index differs from the last call, it clears the reward strip and builds a reward
 * id array with ToolsUtil.getArrayByPow from the container's id and pow lists. It then adds one
 * WharfRewardSlot per id and shows the first id as the featured reward. FixedUpdate runs a
 * free-pull countdown from ToolsUtil.beginLoadingTime and the container's free time. It sets
 * isFree and the timer label, and WharfManager checks isFree before charging for a single pull.
 */
using UnityEngine;

public class WharfRewardCard : MonoBehaviour {

	public UIGrid wharfGrid;

	private GameObject rewardCardobj;
	private GameObject rewardCardobjClon;
	public  UILabel nameLabel;
	public  UISprite bgSprite;
	public  UISprite partOrComponentSprite;
	public UISprite signBgSprite;
	public UISprite signSprite;

	private ComponentData componentData;

	private ContainerData containerData;

	private PartData partData;

	public UISprite[] tokenSprite;
	public UILabel[] priceLabel;

	public UILabel timeLabel;

	private System.TimeSpan passTime;

	/// <summary>
	/// Recomputed every FixedUpdate. WharfManager clears it after a free pull, but the next
	/// FixedUpdate sets it again from the timer.
	/// </summary>
	public bool isFree;
	private float minute;
	private float second;


	void Start () {
		
	}
	/// <summary>
	/// A value of -1 means no container has been shown yet, so the first call always builds the
	/// strip.
	/// </summary>
	private int order = -1;
	public void SetContainerOrder( ContainerData _containerData,int _order){
		containerData = _containerData;
		// Any token other than 100003 gets the diamond icon.
		if (containerData.containerPriceToken == 100003) {
			tokenSprite [0].spriteName = "car_xuanche_jinbi";
			tokenSprite [1].spriteName = "car_xuanche_jinbi";
		} else {
			tokenSprite [0].spriteName = "car_xuanche_zuanshi";
			tokenSprite [1].spriteName = "car_xuanche_zuanshi";
		}
		priceLabel [0].text = containerData.containerPrice.ToString ();
		priceLabel [1].text = containerData.containerMorePrice.ToString ();
		// Reopening the same container keeps the existing strip and featured reward; only the
		// prices are refreshed.
		if (order != _order) {

			order = _order;
			if(wharfGrid.transform.childCount != 0){
				// Destroy takes effect at the end of the frame, so childCount stays the same
				// during this loop and every old child is reached.
				for (int i=0; i<wharfGrid.transform.childCount; i++) {
					Destroy (wharfGrid.transform.GetChild(i).gameObject);
				}
			}

			rewardCardobj = Resources.Load ("Wharf/WharfRewardSlot") as GameObject;
			int[] jiangLi = ToolsUtil.getArrayByPow<int> (containerData.containerIds, containerData.containerPows, 8, containerData.containerRewardTotalNum);

			for (int i=0; i<jiangLi.Length; i++) {
				rewardCardobjClon =(GameObject)Instantiate (rewardCardobj);
				rewardCardobjClon.transform.parent = wharfGrid.transform;
				rewardCardobjClon.name = rewardCardobj.name + i;
				rewardCardobjClon.transform.localPosition = Vector3.zero;
				rewardCardobjClon.transform.localScale = Vector3.one;

				// Each slot gets its id, its index and the strip length, which the slot uses to
				// wrap its scroll position.
				rewardCardobjClon.GetComponent<WharfRewardSlot> ().OnSetContainData (jiangLi [i], i, jiangLi.Length);

				wharfGrid.enabled = true;
				// The parent UIPanel is switched off and on after each added slot, which makes it
				// rebuild with the new child.
				wharfGrid.transform.parent.GetComponent<UIPanel> ().enabled = false;
				wharfGrid.transform.parent.GetComponent<UIPanel> ().enabled = true;

			}

			// Only jiangLi[0] is featured, and this index throws if the array is empty.
			if (jiangLi [0] >200100 && jiangLi [0] <201605) {
				partOrComponentSprite.gameObject.SetActive (true);
				componentData = ComponentData.getBaseComponentDataById (jiangLi [0]);
				nameLabel.text = componentData.componentName;
				signSprite.spriteName = "car_jiaoyidating_tubiao0";
				switch ((int)componentData.starLevel) {
				case 1:
					bgSprite.color = new Color (255, 255, 255, 255) / 255;
					signBgSprite.color  = new Color(255,255,255,255)/255;
					break;
				case 2:
					bgSprite.color = new Color (173, 255, 80, 255) / 255;
					signBgSprite.color  = new Color(173,255,80,255)/255;
					break;
				case 3:
					bgSprite.color = new Color (80, 197, 255, 255) / 255;
					signBgSprite.color  = new Color(80,197,255,255)/255;
					break;
				case 4:
					bgSprite.color = new Color (223, 80, 255, 255) / 255;
					signBgSprite.color  = new Color(223,80,255,255)/255;
					break;
				case 5:
					bgSprite.color = new Color (255, 174, 31, 255) / 255;
					signBgSprite.color  = new Color(255,174,31,255)/255;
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


			} else if (jiangLi [0] >300100 && jiangLi [0]<302106) {
				partOrComponentSprite.gameObject.SetActive (true);
				partData = PartData.getBasePartDataById (jiangLi [0]);
				nameLabel.text = partData.partName;
				signSprite.spriteName = "car_jiaoyidating_tubiao0";

				switch (partData.partStarLevel) {
				case 1:
					bgSprite.color = new Color (255, 255, 255, 255) / 255;
					signBgSprite.color  = new Color(255,255,255,255)/255;
					break;
				case 2:
					bgSprite.color = new Color (173, 255, 80, 255) / 255;
					signBgSprite.color  = new Color(173,255,80,255)/255;
					break;
				case 3:
					bgSprite.color = new Color (80, 197, 255, 255) / 255;
					signBgSprite.color  = new Color(80,197,255,255)/255;
					break;
				case 4:
					bgSprite.color = new Color (223, 80, 255, 255) / 255;
					signBgSprite.color  = new Color(223,80,255,255)/255;
					break;
				case 5:
					bgSprite.color = new Color (255, 174, 31, 255) / 255;
					signBgSprite.color  = new Color(255,174,31,255)/255;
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
					partOrComponentSprite.spriteName = "car_gaizhuang1_tushi4";
					break;
				case 5:
					partOrComponentSprite.spriteName = "car_gaizhuang1_tushi3";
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

	}


	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate(){
		// beginLoadingTime is a static on ToolsUtil that WharfManager resets after a free pull.
		passTime = System.DateTime.Now - ToolsUtil.beginLoadingTime;

		// Takes only the seconds part of the elapsed time off the free time before splitting it,
		// then subtracts the whole elapsed minutes from the minute part. For an integer free time
		// of 600 with 2 min 10 s elapsed, minute = 590/60 - 2 = 7 and second = 590 % 60 = 50,
		// which is 470 s left.
		minute = (containerData.containerFreeTime - passTime.Seconds) / 60 - (int)passTime.TotalMinutes;
		second = (containerData.containerFreeTime - passTime.Seconds) % 60;
		// Compares whole elapsed seconds with the free time. At or past it, the pull is free and
		// the label shows the free-purchase text.
		if ((int)passTime.TotalMinutes * 60 + passTime.Seconds >= containerData.containerFreeTime) {
			isFree = true;
			timeLabel.text = "免费购买";
		} else {
			isFree = false;
			timeLabel.text = minute.ToString () + "分" + second.ToString () + "秒";

		}
	}





}
