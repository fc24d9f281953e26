/*
 * Holds the player's currency, level and VIP values in memory, loads them from the single row of a
 * local SQLite user table and writes them back, optionally pushing diamonds, gold and VIP level to
 * the server. Gold and diamonds are each stored twice, as the value and its negation, and their
 * getters restore the value from the negated copy when the two disagree.
 */
using UnityEngine;
using System.Data;
using System.Text;
using System.Runtime.Serialization.Formatters;
using Mono.Data.Sqlite;

public class UserHelper
{
	private int _id;
	private int _goldNumber;//玩家金币具体数目
	/// <summary>
	/// Holds the negation of _goldNumber; written through the setter, the pair sums to zero.
	/// </summary>
	private int _goldCheckNumber;
	private int _diamondsNumber;//玩家钻石具体数目
	private int _diamondsCheckNumber;
	private int _ticketNumber;//玩家抽奖券具体数目
	private int _playerLevel;//玩家等级
	private int _currentExp;//玩家当前经验eg 10/500
	private int _turnCardNum;//玩家翻牌次数
	private string _carTeamName;//玩家赛车队名
	public int vipLevel;//vip专属
	public int rechargeMoney;//充值钱数
	public int packCapacity;//背包格子数量
	public string vipLastDayTime = string.Empty; //vip 最近一次的过期日期
	public int vipDayCount;
	public int integral;
	
	public int id {
		get {
				return _id;
		}
		set
		{
			_id = value;
		}
	}
	public int goldNumber {
		get {
			// If the pair no longer sums to zero, the value is rebuilt from the check field:
			// setting 100 stores 100 and -100; if _goldNumber later reads 500, 500 + -100 is 400,
			// so it is reset to 100.
			if(_goldCheckNumber+_goldNumber != 0){
				_goldNumber = -_goldCheckNumber;
			}
			return _goldNumber;
		}
		set
		{
			_goldCheckNumber = -value;
			_goldNumber = value;
		}
	}
	public int diamondsNumber
	{
		get {
			if(_diamondsCheckNumber+_diamondsNumber != 0){
				_diamondsNumber = -_diamondsCheckNumber;
			}
			return _diamondsNumber;
		}
		set
		{
			_diamondsCheckNumber = -value;
			_diamondsNumber = value;
		}
	}
	public int ticketNumber {
		get {
			return _ticketNumber;
		}
		set
		{
			_ticketNumber = value;
		}
	}
	public int playerLevel {
		get {
			return _playerLevel;
		}
		set
		{
			_playerLevel = value;
		}
	}	
	public int currentExp {
		get {
			return _currentExp;
		}
		set
		{
			_currentExp = value;
		}
	}
	public int turnCardNum {
		get {
			return _turnCardNum;
		}
		set {
			_turnCardNum = value;
		}
	}
	public string carTeamName {
		get {
			return _carTeamName;
		}
		set{
			_carTeamName = value;	
		}
	}

	public void initUserMessage() {
		SQLiteUserHelper con = new SQLiteUserHelper("userdatabase.db");
		SQLiteHelper db = new SQLiteHelper("database.db");
		SqliteDataReader reader = con.ReadFullTable("用户");
		DataTable dt = ToolsUtil.paresSqliteDataReaderToDataTable(reader, true);
		// The row is read only when the table has exactly one row; otherwise every field keeps its
		// current value.
		if(dt.Rows.Count==1){
			DataRow dr = dt.Rows[0];
			this._id = int.Parse(dr["id"].ToString());
			// Going through the setters here also fills the check fields for gold and diamonds.
			this.goldNumber = int.Parse(dr["goldNumber"].ToString());
			this.diamondsNumber = int.Parse(dr["diamondsNumber"].ToString());
			this.ticketNumber = int.Parse(dr["ticketNumber"].ToString());
			this.playerLevel = int.Parse(dr["playerLevel"].ToString());
			this.currentExp = int.Parse(dr["currentExp"].ToString());
			this.turnCardNum = int.Parse(dr["turnCardNum"].ToString());
			this.carTeamName= dr["carTeamName"].ToString();
			this.vipDayCount = int.Parse(dr["vipDayCount"].ToString());
			this.vipLastDayTime = dr["vipLastDayTime"].ToString();
			this.vipLevel= int.Parse(dr["vipLevel"].ToString());//vip专属
			this.rechargeMoney= int.Parse(dr["rechargeMoney"].ToString());//充值钱数
			this.packCapacity= int.Parse(dr["packCapacity"].ToString());//背包格子数量
			this.integral =int.Parse(dr["integral"].ToString());
		}
		// The table and reader are disposed before both connections are closed.
		dt.Dispose();
		reader.Dispose();
		db.CloseConnection();
		con.CloseConnection();
	}

	public void saveUserMessage(bool isSaveServer = false) {
		SQLiteUserHelper db = new SQLiteUserHelper("userdatabase.db");
			// keys and values are parallel arrays: each name must stay at the same index as its
			// value, since both are passed to the update together.
			string[] keys = {"goldNumber","diamondsNumber","ticketNumber","playerLevel","currentExp","turnCardNum","carTeamName","vipDayCount","vipLastDayTime","vipLevel",
				"rechargeMoney","packCapacity","integral"};
			// Gold and diamonds are read through their getters, so a mismatched pair is repaired
			// before it is saved.
			string[] values = {goldNumber.ToString(),diamondsNumber.ToString(),ticketNumber.ToString(),playerLevel.ToString(),currentExp.ToString(),
				turnCardNum.ToString(),carTeamName.ToString(),vipDayCount.ToString(),vipLastDayTime.ToString(),vipLevel.ToString(),
				rechargeMoney.ToString(),packCapacity.ToString(),integral.ToString()};
		 db.UpdateEncryptValuesById("用户", keys, values, id.ToString());
		db.CloseConnection();
		// The server call sends only diamonds, gold and VIP level; the other fields are saved
		// locally only.
		if(isSaveServer){
			ToolsUtil.saveUserDiamondGoldToServer(diamondsNumber,goldNumber,vipLevel);
		}
	}
	/// <summary>
	/// 购买赛车成功，可以传递添加的天数
	/// </summary>
	/// <param name="addDayCount">赛车天数 ，默认30天</param>
	public void bugVipCarSuccess(int addDayCount = 30){
		// Adds the days and saves locally without the server push; for example, 10 days plus the
		// default 30 becomes 40.
		this.vipDayCount += addDayCount;
		saveUserMessage();
	}

	public override string ToString ()
	{
		// Builds a key=value summary; reading gold and diamonds here can also rewrite their fields
		// through the getters' check.
		StringBuilder vipState = new StringBuilder();
		vipState.Append("id=");
		vipState.Append(this.id);
		vipState.Append(",goldNumber=");
		vipState.Append(this.goldNumber);
		vipState.Append(",diamondsNumber=");
		vipState.Append(this.diamondsNumber);
		vipState.Append(",ticketNumber=");
		vipState.Append(this.ticketNumber);
		vipState.Append(",currentExp=");
		vipState.Append(this.currentExp);
		vipState.Append (",turnCardNum =");
		vipState.Append(this.turnCardNum.ToString());
		vipState.Append (",carTeamName=");
		vipState.Append (this.carTeamName.ToString());
		vipState.Append (",vipLevel =");
		vipState.Append (this.vipLevel.ToString());
		vipState.Append (",rechargeMoney =");
		vipState.Append (this.rechargeMoney.ToString());
		vipState.Append (",packCapacity =");
		vipState.Append (this.packCapacity);
		vipState.Append ("integral =");
		vipState.Append (this.integral);
		return vipState.ToString ();
	}
}
