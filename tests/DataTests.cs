/*
 * Integration tests of the game's storage. Each test gets an empty data folder from Game.Fresh,
 * launches the program on it with Game.Launch, and then reads and writes the player's SQLite
 * database through UserHelper, SQLiteUserHelper and ToolsUtil. Together they cover the
 * first-launch copy, the version check that decides whether shipped data is merged again, the
 * encryption of stored values, and the conversion of query results and DataTables into objects.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void FirstLaunchCopiesMergesAndReachesTheMainScreenAndTheSecondDoesNotMerge()
	{
		string data = Game.Fresh();
		Game.Launch(data);
		Assert.Equal("MainScreen", Application.loadedLevelName);
		// The shipped database now sits in the data folder, and the temporary database used while
		// merging has been removed.
		Assert.True(File.Exists(Path.Combine(data, "database.db")));
		Assert.False(File.Exists(Path.Combine(data, "usertempraryDataBaseName.db")));
		UserHelper user = new UserHelper();
		user.initUserMessage();
		Assert.Equal(5000, user.goldNumber);
		Assert.Equal("新手车队", user.carTeamName);
		// Straight after a first launch the stored version row matches the running build, so
		// isNeedToUpdate reports no merge pending.
		Assert.False(DataBaseControllerHelper.isNeedToUpdate(ToolsUtil.getVserionName(), ToolsUtil.getVserionCode() + "", new SQLiteUserHelper("userdatabase.db"), true));
		// The player's values are stored encrypted and read back plain.
		SQLiteUserHelper db = new SQLiteUserHelper("userdatabase.db");
		// With the flag false, values come back as stored, so the gold cell differs from the plain
		// 5000.
		DataTable raw = ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadFullTable("用户"), false);
		Assert.NotEqual("5000", raw.Rows[0]["goldNumber"].ToString());
		DataTable plain = ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadDecryptTableById("用户", "1"), true);
		Assert.Equal("5000", plain.Rows[0]["goldNumber"].ToString());
		db.CloseConnection();

		// The second launch on the same folder must leave the saved 1234 untouched.
		user.goldNumber = 1234;
		user.saveUserMessage(false);
		Game.Launch(data);
		Assert.Equal("MainScreen", Application.loadedLevelName);
		user = new UserHelper();
		user.initUserMessage();
		Assert.Equal(1234, user.goldNumber);
	}

	[Fact]
	public void AnOlderVersionRowMergesTheShippedDataAndKeepsThePlayersRows()
	{
		string data = Game.Fresh();
		Game.Launch(data);
		SQLiteUserHelper db = new SQLiteUserHelper("userdatabase.db");
		// Changing the player's values and setting the version row (id 0) to code 0 makes the
		// stored data look older than the build. Each returned result is closed before the
		// connection is.
		db.UpdateEncryptValuesById("用户", new[] { "goldNumber", "carTeamName" }, new[] { "777", "闪电" }, "1").Close();
		db.UpdateEncryptValuesById("版本", new[] { "versioncode" }, new[] { "0" }, "0").Close();
		// The older version had no integral column; the merge adds it.
		db.ExecuteQuery("ALTER TABLE 用户 DROP COLUMN integral").Close();
		db.CloseConnection();
		Assert.True(DataBaseControllerHelper.isNeedToUpdate(ToolsUtil.getVserionName(), ToolsUtil.getVserionCode() + "", new SQLiteUserHelper("userdatabase.db"), true));

		Game.Launch(data);
		Assert.Equal("MainScreen", Application.loadedLevelName);
		// After the merging launch the version row is current again, and the player's gold and
		// team name have survived.
		Assert.False(DataBaseControllerHelper.isNeedToUpdate(ToolsUtil.getVserionName(), ToolsUtil.getVserionCode() + "", new SQLiteUserHelper("userdatabase.db"), true));
		UserHelper user = new UserHelper();
		user.initUserMessage();
		Assert.Equal(777, user.goldNumber);
		Assert.Equal("闪电", user.carTeamName);
	}

	[Fact]
	public void SavingThePlayerKeepsTheVipDays()
	{
		string data = Game.Fresh();
		Game.Launch(data);
		UserHelper user = new UserHelper();
		user.initUserMessage();
		user.vipDayCount = 30;
		user.vipLastDayTime = "2026-12-31";
		// A second helper that loads afterwards and saves without changes must not reset the VIP
		// fields that the first one saved.
		user.saveUserMessage(false);
		UserHelper other = new UserHelper();
		other.initUserMessage();
		other.saveUserMessage(false);
		UserHelper again = new UserHelper();
		again.initUserMessage();
		Assert.Equal(30, again.vipDayCount);
		Assert.Equal("2026-12-31", again.vipLastDayTime);
	}

	[Fact]
	public void TheEncryptedReadsWritesAndDeletesFindTheRowsByTheirPlainValues()
	{
		Game.Launch(Game.Fresh());
		SQLiteUserHelper db = new SQLiteUserHelper("userdatabase.db");
		// Conditions take plain values as column, operator and value arrays matched by index, and
		// the encrypted row is still found.
		DataTable user = ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadDecryptTable("用户", new[] { "id" }, new[] { "=" }, new[] { "1" }), true);
		Assert.Equal("5000", user.Rows[0]["goldNumber"].ToString());
		user = ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadDecryptTable("用户", new[] { "goldNumber" }, new[] { "id", "carTeamName" }, new[] { "=", "=" }, new[] { "1", "新手车队" }), true);
		Assert.Equal("5000", user.Rows[0]["goldNumber"].ToString());
		db.UpdateEncryptValues("用户", new[] { "goldNumber" }, new[] { "4321" }, "id", "=", "1").Close();
		// The version table starts with the single row of id 0, so inserting ids 1 and 2 makes
		// three rows.
		db.InsertEncryptValues("版本", new[] { "1", "0.9", "9" }).Close();
		db.InsertEncryptValues("版本", new[] { "2", "0.8", "8" }).Close();
		// Both AND conditions match only row 1, which leaves two rows.
		db.DeleteEncryptValuesAND("版本", new[] { "id", "version" }, new[] { "=", "=" }, new[] { "1", "0.9" }).Close();
		Assert.Equal(2, ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadFullTable("版本")).Rows.Count);
		// With OR, id 2 matches a row and id 3 matches none, so only row 2 is deleted and row 0 is
		// left alone.
		db.DeleteEncryptValuesOR("版本", new[] { "id", "id" }, new[] { "=", "=" }, new[] { "2", "3" }).Close();
		DataTable version = ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadFullTable("版本"), true);
		Assert.Equal("0", version.Rows[0]["id"].ToString());
		Assert.Equal(1, version.Rows.Count);
		db.CloseConnection();
		UserHelper player = new UserHelper();
		player.initUserMessage();
		Assert.Equal(4321, player.goldNumber);
	}

	/// <summary>
	/// Target type for parseDataTableToList. Its one jagged field is read from text that splits the
	/// outer arrays on '|' and the inner items on ','.
	/// </summary>
	class Route
	{
		public string[][] stops = null;
	}

	[Fact]
	public void TablesLoadNullsAndJaggedTextAndObjectsWithNullFieldsSave()
	{
		Game.Launch(Game.Fresh());
		// A row with an unset string field saves, the null stored as empty text.
		ToolsUtil.insertEncryptMessageToDataBase(new DataBaseControllerHelper { id = 1, version = "0.9" }, new SQLiteUserHelper("userdatabase.db"), "版本");
		SQLiteUserHelper db = new SQLiteUserHelper("userdatabase.db");
		DataTable version = ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadDecryptTableById("版本", "1"), true);
		Assert.Equal("0.9", version.Rows[0]["version"].ToString());
		Assert.Equal("", version.Rows[0]["versioncode"].ToString());
		db.CloseConnection();
		// A null in an integer column loads.
		SQLiteHelper baseDb = new SQLiteHelper("database.db");
		// The level-2 row's rewardDiamond is set to NULL directly in the shipped database. It
		// loads as 0, rewardGold is unaffected, and all 100 levels still load.
		baseDb.ExecuteQuery("UPDATE 车队等级 SET rewardDiamond = NULL WHERE level = 2").Close();
		baseDb.CloseConnection();
		CarTeamGradeData level2 = CarTeamGradeData.getCarTeamGradeDataByLevelNumber(2);
		Assert.Equal(1000, level2.rewardGold);
		Assert.Equal(0, level2.rewardDiamond);
		Assert.Equal(100, CarTeamGradeData.getAllCarTeamGradeDataList().Count);
		// A jagged string array field loads from its "a,b|c" text.
		DataTable table = new DataTable();
		table.Columns.Add("stops", typeof(string));
		table.Rows.Add("a,b|c");
		List<Route> routes = ToolsUtil.parseDataTableToList(new Route(), table);
		Assert.Equal(new[] { "a", "b" }, routes[0].stops[0]);
		Assert.Equal(new[] { "c" }, routes[0].stops[1]);
	}
}
