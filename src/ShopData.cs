/*
 * Describes one shop entry and loads the whole list from the 商城 table of database.db once, keeping
 * it in a static cache.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;
public class ShopData
{
    public int id;
    public string goodsKey;
    public string goodsName;
    /// <summary>
    /// goodsNums and goodsType are parallel arrays; ShopSlot reads entry i of each as an amount and
    /// its type.
    /// </summary>
    public int[] goodsNums;
    public int[] goodsType;
    public bool isActivePackage;
    public int orderSortValue;
    public int goodsPrice;
    public int goodsPriceTokenId;

    public string ToString()
    {
        return "id=" + this.id + ",goodsKey=" + this.goodsKey +
            ",goodsName=" + this.goodsName + ",goodsNums=" + ToolsUtil.paresObjectArrayToString<int>(this.goodsNums) + 
            ",goodsType="+ToolsUtil.paresObjectArrayToString<int>(this.goodsType)+",goodsPrice="+this.goodsPrice
            +",goodsPriceTokenId="+this.goodsPriceTokenId;
    }

    private static List<ShopData> baseShopDataList;

    public static List<ShopData> getAllShopDataList()
    {
        // The table is read only on the first call; later calls return the same list instance, so
        // changes to it are seen by every caller.
        if (baseShopDataList == null)
        {
            SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");

            SqliteDataReader sqlDataReader = sqliteHelper.ReadFullTable("商城");
            DataTable dataTable = ToolsUtil.paresSqliteDataReaderToDataTable(sqlDataReader, false);
            baseShopDataList = ToolsUtil.parseDataTableToList<ShopData>(new ShopData(), dataTable);
            sqliteHelper.CloseConnection();
            // Sorted ascending by ToolsUtil before caching, so every caller gets the sorted order.
            baseShopDataList = ToolsUtil.SortShopDataList_Asc(baseShopDataList);
        }
        return baseShopDataList;
    }

    public static void shortAllShopDataList()
    {
    }
}
