/*
 * Compares and records the database version stored in row 0 of the 版本 table. An instance also
 * serves as the row template that ToolsUtil.parseDataTableToList fills with id, version and
 * versioncode.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Data.SqlTypes;

public class DataBaseControllerHelper : MonoBehaviour
{
    public int id;
    public string version;
    public string versioncode;
    public override string ToString()
    {
        return "id=" + id + ",version=" + version + ",versioncode=" + versioncode;
    }

	/*
     * 更新数据库
     * */
    public static bool isNeedToUpdate(string mVersion, string mVersionCode, SQLiteHelper sqliteHelper, bool isEncrypt = false)
    {
        // Defaults to true. A missing 版本 table, a missing row 0, or any mismatch in version or
        // versioncode all report that an update is needed; only an exact match of both strings
        // gives false.
        bool isupdate = true;
        if (sqliteHelper.TableNameIsExit("版本"))
        {
            string[] key = new string[] { "id" };
            string[] operation = new string[] { "=" };
            string[] value = new string[] { "0" };
			if(isEncrypt)
			{
				// In the encrypted database the id column holds encrypted text, so row 0 is found
				// by matching the encrypted form of "0" with like rather than =.
				operation = new string[]{"like"};
				value = new string[]{ToolsUtil.MD5EncryptString("0",ToolsUtil.getMD5KeyString("userdatabase.db",false)) };
			}
            List<DataBaseControllerHelper> dataBaseControllerHelperList = ToolsUtil.parseDataTableToList(new DataBaseControllerHelper(), ToolsUtil.paresSqliteDataReaderToDataTable(sqliteHelper.ReadTable("版本", key, operation, value),isEncrypt));
            if (dataBaseControllerHelperList.Count >= 1)
            {
                DataBaseControllerHelper databaseControllerHelper = dataBaseControllerHelperList[0];
                if (databaseControllerHelper.version.Equals(mVersion) && databaseControllerHelper.versioncode.Equals(mVersionCode))
                    isupdate = false;
                ToolsUtil.debugLog("@#$ " + databaseControllerHelper.ToString() + ",mVersion=" + mVersion + ",mVersionCode=" + mVersionCode + ",isupdate=" + isupdate);
            }
            else
                ToolsUtil.debugLog("@#$ databaseControllerHelper == null,mVersion=" + mVersion + ",mVersionCode=" + mVersionCode + ",isupdate=" + isupdate);
        }
        else
            ToolsUtil.debugLog("@#$ 版本表不存在");

	    // Closes the caller's helper on every path, so that helper should not be used again after
	    // this call.
	    sqliteHelper.CloseConnection();
        return isupdate;

    }

    public static void updateMessage(string mVersion, string mVersionCode, SQLiteHelper sqliteHelper)
    {
        string[] key = new string[] { "version", "versioncode" };
        string[] value = new string[] { mVersion.ToString(), mVersionCode.ToString() };
        // Overwrites row 0, the row isNeedToUpdate reads, then closes the helper.
        sqliteHelper.UpdateValuesById("版本", key, value, "0");
        sqliteHelper.CloseConnection();
    }
	
	public static void updateEncryptMessage(string mVersion, string mVersionCode, SQLiteUserHelper sqliteHelper)
    {
        string[] key = new string[] { "version", "versioncode" };
        string[] value = new string[] { mVersion.ToString(), mVersionCode.ToString() };
        // Same write for the encrypted user database, through SQLiteUserHelper's encrypting
        // update.
        sqliteHelper.UpdateEncryptValuesById("版本", key, value, "0");
        sqliteHelper.CloseConnection();
    }
}
