/*
 * Loads shop item data from two SQLite files. Base rows of the 道具 table in database.db are mapped
 * onto PropsData objects. Each item's number is then looked up by id in the table of the same name
 * in userdatabase.db, through SQLiteUserHelper, which runs the id through
 * ToolsUtil.MD5EncryptString before comparing. updatePropsDataMessage writes number back through
 * the matching update call. Each method opens its own connections and closes them before
 * returning.
 */
using System.Data;
using System.Collections.Generic;
using Mono.Data.Sqlite;

public class PropsData
{
	public enum PropDataType
	{
		Coins = 0,
		Diamon = 1,
	}
	public int id;
	public string name;
	public string description;
	public int number;
	public int price;
    /// <summary>
	/// 构造函数
	/// </summary>
	public PropsData ()
	{
	}
	/// <summary>
	/// 便于日志输出都已打印
	/// </summary>
	public override string ToString ()
	{
		return "id="+id+",name="+name+",description="+description+",number="+number+",price="+price;
	}
	/// <summary>
	/// 获取数据库道具数据列表，id,name,description在database.db数据库,number在userdatabase.db数据库
	/// </summary>
	public static List<PropsData> getPropsDataList ()
	{
        //连接数据库
        SQLiteHelper sql_helper = new SQLiteHelper ("database.db");
        SQLiteUserHelper sql_user_helper = new SQLiteUserHelper ("userdatabase.db");
		
        //处理道具基本数据
        DataTable dataTableFirst = ToolsUtil.paresSqliteDataReaderToDataTable (sql_helper.ReadFullTable ("道具"), false);
		// The number field may come from this base table, but it is overwritten below whenever the
		// user database has exactly one row for the item.
		List<PropsData> propsList = ToolsUtil.parseDataTableToList<PropsData> (new PropsData (), dataTableFirst);
		
        //处理道具数量数据
        foreach (PropsData props in propsList)
        {
            DataTable dataTableSecond = ToolsUtil.paresSqliteDataReaderToDataTable(
                sql_user_helper.ReadDecryptTableById("道具", props.id.ToString()), true);
            //每个id只取一个数据
			if (dataTableSecond.Rows.Count == 1)
			{
				DataRow dataRow = dataTableSecond.Rows [0];
				// The second table is built with the flag set to true, unlike the base table;
				// int.Parse throws if the stored text is not a plain integer.
				props.number = int.Parse (dataRow ["number"].ToString ());
			}
			dataTableSecond.Clear ();
            dataTableSecond.Dispose();
		}

        //关闭数据库
        sql_helper.CloseConnection ();
        sql_user_helper.CloseConnection();
        return propsList;
    }
    /// <summary>
    /// 更新数据文件
    /// </summary>
    public void updatePropsDataMessage()
    {
        SQLiteUserHelper sql_user_helper = new SQLiteUserHelper("userdatabase.db");
        string[] col_names = { "number" };
        string[] col_values = { number.ToString() };
        // Only the number column is written, for rows whose id matches this id after the same key
        // transform; if no row matches, the UPDATE changes nothing and no row is added.
        sql_user_helper.UpdateEncryptValuesById("道具", col_names, col_values, id.ToString());
        sql_user_helper.CloseConnection();
    }
}
