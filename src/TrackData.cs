/*
 * Holds one track's layout as read from the 赛道 table of database.db, and caches every track in a
 * static list on first request. getBaseTrackDataList maps the table onto TrackData objects through
 * ToolsUtil, then calls initMessage on each so it gathers its police-car rows from
 * TrackPoliceCarDataHelper's cache. getTrackDataById searches that list, and checkTrackDataMessage
 * checks that a loaded track's counts and array lengths agree.
 */
using System.Data;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 从数据库中读取赛道信息，数据库基本赛道信息在database.db中
/// </summary>
public class TrackData
{
	public int id;
	public string trackName;
	public int checkPointNumber;
	/// <summary>
	/// Must hold checkPointNumber entries, as must checkPointAddTime; checkTrackDataMessage throws
	/// otherwise.
	/// </summary>
	public int[] checkPointIndexArray;
	public int unUseAreaNumber;
	/// <summary>
	/// The number of inner arrays must equal unUseAreaNumber.
	/// </summary>
	public int[][] unUseAreaPointArray;
	public float[] checkPointAddTime;
	public int beginPointIndex;
	public int[] springboardIndexArray;
	public int[] acceleratingZoneIndexArray;
	public int[] coinIndexArray;
	/// <summary>
	/// Pairs by index with coinIndexArray, so the two lengths must match; nitroStyle pairs with
	/// nitroIndexArray the same way.
	/// </summary>
	public int[] coinStyle;
	public int[] nitroIndexArray;
	public int[] bigCoinIndexArray;
	public int[] bigCoinStyle;
	public int[] nitroStyle;
	
    /// <summary>
    /// 如果需要实例化一个TrackData类时，调用方法getTrackDataById(赛道id)
    /// </summary>
    public List<TrackPoliceCarData> trackPoliceCarDataList;
    
    /// <summary>
	/// 构造函数
	/// </summary>
	public TrackData ()
	{
	}

	/// <summary>
	/// 便于日志输出都已打印
	/// </summary>
	public override string ToString ()
	{
		return "id=" + id 
			+ ",trackName=" + trackName
			+ ",checkPointNumber=" + checkPointNumber
            + ",checkPointIndexArray=" + ToolsUtil.paresObjectArrayToString<int>(checkPointIndexArray)
            + ",unUseAreaNumber=" + unUseAreaNumber
            + ",unUseAreaPointArray=" + ToolsUtil.paresObjectArraysToString<int>(unUseAreaPointArray)
            + ",beginPointIndex=" + beginPointIndex
            + ",springboardIndexArray=" + ToolsUtil.paresObjectArrayToString<int>(springboardIndexArray)
            + ",acceleratingZoneIndexArray=" + ToolsUtil.paresObjectArrayToString<int>(acceleratingZoneIndexArray)
            + ",coinIndexArray=" + ToolsUtil.paresObjectArrayToString<int>(coinIndexArray)
            + ",coinStyle=" + ToolsUtil.paresObjectArrayToString<int>(coinStyle)
            + ",nitroIndexArray=" + ToolsUtil.paresObjectArrayToString<int>(nitroIndexArray)
            + ",nitroStyle=" + ToolsUtil.paresObjectArrayToString<int>(nitroStyle)
            + ",bigCoinIndexArray=" + ToolsUtil.paresObjectArrayToString<int>(bigCoinIndexArray)
            + ",bigCoinStyle=" + ToolsUtil.paresObjectArrayToString<int>(bigCoinStyle);
    }

    /// <summary>
    /// 读取所有的基本赛道表数据，一旦读取不需要重复读取
    /// </summary>
    static private List<TrackData> _AllTrackDataList;
    public static List<TrackData> getBaseTrackDataList() {
        // The list is built once per process and the same object is returned afterwards, so any
        // change to a returned TrackData is seen by every later caller.
        if (_AllTrackDataList == null)
        {
            SQLiteHelper sql_helper = new SQLiteHelper ("database.db");
			DataTable dataTable = ToolsUtil.paresSqliteDataReaderToDataTable (sql_helper.ReadFullTable ("赛道"), false);
			List<TrackData> trackDataList = ToolsUtil.parseDataTableToList<TrackData> (new TrackData (), dataTable);
			
			sql_helper.CloseConnection ();

			_AllTrackDataList = trackDataList;
            //装载TrackPoliceCarData数据表
            for(int i=0;i<_AllTrackDataList.Count;++i)
            {
                // Each track scans the whole police-car list, so T tracks and P police rows cost
                // T×P comparisons, paid once.
                _AllTrackDataList[i].initMessage();
            }
		}
		return _AllTrackDataList;
	}
	/// <summary>
	///  按指定id返回赛道数据或抛出异常
	/// </summary>
	public static TrackData getTrackDataById(int idValue) 
    {
        // Fills the cache if needed; the linear scan returns the first track with a matching id,
        // so a duplicate id resolves to the earlier row.
        getBaseTrackDataList();
        
		for (int i = 0; i < _AllTrackDataList.Count; i++) 
		{
			if (_AllTrackDataList[i].id == idValue)
			{
				return _AllTrackDataList[i];
			}
		}
		string str = "赛道表中id值为" + idValue + "不存在";
		// An unknown id throws UnityException rather than returning null.
		throw new UnityException (str);
	}

	/// <summary>
	/// 读取赛道对应的警车等等信息
	/// </summary>
	public void initMessage()
	{
        // A fresh list replaces any earlier one, so calling initMessage twice does not duplicate
        // entries.
        trackPoliceCarDataList = new List<TrackPoliceCarData>();
        
		List<TrackPoliceCarData> allList = TrackPoliceCarDataHelper.getAllTrackPoliceCarDataList();
		for (int i = 0; i < allList.Count; ++i)
		{
			if (allList [i].map_id == this.id)
				this.trackPoliceCarDataList.Add (allList [i]);
		}

    }

    /// <summary>
    /// 读取表中各部分数据量是否不对停止游戏进程
    /// </summary>
    public void checkTrackDataMessage()
    {
        // Each failed check logs through ToolsUtil.debugLog and then throws, so only the first
        // mismatch is reported; a null array throws NullReferenceException instead.
        if (checkPointIndexArray.Length != checkPointNumber)
        {
            string msg = "赛道表中id值为" + this.id + "的检测点数checkPointNumber="
                + checkPointNumber + "和检测点数组checkPointIndexArray.Length" + checkPointIndexArray.Length + "不对";
            ToolsUtil.debugLog(msg);
            throw new UnityException(msg);
        }
        if (checkPointAddTime.Length != checkPointNumber)
        {
            string msg = "赛道表中id值为" + this.id + "的检测点数checkPointNumber="
                + checkPointNumber + "和检测点时间数组checkPointAddTime.Length" + checkPointAddTime.Length + "不对";
            ToolsUtil.debugLog(msg);
            throw new UnityException(msg);
        }
        if (unUseAreaNumber != unUseAreaPointArray.Length)
        {
            string msg = "赛道表中id值为" + this.id + "的不可用区域数unUseAreaNumber="
                + unUseAreaNumber + "和不可用区域数组unUseAreaPointArray.Length=" + unUseAreaPointArray.Length + "不对";
            ToolsUtil.debugLog(msg);
            throw new UnityException();
        }
        if (coinIndexArray.Length != coinStyle.Length)
        {
            string msg = "赛道表中id值为" + this.id + "的金币点coinIndexArray="
                + coinIndexArray.Length + "和金币摆放方式数组coinStyle.Length=" + coinStyle.Length + "不对";
            ToolsUtil.debugLog(msg);
            throw new UnityException();
        }
        if (nitroIndexArray.Length != nitroStyle.Length)
        {
            string msg = "赛道表中id值为" + this.id + "的氮气点nitroIndexArray="
                + nitroIndexArray.Length + "和氮气摆放方式数组nitroStyle.Length=" + nitroStyle.Length + "不对";
            ToolsUtil.debugLog(msg);
            throw new UnityException();
        }


    }

}
