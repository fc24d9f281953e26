using UnityEngine;

public class GeneralNotice : MonoBehaviour
{
	public UILabel noticeLabel;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	/// <summary>
	/// When isCoinOrDaimon is true, an insufficient-balance analytics event is logged before the
	/// text is shown.
	/// </summary>
	public void SetNoticeMessage(string noticeStr,bool isCoinOrDaimon)
	{
		if(isCoinOrDaimon)
		{
			// uFlag: 玩家余额不足的次数
			ToolsUtil.userEvent("10", "token_unenough_count", "CoinOrDiamon", "0");
		}
		noticeLabel.text = noticeStr;
	}

	public void OnClickEnsureButton()
	{
		Destroy(gameObject);
	}
}
