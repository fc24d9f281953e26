/*
 * Reads and updates mission progress kept in two SQLite files, each with a 任务 table. The read
 * methods load rows from userdatabase.db, then replace each with its row from database.db while
 * copying over currentTargetNum and missionState. updateMissionData clamps and saves progress,
 * sets state 1 when the target is reached, and for a state-2 mission with a successor rewrites the
 * user row to the next mission id. UpdateMissionDataByMissionAttribute ties these together by
 * adding counts to every mission with a matching attribute.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

public class MissionHelper : MonoBehaviour {

    public static List<MissionData> getMissionDataList() {
		List<MissionData> returnList = new List<MissionData> ();
		SQLiteUserHelper sqliteUserHelper = new SQLiteUserHelper("userdatabase.db");
        // Every row of the user table is read; only currentTargetNum and missionState are kept
        // from a row when a matching row exists below.
        SqliteDataReader missionSqlDataReader = sqliteUserHelper.ReadFullTable("任务");
        DataTable missionDataTable = ToolsUtil.paresSqliteDataReaderToDataTable(missionSqlDataReader, true);
        returnList = ToolsUtil.parseDataTableToList<MissionData>(new MissionData(), missionDataTable);
        missionDataTable.Dispose();
        missionSqlDataReader.Dispose();
		
		SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");

		for (int i = 0; i < returnList.Count; i++) {
            MissionData missionData = returnList[i];

			SqliteDataReader sqlDataReader = sqliteHelper.ReadTableById("任务",missionData.id.ToString());
			DataTable dataTable = ToolsUtil.paresSqliteDataReaderToDataTable (sqlDataReader, false);
			List<MissionData> missionDataList  = ToolsUtil.parseDataTableToList<MissionData>(new MissionData(), dataTable);
			// Only an exact single match replaces the entry; with none or several, the user row is
			// returned as read.
			if (missionDataList.Count == 1) {
				MissionData data = missionDataList [0];
                data.currentTargetNum = missionData.currentTargetNum;
                data.missionState = missionData.missionState;
                returnList[i] = data;
			}
			dataTable.Clear ();
			dataTable.Dispose ();
		}
		
		sqliteUserHelper.CloseConnection();
		sqliteHelper.CloseConnection();
		return returnList;
	}

	/// <summary>
	/// missionAttributes and addCounts are parallel arrays, so addCounts must be at least as long.
	/// Each matching mission gets the count added and is saved at once; the list is loaded once, so
	/// a mission matched by two entries gets both additions.
	/// </summary>
	public static void UpdateMissionDataByMissionAttribute(int[] missionAttributes,int[] addCounts){
		List<MissionData> missionDataList = getMissionDataList ();
		for (int i = 0; i < missionAttributes.Length; i++) {
			int missionAttribute = missionAttributes [i];
			int addCount = addCounts [i];
			for (int j = 0; j < missionDataList.Count; j++) {
				if (missionDataList [j].missionattribute == missionAttribute) {
					missionDataList [j].currentTargetNum = missionDataList [j].currentTargetNum + addCount;
					updateMissionData (missionDataList [j]);
				}
			}
		}
	}

    /// <summary>
    /// Same merge as getMissionDataList for one id, read through the decrypting reader; anything
    /// but exactly one resulting row, including none, throws a UnityException.
    /// </summary>
    public static MissionData getMissionDataById(int missionId) {
        List<MissionData> missionDataList;
		SQLiteUserHelper sqliteUserHelper = new SQLiteUserHelper("userdatabase.db");
		SqliteDataReader missionSqlDataReader = sqliteUserHelper.ReadDecryptTableById("任务",missionId.ToString());
        DataTable missionDataTable = ToolsUtil.paresSqliteDataReaderToDataTable(missionSqlDataReader, true);
        missionDataList = ToolsUtil.parseDataTableToList<MissionData>(new MissionData(), missionDataTable);
        missionDataTable.Dispose();
        missionSqlDataReader.Dispose();

        SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");

        for (int i = 0; i < missionDataList.Count; i++) {
            MissionData missionData = missionDataList[i];

            SqliteDataReader sqlDataReader = sqliteHelper.ReadTableById("任务", missionData.id.ToString());
            DataTable dataTable = ToolsUtil.paresSqliteDataReaderToDataTable(sqlDataReader, false);
            List<MissionData> missionDataList2 = ToolsUtil.parseDataTableToList<MissionData>(new MissionData(), dataTable);
            if (missionDataList2.Count == 1) {
                MissionData data = missionDataList2[0];
                data.currentTargetNum = missionData.currentTargetNum;
                data.missionState = missionData.missionState;
                missionDataList[i] = data;
            }
            dataTable.Clear();
            dataTable.Dispose();
        }

        // Both connections are closed before the count check, so the throw below leaves none open.
        sqliteUserHelper.CloseConnection();
        sqliteHelper.CloseConnection();

		if (missionDataList.Count == 1) {
            return missionDataList[0];
		} else {
            //如果数据库中在相同的missionId 则抛出异常
            throw new UnityException ("任务id" + missionId + ",在数据库中存在多个！");
		}
	}

	public static MissionData updateMissionData(MissionData missionData){
		// While a mission is in state 0, progress above target is clamped, e.g. target 10 and
		// current 12 become 10, after which the mission is set to state 1 and saved below.
		if (missionData.targetNum < missionData.currentTargetNum && missionData.missionState == 0) {
			missionData.currentTargetNum = missionData.targetNum;
		}
		// If progress is still above target here, which only happens in states other than 0,
		// nothing is written and the mission comes back unchanged.
		if (missionData.targetNum >= missionData.currentTargetNum) {
            string[] valuueNames = new string[] { "id",
                "missionState","currentTargetNum"
            };
            if (missionData.missionState == 0 && missionData.targetNum == missionData.currentTargetNum) {
                missionData.missionState = 1;
            }
            string[] values = new string[] { missionData.id.ToString(),
                missionData.missionState.ToString(),missionData.currentTargetNum.ToString()
            };

            SQLiteUserHelper sqliteUserHelper = new SQLiteUserHelper("userdatabase.db");
            // A state-2 mission at its target with a successor is moved on: the user row found by
            // the old id is rewritten with the next id, state 0 and the current count, which
            // carries over to the next mission.
            if (missionData.missionState == 2 && missionData.targetNum == missionData.currentTargetNum && missionData.nextMissionId != 0) {
                
                values = new string[] { missionData.nextMissionId.ToString(),
                    "0",missionData.currentTargetNum.ToString()
                };
                sqliteUserHelper.UpdateEncryptValuesById("任务", valuueNames, values, missionData.id.ToString());
                missionData.id = missionData.nextMissionId;
                // The connection is closed before getMissionDataById opens its own, and the merged
                // successor is returned instead of the input.
                sqliteUserHelper.CloseConnection();
                missionData = getMissionDataById(missionData.nextMissionId);
            }
            else
            {
                sqliteUserHelper.UpdateEncryptValuesById("任务", valuueNames, values, missionData.id.ToString());
                sqliteUserHelper.CloseConnection();
            }
		} 
		return missionData;
	}

	/// <summary>
	/// Logs each row as one line of name=value pairs joined with no separator, prefixed with @#$.
	/// </summary>
	public void showTableMessage(DataTable dt){
		ToolsUtil.debugLog ("@#$ tableName="+dt.TableName);
		for(int i = 0 ; i < dt.Rows.Count ; i ++){
			DataRow dr = dt.Rows[i];
			System.Text.StringBuilder msg = new System.Text.StringBuilder ();
			for(int j = 0; j < dt.Columns.Count; j ++){
				msg.Append (dt.Columns[j].ColumnName);
				msg.Append ("=");
				msg.Append (dr[j]);
			}
			ToolsUtil.debugLog ("@#$"+msg.ToString());
		}
	}

}
