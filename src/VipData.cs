/*
 * Holds one VIP level row and loads all rows from the VIP table of database.db on first request,
 * then returns the same cached list on every later call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

public class VipData {
    public int id;
    public int vipLevel;
    public int gradeMoney;
    public int totalMoney;
    public int[] rewardTokenId;
    public int[] rewardNum;
    public float rewardAdd;
    public float expAdd;
    public int cardAdd;
    public int cardDouble;
    public float scoreAdd;

    /// <summary>
    /// Null until the first getAllVipDataList call and never cleared afterwards, so the table is
    /// read once per run.
    /// </summary>
    private static List<VipData> baseVipDataList;

	void Start () {
	
	}

    public static List<VipData> getAllVipDataList(){
        if (baseVipDataList == null)
        {
            SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");

            SqliteDataReader sqlDataReader = sqliteHelper.ReadFullTable("VIP");
            DataTable dataTable = ToolsUtil.paresSqliteDataReaderToDataTable(sqlDataReader, false);
            baseVipDataList = ToolsUtil.parseDataTableToList<VipData>(new VipData(), dataTable);
            sqliteHelper.CloseConnection();
        }
        return baseVipDataList;
    }
}
