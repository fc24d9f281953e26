/*
 * One entry in the detail panel's scrolling reward strip. OnSetContainData styles it for a
 * component or part id, using the same id ranges, star colours and icons as the lock-card slot.
 * Update slides it left every frame and moves it to the far end once it passes x = -190, so the
 * strip loops.
 */
using UnityEngine;

public class WharfRewardSlot : MonoBehaviour {

	/// <summary>
	/// Number of slots in the strip, which sets where a wrapped slot lands.
	/// </summary>
	private int totalNum ;
	public UILabel nameLabel;
	public UISprite bgSprite;
	public UISprite partOrComponentSprite;
	public UISprite signBgSprite;
	public UISprite signSprite;

	private ComponentData componentData;

	private PartData partData;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// The step scales with Time.deltaTime, so the speed of 0.1 units per second does not
		// depend on the frame rate.
		float move = 0.1f * Time.deltaTime;
		transform.Translate (Vector3.left * move);
		// With totalNum 8, a wrapped slot jumps to x = (8 - 1) * 200 = 1400, which matches a
		// 200-unit step per slot. Its y and z are also reset to 0.
		if (transform.localPosition.x < -190) {
			transform.localPosition = new Vector3 ((totalNum - 1) * 200, 0, 0);
		}
	}

	/// <summary>
	/// An id outside both ranges leaves the slot's visuals unchanged.
	/// </summary>
	public void OnSetContainData(int _containerID,int _order,int _totalNum){
		totalNum = _totalNum;
		if (_containerID >200100 && _containerID < 201605) {
			partOrComponentSprite.gameObject.SetActive (true);
			componentData = ComponentData.getBaseComponentDataById (_containerID);
			// A star level outside 1–5 leaves both colours unchanged.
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
			nameLabel.text = componentData.componentName;
			signSprite.spriteName = "car_jiaoyidating_tubiao3";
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
		} else if (_containerID >300100 && _containerID<302106) {
			partOrComponentSprite.gameObject.SetActive (true);
			partData = PartData.getBasePartDataById (_containerID);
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
