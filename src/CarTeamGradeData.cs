/*
 * Reads team grade rows (level, required grade, gold and diamond rewards) from the 车队等级 table of
 * database.db and maps each row onto a CarTeamGradeData through ToolsUtil. Each lookup opens its
 * own SQLiteHelper and closes it before returning, so nothing is cached between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarTeamGradeData
{

    /// <summary>
    /// Highest level that has a row; getCarTeamGradeDataByLevelNumber maps any larger level onto
    /// it.
    /// </summary>
    public const int TOPLEVEL = 100;

    public int id;

    public int level;

    public int needGrade;

    public int rewardGold;

    public int rewardDiamond;

    public static List<CarTeamGradeData> getAllCarTeamGradeDataList()
    {
        SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");
        List<CarTeamGradeData> carTeamgradeDataList = ToolsUtil.parseDataTableToList(new CarTeamGradeData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqliteHelper.ReadFullTable("车队等级")));
        sqliteHelper.CloseConnection();
        return carTeamgradeDataList;
    }

    /// <summary>
    /// Clamps only from above, so 150 is queried as 100. A level of 0 or below is queried as given,
    /// and if no row matches it ends in the UnityException below. If several rows share a level,
    /// the first one returned is used.
    /// </summary>
    public static CarTeamGradeData getCarTeamGradeDataByLevelNumber(int currentlevel)
    {
        if (currentlevel > TOPLEVEL)
            currentlevel = TOPLEVEL;
        SQLiteHelper sqliteHelper = new SQLiteHelper("database.db");
        string[] key = new string[] { "level" };
        string[] operation = new string[] { "=" };
        string[] value = new string[] { currentlevel.ToString() };

        List<CarTeamGradeData> carTeamgradeDataList = ToolsUtil.parseDataTableToList(new CarTeamGradeData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqliteHelper.ReadTable("车队等级", key, operation, value)));
        sqliteHelper.CloseConnection();
        if (carTeamgradeDataList.Count > 0)
        {
            return carTeamgradeDataList[0];
        }
        else
        {
            throw new UnityException(currentlevel + "等级数据错误！");
        }
    }
}
