/*
 * Fills the reward card grid after a win and handles the button that goes back to the main screen.
 * SetRewardData clears the grid and shows how many cards the player may turn. It then draws
 * cardTotalNum slots by weighted random over the level's card weights, capping each card type at
 * its maximum. OnClickEnsureButton opens the loading UI for MainScreen and stores SceneOrder 0.
 * The static instance is set in Start, so it is null before the first frame.
 */
using UnityEngine;

/// <summary>
/// 游戏胜利后，奖励卡牌选择脚本
/// </summary>
public class WinGameOverReward : MonoBehaviour {

    //奖励卡牌管理
    public static WinGameOverReward instance;
    //结算卡牌预制
    GameObject gameOverCardObj;
    //cardGrid
    public UIGrid cardGrid;
    //获取卡牌总数Label
    public UILabel turnCardNumLabel;
    //额外获取的卡牌数量
    int turnCardNum;
    public int currentTurnCardNum;
    //Loading
    GameObject loadingObj;
    //确认继续按钮
    public UIButton continueButton;

	void Start () {
        instance = this;
	}

    void Update()
    {
  
    }

	//生成卡牌
	public void SetRewardData(VipData _vipData, LevelData _levelData)
	{
		continueButton.gameObject.SetActive (false);
		cardGrid.enabled = true;
		// Destroy takes effect at the end of the frame, so childCount stays the same while this
		// loop runs and every old slot is removed.
		for(int i = 0; i < cardGrid.transform.childCount; i++)
		{
			Destroy(cardGrid.transform.GetChild(i).gameObject);
		}

		int probabiltySum = 0;
		turnCardNum = _vipData.cardAdd;
		// The VIP bonus counts only when it is positive. Otherwise the level's own turn count is
		// shown unchanged.
		if (turnCardNum > 0)
        {
			currentTurnCardNum = turnCardNum + _levelData.turnCarCount;
        }
        else
        {
			currentTurnCardNum = _levelData.turnCarCount;
        }
        turnCardNumLabel.text = currentTurnCardNum.ToString();

		int[] cardId = _levelData.TurnCardID;
		int[] threshold = new int[_levelData.CardWeight.Length];
		int[] sumNum = new int[_levelData.CardWeight.Length];
		int[] maxNum = _levelData.CardMaxNum;
		int[] prob = new int[_levelData.CardWeight.Length];
		for(int i = 0; i < _levelData.CardWeight.Length; i++)
		{
			prob[i] = _levelData.CardWeight[i];
			probabiltySum += prob[i];
			// threshold holds running sums of the weights. The first j whose threshold is at least
			// the roll is the card that is drawn.
			threshold[i] = probabiltySum;
		}
		//产生 LevelData最大卡牌数目后
		GameObject obj = Resources.Load("WinGameOVer/SelectRewardSlot") as GameObject;
		for(int i = 0; i < _levelData.cardTotalNum; i++)
		{
			// Random.Range with ints excludes the upper bound, so pro runs from 1 to
			// probabiltySum. Example: weights 3,2 give thresholds 3,5 and pro in 1..5.
			int pro = UnityEngine.Random.Range(1, probabiltySum + 1);
			for(int j = 0; j < threshold.Length; j++)
			{
				// A card whose weight was set to 0 has the same threshold as the card before it.
				// The prob check skips it so it cannot match.
				if(pro <= threshold[j] && prob[j] != 0)
				{
					if(sumNum[j] < maxNum[j])
					{
						gameOverCardObj = (GameObject)GameObject.Instantiate(obj);
						gameOverCardObj.transform.parent = cardGrid.transform;
						gameOverCardObj.transform.localPosition = Vector3.zero;
						gameOverCardObj.transform.localScale = Vector3.one;
						sumNum[j] += 1;
						// The reward amount is cardRewardNum times (1 + cardDouble). For example,
						// 5 with cardDouble 1 gives 10.
						gameOverCardObj.GetComponent<WinGameOverCardSlot>().SetData(cardId[j], _levelData.cardRewardNum[j] * (1 + _vipData.cardDouble));
					}
					else
					{
						// The card has reached its cap, so its weight is set to 0 and the
						// thresholds are rebuilt. i-- then redraws this slot, so cardTotalNum
						// slots are still made.
						prob[j] = 0;
						probabiltySum = 0;
						for(int k = 0; k < prob.Length; k++)
						{
							probabiltySum += prob[k];
							threshold[k] = probabiltySum;
						}
						i--;
					}
					break;
				}
			}
		}
	}
    //就绪按钮回调
    public void OnClickEnsureButton() {
        loadingObj = (GameObject)Instantiate(Resources.Load("Loading/LoadingUIRoot"));

        Debug.Log("@#$OnClickEnsureButton start");
        loadingObj.GetComponent<Loading>().SetSceneName("MainScreen");

        Debug.Log("@#$OnClickEnsureButton End");
        PlayerPrefs.SetInt("SceneOrder",0);
        
    }
}
