/*
 * Reads the 赛道警车 table of database.db once, maps it onto TrackPoliceCarData objects and keeps the
 * list in a static field. Every later call, including each TrackData.initMessage, gets that same
 * list object.
 */
using System.Data;
using System.Collections.Generic;

public class TrackPoliceCarDataHelper
{
	static private List<TrackPoliceCarData> _allPoliceCarDataList;
	/// <summary>
	/// 静态方法返回赛道警车信息
	/// </summary>
	public static List<TrackPoliceCarData> getAllTrackPoliceCarDataList ()
	{
		if (_allPoliceCarDataList == null)
		{
			//连接数据库
			SQLiteHelper sql_helper = new SQLiteHelper ("database.db");
			//初始化数据
			DataTable dataTable = ToolsUtil.paresSqliteDataReaderToDataTable (sql_helper.ReadFullTable ("赛道警车"), false);
			List<TrackPoliceCarData> element_list = ToolsUtil.parseDataTableToList<TrackPoliceCarData> (new TrackPoliceCarData (), dataTable);
			//关闭数据库
			sql_helper.CloseConnection ();
			_allPoliceCarDataList = element_list;
		}
		return _allPoliceCarDataList;
	}
}
