/*
 * Models parts from two stores. Definitions come from the 零件 table of database.db and are cached
 * in a static list. Owned parts come from the 零件 table of userdatabase.db and store only an id and
 * a baseId. User reads turn each stored row into a clone of its definition that carries the user
 * id. Filtered queries either query the database with a where clause or filter the merged list in
 * memory. Inserts respect pack capacity unless forced.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Mono.Data.Sqlite;

public class PartData
{
	public int id;
	
	public int baseId;
	
	public string partName;
	
	public int partType;  // 部件类型，比如引擎、外壳、前轮
	
	/// <summary>
	/// Each entry is a pair [chapter, small level number] naming a level the part drops from;
	/// checekPartDataMessage reads indices 0 and 1.
	/// </summary>
	public int[][] partGetChapterLevels;  // 获取方式
	
	public int partStarLevel;
	
	public int partSaleTokenID;
	
	public int partSalePrice;
	
	public override string ToString ()
	{
		return "id=" + id +",partName=" + partName 
			+ ",partType=" + partType
			+ ",componentGetWay=" + ToolsUtil.paresObjectArraysToString(partGetChapterLevels)
			+ ",partStarLevel=" + partStarLevel 
			+ ",partSaleTokenID=" + partSaleTokenID 
			+ ",partSalePrice=" + partSalePrice
			+ ",baseId=" + baseId;
	}
	
    /// <summary>
    /// Shallow copy, so partGetChapterLevels stays shared with the cached definition.
    /// </summary>
    public PartData Clone()
    {
       return (PartData)this.MemberwiseClone();
    }
	
	/// <summary>
	/// Loaded by the first parameterless getPartDataBaseList call and kept for the life of the
	/// process.
	/// </summary>
	private static List<PartData> _basePartDataList = null;
	
	public const int BLUEPRINTCOMMON = 5; // 通用零件的图纸（5）
    public const int BLUEPRINTSPECIAL = 4; // 特殊部件的图纸（4）
	
	/*
	 * 获取基础部件数据偶列表
	 * */
	public static List<PartData> getPartDataBaseList()
	{
		DateTime start = System.DateTime.Now;
		if ( _basePartDataList == null)
		{
			SQLiteHelper sqlHelper = new SQLiteHelper("database.db");
			List<PartData> baseList = ToolsUtil.parseDataTableToList(new PartData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqlHelper.ReadFullTable("零件")));
			
			sqlHelper.CloseConnection();
			// The load time is logged only when the table is actually read, not on cache hits.
			ToolsUtil.debugLog("@#$ getPartDataBaseList passtime=" + (System.DateTime.Now - start).TotalMilliseconds);
			_basePartDataList = baseList;
		}
		
		return _basePartDataList;
	}
	
	/**
	 * 通过id获取原始的零件
	 * */
	public static PartData getBasePartDataById(int partId)
	{
		// Returns a clone so callers can set id without changing the cache, or null when no
		// definition matches.
		List<PartData> baseComponentDataList = getPartDataBaseList();
		for(int i=0;i<baseComponentDataList.Count;i++)
		{
			PartData componentData = baseComponentDataList[i];
			if(componentData.id == partId)
				return componentData.Clone();
		}
		
		return null;
	}
	
	/*
	 * 获取基础部件数据偶列表
	 * */
	public static List<PartData> getPartDataBaseList(int needpartType)
	{
		DateTime start = System.DateTime.Now;
		SQLiteHelper sqlHelper = new SQLiteHelper("database.db");
		
		string[] key = new string[]{"partType"};
		
		string[] operation = new string[]{"="};
		
		string[] value = new string[]{needpartType.ToString()};
		
		List<PartData> baseList = ToolsUtil.parseDataTableToList(new PartData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqlHelper.ReadTable("零件",key,operation,value)));
		
		sqlHelper.CloseConnection();
		
		ToolsUtil.debugLog("@#$ getPartDataBaseList passtime=" + (System.DateTime.Now - start).TotalMilliseconds);
		return baseList;
	}
	
	public static List<PartData> getAllUserPartDataList()
	{
		DateTime start = System.DateTime.Now;
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		
		// Read as encrypted user data; each row carries only the auto-increment id and the baseId
		// stored by addPartDataMessage.
		List<PartData> allUserList = ToolsUtil.parseDataTableToList(new PartData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqlHelper.ReadFullTable("零件"),true));

        for (int i = 0; i < allUserList.Count; i++)
        {
            PartData userBasePart = allUserList[i];
            // A baseId without a definition yields null here, and setting id on it then throws.
            PartData basePart = getBasePartDataById(userBasePart.baseId);
            // The clone keeps every definition field but takes the user row id, which the delete
            // methods need.
            basePart.id = userBasePart.id;
            allUserList[i] = basePart;
        }
		
		sqlHelper.CloseConnection();
		ToolsUtil.debugLog("@#$ getAllUserPartDataList passtime=" + (System.DateTime.Now - start).TotalMilliseconds);
		return allUserList;
	}
	
	/// <summary>
	/// Matches the encrypted baseId with like and decrypts, as the other user reads do; rows come back
	/// not merged with base data.
	/// </summary>
	public static List<PartData> getAllUserPartDataByBaseId(int baseId)
	{
		DateTime start = System.DateTime.Now;
		
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		
		string[] key = new string[]{"baseId"};
		string[] operation = new string[]{"like"};
		string[] value = new string[]{ToolsUtil.MD5EncryptString(baseId.ToString(), ToolsUtil.getMD5KeyString("userdatabase.db", false))};
		
		List<PartData> list = ToolsUtil.parseDataTableToList(new PartData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqlHelper.ReadTable("零件",key,operation,value),true));
		
		sqlHelper.CloseConnection();
		
		return list;
	}
	
	public static List<PartData> getPartDataUserList(int needpartType)
	{
		DateTime start = System.DateTime.Now;
		List<PartData> userList = new List<PartData>();

		List<PartData>  allUserPartList = getAllUserPartDataList();
		
		// Filters the merged list in memory, so each call first reloads and merges every owned
		// part.
		foreach (PartData pd in allUserPartList)
		{
			if (pd.partType == needpartType)
				userList.Add(pd);
		}
		
		ToolsUtil.debugLog("@#$ getPartDataUserList passtime=" + (System.DateTime.Now - start).TotalMilliseconds);
		return userList;
	}
	
	 /**
	 * 删除用户的部件信息
	 * */
	public static void deleteUserPartDataMessageById(int partId)
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		string[] key =  new string[]{"id"};
		string[] operation = new string[]{"="};
		string[] value = new string[]{partId.ToString()};
		// partId must be a user row id, as carried by the objects from getAllUserPartDataList.
		sqlHelper.DeleteValuesAND("零件",key,operation,value);
		sqlHelper.CloseConnection();
	}
	
	/**
	 * 删除用户的部件信息集
	 * */
	public static void deleteUserPartDataMessageByIds(int[] partIds)
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		// Builds one id = clause per id and joins them with OR, so {4, 9} deletes rows 4 and 9 in
		// a single call.
		string[] key =  new string[partIds.Length];
		string[] operation = new string[partIds.Length];
		string[] value = new string[partIds.Length];
		for(int i=0;i<partIds.Length;i++)
		{
		 	key[i] = "id";
			operation[i] = "=";
			value[i] = partIds[i].ToString();
		}
		
		sqlHelper.DeleteValuesOR("零件",key,operation,value);
		sqlHelper.CloseConnection();
	}
	
	/**
	 * 增加用户零件
	 * */
	public static void addPartDataMessage(PartData  partData,int addPartNum ,bool isForceAddPart)
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		string[] key =  new string[]{"baseId"};
		string[] operation = new string[]{"="};
		string[] value = new string[]{partData.baseId.ToString()};
		// Forced adds skip the capacity check and insert addPartNum rows, each holding only baseId
		// plus an auto-increment id.
		if(isForceAddPart)
		{
			for(int i=0;i<addPartNum;i++)
			sqlHelper.InsertValuesIdAutoIncrement("零件",key,value);
		}else
		{
            
			for(int i=0;i<addPartNum;i++)
			{
				// The owned part count and packCapacity are reloaded before every insert. The
				// first time the count reaches capacity, the PACKFULL toast shows and the
				// remaining adds are dropped.
				List<PartData> userPartList = getAllUserPartDataList();
				UserHelper userHelper = new UserHelper();
				userHelper.initUserMessage();
				if(userPartList.Count>= userHelper.packCapacity)
				{
					ToolsUtil.pushToast(MyLocalization.getMessageByKey("PACKFULL",Language.chinese));
					break;
				}else
				{
					sqlHelper.InsertValuesIdAutoIncrement("零件",key,value);
				}
			}
			
		}
		sqlHelper.CloseConnection();
	}
	
	/// <summary>
	/// Each drop source must name a base level with the same chapter and level number minus one
	/// whose TurnCardID holds this id; otherwise it throws.
	/// </summary>
	public void checekPartDataMessage()
	{
		// 检查新添加的装配点
		List<LevelData> baseLevelDataList = LevelDataHelper.getLevelDataList(0, "基础关卡");
		// For each source, the inner loop breaks on the first matching level. It throws only when
		// the last level also fails, and an empty level list means nothing is checked. For
		// example, source [3, 2] needs a level with LevelChapter 3, levelSmallNum 1 and this id in
		// TurnCardID.
		for(int i=0;i<this.partGetChapterLevels.Length;i++)
		{
			for(int j=0;j<baseLevelDataList.Count;j++)
			{
				LevelData levelDate = baseLevelDataList[j];
				int mChapterId = this.partGetChapterLevels[i][0]; // 获取目标关卡的章数
				int mLevelSmallNum = this.partGetChapterLevels[i][1]; // 获取目标关卡的小关数
				if(levelDate.LevelChapter==mChapterId 
				   && levelDate.levelSmallNum==mLevelSmallNum - 1
				   && Array.IndexOf(levelDate.TurnCardID, this.id) >= 0)
				{
					break;
				}else 
				{
					if(j==baseLevelDataList.Count-1)
					{
						string message = "零件表中id值为"+id+"的掉落途径中关卡"+mChapterId+"_"+mLevelSmallNum+"中不存在，curLevelData.TurnCardID="+ToolsUtil.paresObjectArrayToString(levelDate.TurnCardID);
						ToolsUtil.debugLog(message);
						throw new UnityException(message);
					}
				}
			}
		}
	}
	
}
