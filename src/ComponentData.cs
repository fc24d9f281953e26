/*
 * Models a vehicle component by joining two SQLite stores. Static definitions come from the 部件
 * table in database.db and are held in a lazily filled static cache. Owned items come from the 部件
 * table in userdatabase.db, read as encrypted. A user row supplies only id, baseId,
 * componentStrongLevel and isUsed. initUserMessage clones the cached definition for that baseId
 * and overlays those values, so every user-facing object carries the full definition. Writes go
 * back through SQLiteUserHelper keyed by the user row id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComponentData
{
    public int id;

    public string componentName;

    public int componentType;

    public bool componentIsTop;

    public int componentGradeToId;

    public int componentStrongLevel;

    public int componentStrongTotalLevel;

    public int[] componentAttributeID;

    /// <summary>
    /// One row per strengthening level, indexed by componentStrongLevel - 1. Each row holds one
    /// value per entry of componentAttributeID, as checekComponentDataMessage enforces.
    /// </summary>
    public float[][] componentAttribute;

    public int[] componentStrongTokenID;

    public int[] componentStrongConsume;

    public int[] componentLevelUpID;

    public int[] componentLevelUpConsume;
	
	public int[] getedComponentLevelUpConsume;

    public int componentSaleTokenID;

    public int componentSalePrice;

	public float starLevel;
	
	public float levelNumber;

    public string componentDescript;

    public bool isUsed;

	/// <summary>
	/// Id of the definition row that a user item points at; it is the only link between a user row
	/// and the base table.
	/// </summary>
	public int baseId;
	
	/// <summary>
	/// MemberwiseClone is shallow: scalar fields are copied, but the clone shares every array,
	/// componentAttribute included, with the cached definition. Writing into those arrays therefore
	/// changes the cache.
	/// </summary>
	public ComponentData Clone()
	{
		return (ComponentData)this.MemberwiseClone();
	}
	
	public override string ToString ()
	{
		return "id=" + id + ",componentName=" + componentName +
			",componentDescript=" + componentDescript +
			",componentType=" + componentType +
			",componentIsTop=" + componentIsTop +
			",componentGradeToId=" + componentGradeToId +
			",componentStrongLevel=" + componentStrongLevel +
			",componentStrongTotalLevel=" + componentStrongTotalLevel +
			",componentAttributeID=" + ToolsUtil.paresObjectArrayToString(componentAttributeID) +
			",componentAttribute=" + ToolsUtil.paresObjectArraysToString(componentAttribute) + 
			",componentStrongTokenID=" + ToolsUtil.paresObjectArrayToString(componentStrongTokenID) +
			",componentStrongConsume=" + ToolsUtil.paresObjectArrayToString(componentStrongConsume) +
			",componentLevelUpID=" + ToolsUtil.paresObjectArrayToString(componentLevelUpID) +
			",componentLevelUpConsume=" + ToolsUtil.paresObjectArrayToString(componentLevelUpConsume) +
			",componentSaleTokenID=" + componentSaleTokenID +
			",componentSalePrice=" + componentSalePrice +
			",starLevel=" + starLevel + 
			",levelNumber=" + levelNumber +
			",isUsed=" + isUsed;
	}
	
	/// <summary>
	/// Filled by the first getBaseComponentDataList call and then kept for the life of the process,
	/// so later changes to the base table are not picked up.
	/// </summary>
	private static List<ComponentData> baseComponentDataList;
	
	/**
	 * 获取原始的零件
	 * */
	public static List<ComponentData> getBaseComponentDataList()
	{
        if (baseComponentDataList == null)
        {
            SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");
            List<ComponentData> _baseComponentDataList = ToolsUtil.parseDataTableToList(new ComponentData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqliteHelper.ReadFullTable("部件")));
			sqliteHelper.CloseConnection();
			baseComponentDataList = _baseComponentDataList;
        }
		
		return baseComponentDataList;
		
	}
	
	/**
	 * 通过id获取原始的零件
	 * */
	public static ComponentData getBaseComponentDataById(int componentId)
	{
		// Linear scan of the cache. It returns a clone so the caller may set id, strong level and
		// isUsed without touching the cached definition, and returns null when no definition has
		// this id.
		List<ComponentData> baseComponentDataList = getBaseComponentDataList();
		for(int i=0;i<baseComponentDataList.Count;i++)
		{
			ComponentData componentData = baseComponentDataList[i];
			if(componentData.id==componentId)
			{
				return componentData.Clone();
			}
		}
		
		return null;
	}
	
	/**
	 * 获取所有用户的部件
	 * */
	public static List<ComponentData> getAllUserComponentDataList()
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		
		// The true flag marks this user table as encrypted; it is the same parameter that
		// DataBaseControllerHelper sets from isEncrypt.
		List<ComponentData> allUserComponentDataList = ToolsUtil.parseDataTableToList(new ComponentData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqlHelper.ReadFullTable("部件"),true));

        for (int i = 0; i < allUserComponentDataList.Count; i++)
		{
			ComponentData baseComponentData = allUserComponentDataList[i];
			
			// Each raw row is replaced by a merged object. A baseId with no definition makes
			// initUserMessage fail on the null lookup result.
			allUserComponentDataList[i] = initUserMessage(baseComponentData);;
		}
					
		sqlHelper.CloseConnection();
		return allUserComponentDataList;
	}
	
	private static ComponentData initUserMessage(ComponentData componentData)
	{
		// Only the three fields below come from the user row; every other field, baseId included,
		// comes from the definition clone.
		ComponentData baseComponentData = getBaseComponentDataById(componentData.baseId);
		baseComponentData.id = componentData.id;
		baseComponentData.componentStrongLevel = componentData.componentStrongLevel;
		baseComponentData.isUsed = componentData.isUsed;
		
		return baseComponentData;
	}
	
	/**
	 * 通过id获取用户的部件
	 * */
	public static ComponentData getUserComponentDataById(int componentId)
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		List<ComponentData> componentDataList = ToolsUtil.parseDataTableToList(new ComponentData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqlHelper.ReadTableById("部件",componentId.ToString()),true));

        // An id with no user row makes this index throw.
        ComponentData componentData = componentDataList[0];
		
		ComponentData updateComponentData = initUserMessage(componentData);;
		
		sqlHelper.CloseConnection();
		
		return updateComponentData; 
	}
	
	/**
	 * 删除用户的信息
	 * */
	public void deleteCompontMessage()
	{
		
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		string[] key =  new string[]{"id"};
		string[] value = new string[]{this.id.ToString()};
		string[] operation = new string[]{"="};
		// this.id is a user row id only for objects returned by the user reads above; on a base
		// clone it holds the definition id instead.
		sqlHelper.DeleteValuesAND("部件",key,operation,value);
		sqlHelper.CloseConnection();
	}
	
	/**
	 * 通过componentGradeToId得到升级后的装置信息
	 * */
	public static ComponentData getUpComponentData(int gradeToId)
	{
		SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");
		// Reads straight from the database and bypasses the cache, so the returned object is not
		// shared with it. It carries definition values only, with no user fields merged.
		List<ComponentData> componentDataList  = ToolsUtil.parseDataTableToList(new ComponentData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqliteHelper.ReadTableById("部件", gradeToId.ToString())));
        sqliteHelper.CloseConnection();
        if (componentDataList.Count > 0)
        {
            return componentDataList[0];
        }
        else
            throw new UnityException("基础数据表中id值为" + gradeToId + "的值不存在");
	}
	
	
	/**
	 * 获取改装备的当前强化效果的值
	 * */
	public float getComponentPower()
	{
		float componentPow = 0;
		// Takes the first value of the current strengthening row, that is, the value for
		// componentAttributeID[0].
		componentPow = this.getStrongAttribute()[0];
		return componentPow;
	}
	
	/**
	 * 获取部件当前强化等级对应的强化结果值
	 **/
	public float[] getStrongAttribute()
	{
		// componentStrongLevel is 1-based. With componentStrongTotalLevel 5 the array has 6 rows:
		// level 1 reads row 0 and level 6 reads row 5. A level of 0 indexes -1 and throws.
		return this.componentAttribute[this.componentStrongLevel-1];
	}
	
	/**
	 * 获取部件最大强化等级对应的强化结果值
	 **/
	public float[] getMaxStrongAttribute()
	{
		// The last row, which under the checked layout is
		// componentAttribute[componentStrongTotalLevel].
		return this.componentAttribute[this.componentAttribute.Length-1];
	}
	
	/**调整数据库需要传入最新数据*/
	public ComponentData updataComponentMessage( ComponentData upComponentData)
	{
		// Mutates the argument: it takes over this object's user id, then its baseId, strong level
		// and isUsed overwrite the stored row with that id. The same object is returned, so an
		// upgrade to another definition keeps the same user row.
		upComponentData.id = this.id;
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
        string[] key = new string[] { "baseId", "componentStrongLevel", "isUsed"};
        // bool.ToString gives "True" or "False", the same form addComponentMessage stores.
        string[] value = new string[] {  upComponentData.baseId.ToString(), upComponentData.componentStrongLevel.ToString(), upComponentData.isUsed.ToString() };
		sqlHelper.UpdateEncryptValuesByIdValue("部件",key,value,upComponentData.id.ToString());
		sqlHelper.CloseConnection();
		return upComponentData;
	}
	
	/**
	 * 添加装备
	 **/
	public static void addComponentMessage(ComponentData componentData,int addComponentNum,bool isForceAddComponent)
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper("userdatabase.db");
		string[] key =  new string[]{"baseId","componentStrongLevel","isUsed"};
        string[] value = new string[] { componentData.baseId.ToString(), componentData.componentStrongLevel.ToString(), componentData.isUsed.ToString() };
		// Forced adds insert addComponentNum rows with no capacity check.
		if(isForceAddComponent)
		{
			for(int i=0;i<addComponentNum;i++)
			sqlHelper.InsertValuesIdAutoIncrement("部件",key,value);
		}else
		{
            
			for(int i=0;i<addComponentNum;i++)
			{
				// Capacity is rechecked before each insert by reloading every owned component and
				// the user's packCapacity. With capacity 50, 48 owned and 5 to add, two rows go
				// in; the third pass shows the PACKFULL toast and the loop stops.
				List<ComponentData> userComponentList = getAllUserComponentDataList();
				UserHelper userHelper = new UserHelper();
				userHelper.initUserMessage();
				if(userComponentList.Count>= userHelper.packCapacity)
				{
					ToolsUtil.pushToast(MyLocalization.getMessageByKey("PACKFULL",Language.chinese));
					break;
				}else
				{
					sqlHelper.InsertValuesIdAutoIncrement("部件",key,value);
				}
			}
			
		}
		sqlHelper.CloseConnection();
	}
	
	/**检查部件的数据*/
	public void checekComponentDataMessage()
	{
		// The checks run in order, and the first mismatch is logged and thrown as a
		// UnityException. A definition that passes all four has componentStrongTotalLevel token
		// entries and componentStrongTotalLevel + 1 attribute rows, each as long as
		// componentAttributeID.
		if(this.componentLevelUpID.Length !=this.componentLevelUpConsume.Length )
		{
			string message = "部件表id值为"+id+"的架构升级物品ID数组componentLevelUpID.Length="+this.componentLevelUpID.Length+"与架构升级消耗数组componentLevelUpConsume.Length="+this.componentLevelUpConsume.Length+"长度不一致"; 
			ToolsUtil.debugLog(message);
			throw new UnityException(message);
		}
		
		if(componentStrongTotalLevel!=this.componentStrongTokenID.Length)
		{
			string message = "部件表id值为"+id+"的强化总次数componentStrongTotalLevel="+componentStrongTotalLevel+"与强化消耗数组长度componentStrongTokenID.length="+this.componentStrongTokenID.Length+"不一致";
			ToolsUtil.debugLog(message);
			throw new UnityException(message);
		}
		
		if(componentStrongTotalLevel+1!=this.componentAttribute.Length)
		{
			string message = "部件表id值为"+id+"的强化总次数componentStrongTotalLevel="+componentStrongTotalLevel+"与强化属性数组componentAttribute.length="+this.componentAttribute.Length+"长度不一致";
			ToolsUtil.debugLog(message);
			throw new UnityException(message);
		}
		
		for(int i=0;i<this.componentAttribute.Length;i++)
		{
			if(componentAttribute[i].Length!=this.componentAttributeID.Length)
			{
				string message =  "部件表id值为"+id+"的强化id数组componentAttribute["+i+"]="+componentAttribute[i].Length+"与强化属性数组componentAttributeID.Length="+this.componentAttributeID.Length+"长度不一致";
				ToolsUtil.debugLog(message);
				throw new UnityException(message);
			}
		}	
	}
}
