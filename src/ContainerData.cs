/*
 * Holds the rows of the 运货码头 table in database.db. They are loaded into a static list on the first
 * getAllContainerDataList call, and that same shared list is returned afterwards.
 */
using System.Collections.Generic;
using UnityEngine;


public class ContainerData
{
	public int id;

	public int containerType;
	
	public string containerName;
	
	public string containerDescription;
	
	public int[] containerIds;
	
	public float[] containerPows;
	
	public int[] containerRewardTotalNum;
	
	public int containerPrice;
	
	public int containerMorePrice;

    public int containerPriceToken;

    public int containerFreeTime;
	
	/// <summary>
	/// Declared without override, so it hides object.ToString and runs only through a
	/// ContainerData-typed reference. It leaves out containerRewardTotalNum, containerPriceToken
	/// and containerFreeTime.
	/// </summary>
	public string ToString()
	{
		return  "id=" + id +",containerType=" + containerType +
		  ",containerName=" + containerName +
			",containerDescription=" + containerDescription +
			",containerIds=" + ToolsUtil.paresObjectArrayToString(containerIds) +
			",containerPows=" + ToolsUtil.paresObjectArrayToString(containerPows) +
			",containerPrice=" + containerPrice +
			",containerMorePrice=" + containerMorePrice;
	}


    private static List<ContainerData> _allContainerDataList = null;

    public static List<ContainerData> getAllContainerDataList()
    {
        if (_allContainerDataList == null)
        {
            SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");
            _allContainerDataList = ToolsUtil.parseDataTableToList(new ContainerData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqliteHelper.ReadFullTable("运货码头")));
            sqliteHelper.CloseConnection();
        }

        return _allContainerDataList;
    }
}
