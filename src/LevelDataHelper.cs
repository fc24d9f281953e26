/*
 * Loads level lists from the static level database and merges the player's progress from the user
 * database into them. Base-table lists are read once per level type and expert levels once
 * overall, then kept in static fields. Every call therefore returns the same LevelData objects,
 * and progress merged into them persists between calls. The helper also updates chapter unlock
 * state in the user database and reads a single level's states by chapter and position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;

public class LevelDataHelper : MonoBehaviour {

	//基础关卡数据会几乎没有任何修改，因此这里把它们存放在这里可以避免多余的文件读入操作。
	private static List<LevelData> OccupationCareerLevelDataList = null;
	private static List<LevelData> DailyInvitationLevelDataList = null;
	private static List<LevelData> ChampionShipsLevelDataList = null;
	private static List<LevelData> DekaronLevelDataList = null;

	/// <summary>
	/// Filled on the first expert read with the leveltype that call used; later calls return it
	/// unchanged whatever type they pass.
	/// </summary>
	private static List<LevelData> ExpertCareerLevelDataList = null;

	//读取专家关卡的数据
	public static List<LevelData> getExpertCareerLevelDataList(){
		return LevelDataHelper.getLevelDataList (0, "专家关卡");
	}

	public static List<LevelData> getLevelDataList(int leveltype,string tableName = DBTableStrings.BaseLevelTable){
		List<LevelData> levelDataList = new List<LevelData> ();

		SQLiteHelper sqlLite = new SQLiteHelper("database.db");
		// Only the base table goes through the per-type caches; any other table name uses the
		// single expert cache.
		if (tableName.Equals (DBTableStrings.BaseLevelTable)) {
			levelDataList = LevelDataHelper.getBaseLevelDataListByType (leveltype);
		}else {
			if(ExpertCareerLevelDataList == null){
				ExpertCareerLevelDataList = LevelDataHelper.getBaseLevelDataListFromDataBase (leveltype, tableName);
			}
			levelDataList = ExpertCareerLevelDataList;
		}

		DateTime t1 = DateTime.Now;
		SQLiteUserHelper baseDB = new SQLiteUserHelper("userdatabase.db");
		// The user table is read in full once, and each level then searches it for its id; with
		// duplicate ids the last matching row wins, because the scan does not stop.
		DataTable levelData = ToolsUtil.paresSqliteDataReaderToDataTable(baseDB.ReadFullTable(tableName), true);

		for(int i =0; i < levelDataList.Count; i++){
			LevelData levelDataMessage = levelDataList[i];
			//关卡修改之后进行的修改
			DataRow row = null;
			for(int j = 0;j < levelData.Rows.Count;j ++){
				if(int.Parse(levelData.Rows[j]["id"].ToString()) == levelDataMessage.id){
					row =levelData.Rows[j];
				}
			}
			if(row!=null){
				levelDataMessage.getStarNum = int.Parse(row["getStarNum"].ToString());
				levelDataMessage.LevelState = int.Parse(row["LevelState"].ToString());
				levelDataMessage.ExpertLevelState = int.Parse(row["ExpertLevelState"].ToString());
				levelDataMessage.PassLevelNum = int.Parse(row["PassLevelNum"].ToString());
				levelDataMessage.canUseNum = int.Parse(row["canUseNum"].ToString());
				levelDataMessage.canUseDay = row["canUseDay"].ToString();
				levelDataMessage.currentChampionDan = int.Parse(row["currentChampionDan"].ToString());
				levelDataMessage.currentWinPoint = int.Parse(row["currentWinPoint"].ToString());
				// Refreshing the daily count here means a list read on a new day already shows the
				// full quota.
				levelDataMessage.checkCanUseDayState ();
			}
		}
		baseDB.CloseConnection ();
		sqlLite.CloseConnection ();

		TimeSpan ts = DateTime.Now - t1;
		ToolsUtil.debugLog("@#$ LevelDataHelper.getLevelDataList() passTime=" + ts.TotalMilliseconds);
		return levelDataList;
	}

//	获取基础关卡的数据列表
	private static List<LevelData> getBaseLevelDataListByType(int leveltype){
		List<LevelData> levelDataList = null;
		if (leveltype == LevelTypeString.OccupationCarrer) {											//0:职业
			if(OccupationCareerLevelDataList == null){
				OccupationCareerLevelDataList = getBaseLevelDataListFromDataBase(leveltype, DBTableStrings.BaseLevelTable);
			}
			levelDataList = OccupationCareerLevelDataList;
		} else if (leveltype == LevelTypeString.DailyInvitationChallenge) {								//1:推荐
			if(DailyInvitationLevelDataList == null){
				DailyInvitationLevelDataList = getBaseLevelDataListFromDataBase(leveltype, DBTableStrings.BaseLevelTable);
			}
			levelDataList = DailyInvitationLevelDataList;
		} else if (leveltype == LevelTypeString.ChampionShipsChallenge) {								//2:锦标赛
			if(ChampionShipsLevelDataList == null){
				ChampionShipsLevelDataList = getBaseLevelDataListFromDataBase(leveltype, DBTableStrings.BaseLevelTable);
			}
			levelDataList = ChampionShipsLevelDataList;
		} else if (leveltype == LevelTypeString.DevelopmentType) {										//3:争霸赛
			if(DekaronLevelDataList == null){
				DekaronLevelDataList = getBaseLevelDataListFromDataBase(leveltype, DBTableStrings.BaseLevelTable);
			}
			levelDataList = DekaronLevelDataList;
		}

		return levelDataList;
	}

	private static List<LevelData> getBaseLevelDataListFromDataBase(int leveltype, string tableName=DBTableStrings.BaseLevelTable){
		SQLiteHelper sqlLite = new SQLiteHelper("database.db");
		// Only rows whose LevelType equals the requested type are read; they are mapped onto
		// LevelData fields, and initLevelDataMessage gives each one its track and quota.
		SqliteDataReader reader = sqlLite.ReadTable(tableName, new string[] { "LevelType" }, new string[] { "=" }, new string[] { leveltype.ToString() });

		DataTable retDataTable = ToolsUtil.paresSqliteDataReaderToDataTable(reader, false);
		List<LevelData> levelDataList = ToolsUtil.parseDataTableToList<LevelData>(new LevelData(), retDataTable);
		retDataTable.Dispose();
		sqlLite.CloseConnection ();

		for(int i = 0; i <levelDataList.Count; i++){
			LevelData levelDataMessage = levelDataList[i];
			levelDataMessage.initLevelDataMessage(tableName);
		}

		return levelDataList;
	}


	//用于指定章节末关卡解锁或者通关时调用，检查一定是否解锁到下一个章节中的第一关
	public static void updateLevelChapterState(int levelChapterNumber, LevelData nextChapterFirstPointLevelData, int gameMode = 0, int state = 1 ){
		SQLiteUserHelper baseDB = new SQLiteUserHelper("userdatabase.db");

		string levelStringKey = "LevelState";
		string levelTable = DBTableStrings.BaseLevelTable;
		// gameMode 1 switches both the column and the table to the expert ones; any other value
		// keeps the base ones.
		if(gameMode == 1){
			levelStringKey = "ExpertLevelState";
			levelTable = DBTableStrings.ExpertLevelTable;
		}
		// Stored values are encrypted, so both the new state and the chapter number in the where
		// clause go through MD5EncryptString with the user database key; every level in the
		// chapter gets the same state.
		string cmdText1 = "update "+levelTable+" set "+levelStringKey+"='" + ToolsUtil.MD5EncryptString(state.ToString(), ToolsUtil.getMD5KeyString("userdatabase.db", false)) + "' where LevelChapter like '"+ToolsUtil.MD5EncryptString(levelChapterNumber.ToString(), ToolsUtil.getMD5KeyString("userdatabase.db", false))+"'" ;
		baseDB.ExecuteNonQuery(cmdText1);

		// A finished normal chapter opens its first expert level (LevelSmallNum 0, state 2).
		string cmdText2 = "update "+DBTableStrings.ExpertLevelTable+" set ExpertLevelState='"+ToolsUtil.MD5EncryptString(2.ToString(), ToolsUtil.getMD5KeyString("userdatabase.db", false))+"' where LevelChapter like '"+ToolsUtil.MD5EncryptString(levelChapterNumber.ToString(), ToolsUtil.getMD5KeyString("userdatabase.db", false))+"' and LevelSmallNum like '"+ToolsUtil.MD5EncryptString("0", ToolsUtil.getMD5KeyString("userdatabase.db", false))+"'";
		if(gameMode == 0)
			baseDB.ExecuteNonQuery(cmdText2);
		baseDB.CloseConnection ();

		// The next chapter's first level is opened (state 2) in memory and saved through
		// updateDataMessage, which also applies the daily check.
		if (nextChapterFirstPointLevelData != null) {
			if (gameMode == LevelTypeString.OccupationCarrer) {
				nextChapterFirstPointLevelData.LevelState = 2;
			} else {
				nextChapterFirstPointLevelData.ExpertLevelState = 2;
			}
			nextChapterFirstPointLevelData.updateDataMessage ();
		}
	}

	//返回结果的数组：第0位表示关卡状态，第1位表示专家关卡状态
	public static int[] isUnlockedLevelChapter(int chapternumber,int levelnumber){
		int[] result = new int[2];

		SQLiteUserHelper baseDB = new SQLiteUserHelper("userdatabase.db");
		// Levels are numbered six per chapter from 0: chapter 2, level 3 gives (2-1)*6+3-1 = 8.
		DataTable retDataTable = ToolsUtil.paresSqliteDataReaderToDataTable(baseDB.ReadDecryptTableById ("基础关卡", (((chapternumber-1) * 6 + levelnumber) - 1) + ""), true);
		// Without a matching row, both states stay 0.
		if(retDataTable.Rows.Count >= 1){
			DataRow row = retDataTable.Rows [0];
			result [0] = int.Parse (row ["LevelState"].ToString ());
			result [1] = int.Parse (row ["ExpertLevelState"].ToString ());
		}
		baseDB.CloseConnection();

		return result;
	}
}
