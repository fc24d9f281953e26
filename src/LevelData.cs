/*
 * Holds one level's row from a level table together with the player's progress on it. After a list
 * is read, initLevelDataMessage resolves the track and keeps the table's daily count and table
 * name; checkCanUseDayState refills canUseNum once per day from that count, and updateDataMessage
 * writes the progress fields back to the user database. checkLevelDataMessage rejects rows whose
 * paired reward and card arrays differ in length, and ToString dumps most fields for logging.
 */
using UnityEngine;

public class LevelData {

	public int	id;
	public int LevelType;   // 0:职业  1:推荐   2:锦标赛   3:段位赛争霸
	public int	LevelChapter;
	public int levelSmallNum = 0;
	public int	LevelState = 0;	// 基础关卡0未解锁，1已解锁，2已经开启，3已通过
	public bool isBoss = false;
	public int championName;
	public int	StarNum = 0;
	public int getStarNum = 0;
	public int PoliceCarState = 0;

	public int GameMode;
	public int expertGameMode;		//专家关卡模式    一共分载具模式，长度（长），长度（中），长度（短）；时间（长），时间（中），时间（短）
	public int ExpertLevelState = 0; 	//专家关卡0未解锁，1已解锁，2已经开启，3已通过

	public string gameRule;
	public string TrackDescription;
	public string PassCondition;
	public int rewardType;
	public int[] firstRewardNum ;
	public int[] repeatRewardNum;

	public int canUseNum;
	public string canUseDay;


	public int	PassLevelNum = 0;
	public float	CoinRate;
	public float	DiamonRate;
	public int AddPlayerExp = 0;

	public int[] TurnCardID;	//比如80,81,82,83奖量
	public int[] CardWeight;	//比如20,30,40,10在前两种翻牌中表示权重
	public int[] CardMaxNum;	//比如10,10,3,100表示每个赛道能产生的卡包数量
	/*这四个字段可以完全确定，赛道上产生卡包的情况*/
	public int trackId;		//关卡使用的赛道
	public int cardTotalNum;	//总的卡包数量
	public int[] cardRewardNum;	//启动的卡包个数        0：不启动    1：启动一种奖品   2：启动两种奖品    3：启动三种奖品
	public int turnCarCount;

	public int[] recommendCarId;		//推荐的车辆
	public int currentChampionDan;		//锦标赛段位
	public int currentWinPoint;		//锦标赛胜点
	public int addWinPoint;   		//锦标赛增加的点数    负数表示减少
	public int riseDanNeedPoint;		//提升锦标赛段位需要的胜点
	public int addIntegaral;		//增加锦标赛段位积分
	public int competitiveForce;		//推荐竞争力

	public int[] npcIds;
	public float[] npcSpeedCorrect;
	public float[] npcAcceCorrect;
	public int[] baseRule;

	private TrackData _trackData;
	private int _dayCanUseNum;	//每天的挑战次数（database.db）
	private string _tableName = DBTableStrings.BaseLevelTable;

	//获取一个上面数组的第一个元素：注意这里没有进行数组的长度判断
	public int FirstCoinRewardNum {
		get {
			return this.firstRewardNum [0];
		}
	}

	/// <summary>
	/// Diamond rewards come from index 2 of the reward arrays and coins from index 0, so these
	/// arrays need at least three entries.
	/// </summary>
	public int FirstDiamonRewardNum {
		get {
			return this.firstRewardNum [2];
		}
	}

	public int RepeatCoinRewardNum {
		get {
			return this.repeatRewardNum [0];
		}
	}

	public int RepeatDiamonRewardNum {
		get {
			return this.repeatRewardNum [2];
		}
	}


	public override string ToString ()
	{
		string GPSRuleS = "";
		// Calls _trackData.ToString, so initLevelDataMessage must have run and found a track; the
		// reward properties it includes also index the arrays.
		return "id=" + id + "|LevelType="+ LevelType +"|LevelChapter=" + LevelChapter + "|ExpertLevelState=" + ExpertLevelState + "|getStarNum=" + getStarNum + "|LevelState=" + LevelState + "|isBoss=" + isBoss
			+ "|trackId=" + trackId + "|StarNum=" + StarNum + "|GameMode=" + GameMode + "|TrackDescription=" + TrackDescription + "|PassCondition=" + PassCondition + "rewardType=" + rewardType + "|firstRewardNum=" + ToolsUtil.paresIntArrayToStringArray (firstRewardNum) + "|repeatRewardNum=" + ToolsUtil.paresIntArrayToStringArray (repeatRewardNum)
			+ "|levelRewardData=" + GPSRuleS + "|canUseDay=" + canUseDay + "|PassLevelNum=" + PassLevelNum + "|FirstCoinRewardNum=" + FirstCoinRewardNum + "|FirstDiamonRewardNum=" + FirstDiamonRewardNum + "|RepeatCoinRewardNum=" + RepeatCoinRewardNum + "|RepeatDiamonRewardNum=" + RepeatDiamonRewardNum
			+ "|CoinRate=" + CoinRate + "|_trackData=" + this._trackData.ToString () + ",turnCarCount=" + turnCarCount + "|currentChampionDan=" + currentChampionDan + "|currentWinPoint=" + currentWinPoint + "|PoliceCarState=" + PoliceCarState;
	}

	//初始化数据对象LevelData
	public void initLevelDataMessage(string tableName = DBTableStrings.BaseLevelTable){
		// _dayCanUseNum keeps the table's canUseNum as the daily quota before user data overwrites
		// canUseNum; _tableName decides where updateDataMessage writes.
		this._trackData = TrackData.getTrackDataById (this.trackId);
		this._dayCanUseNum = this.canUseNum;
		this._tableName = tableName;
	}

	public TrackData getTrackData(){
		return this._trackData;
	}

	//更新数据库数据
	public void updateDataMessage(){
		// The day check runs first, so a save made on a new day stores the refilled count and
		// today's date.
		this.checkCanUseDayState ();

		// Only progress fields are saved, keyed by id, to the table the level was read from.
		SQLiteUserHelper baseDB = new SQLiteUserHelper("userdatabase.db");

		// keys and values must stay in the same order, since each key is paired with the value at
		// its index.
		string[] keys = new string[]{"getStarNum","LevelState", "ExpertLevelState","PassLevelNum","canUseNum","canUseDay","currentChampionDan","currentWinPoint"};
		string[] values = new string[]{this.getStarNum.ToString(),this.LevelState.ToString(), this.ExpertLevelState.ToString(),this.PassLevelNum.ToString(),this.canUseNum.ToString(),this.canUseDay,this.currentChampionDan.ToString(),this.currentWinPoint.ToString()};
		baseDB.UpdateEncryptValuesById(this._tableName,keys,values,this.id.ToString());
		baseDB.CloseConnection();
	}

	//检查当前关卡使用的钻石卡量是否可用并适时更新
	public void checkCanUseDayState(){
		//获取今天的时间，yyyyMMdd
		string today = System.DateTime.Now.ToString("yyyyMMdd");
		// Any stored day other than today resets the remaining count to the daily quota; repeated
		// calls on the same day change nothing.
		if (!this.canUseDay.Equals (today)) {
			this.canUseDay = today;
			this.canUseNum = this._dayCanUseNum;
		}
	}

	//检查当前异常关卡
	public void checkLevelDataMessage(){
		//需要保证道具数量相同
		if(this.repeatRewardNum.Length != this.firstRewardNum.Length){
			// A length mismatch is logged and thrown as a UnityException; the three checks run in
			// order (reward arrays, card weights, card maxima) and stop at the first failure.
			string msg = "基础关卡表中id值为"+this.id + "的奖励firstRewardNum数组firstRewardNum.Length="+this.firstRewardNum.Length + "和奖励数量数组repeatRewardNum.Length=" + this.repeatRewardNum.Length + "长度不对";
			ToolsUtil.debugLog(msg);
			throw new UnityEngine.UnityException(msg);
		}
		if (this.TurnCardID.Length != this.CardWeight.Length) {
			string msg = "基础关卡表中id值为"+this.id + "的翻牌id数组TurnCardID.Length="+this.TurnCardID.Length + "和卡片权重数组CardWeight.Length=" + this.CardWeight.Length + "长度不对";
			ToolsUtil.debugLog(msg);
			throw new UnityEngine.UnityException(msg);
		}
		if (this.TurnCardID.Length != this.CardMaxNum.Length) {
			string msg = "基础关卡表中id值为"+this.id + "的翻牌id数组TurnCardID.Length="+this.TurnCardID.Length + "和卡片最大数量数组CardMaxNum.Length=" + this.CardMaxNum.Length + "长度不对";
			ToolsUtil.debugLog(msg);
			throw new UnityEngine.UnityException(msg);
		}
	}

}
