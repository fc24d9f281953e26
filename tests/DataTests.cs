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
		Assert.True(File.Exists(Path.Combine(data, "database.db")));
		Assert.False(File.Exists(Path.Combine(data, "usertempraryDataBaseName.db")));
		UserHelper user = new UserHelper();
		user.initUserMessage();
		Assert.Equal(5000, user.goldNumber);
		Assert.Equal("新手车队", user.carTeamName);
		Assert.False(DataBaseControllerHelper.isNeedToUpdate(ToolsUtil.getVserionName(), ToolsUtil.getVserionCode() + "", new SQLiteUserHelper("userdatabase.db"), true));
		// The player's values are stored encrypted and read back plain.
		SQLiteUserHelper db = new SQLiteUserHelper("userdatabase.db");
		DataTable raw = ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadFullTable("用户"), false);
		Assert.NotEqual("5000", raw.Rows[0]["goldNumber"].ToString());
		DataTable plain = ToolsUtil.paresSqliteDataReaderToDataTable(db.ReadDecryptTableById("用户", "1"), true);
		Assert.Equal("5000", plain.Rows[0]["goldNumber"].ToString());
		db.CloseConnection();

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
		db.UpdateEncryptValuesById("用户", new[] { "goldNumber", "carTeamName" }, new[] { "777", "闪电" }, "1").Close();
		db.UpdateEncryptValuesById("版本", new[] { "versioncode" }, new[] { "0" }, "0").Close();
		// The older version had no integral column; the merge adds it.
		db.ExecuteQuery("ALTER TABLE 用户 DROP COLUMN integral").Close();
		db.CloseConnection();
		Assert.True(DataBaseControllerHelper.isNeedToUpdate(ToolsUtil.getVserionName(), ToolsUtil.getVserionCode() + "", new SQLiteUserHelper("userdatabase.db"), true));

		Game.Launch(data);
		Assert.Equal("MainScreen", Application.loadedLevelName);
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
		user.saveUserMessage(false);
		UserHelper other = new UserHelper();
		other.initUserMessage();
		other.saveUserMessage(false);
		UserHelper again = new UserHelper();
		again.initUserMessage();
		Assert.Equal(30, again.vipDayCount);
		Assert.Equal("2026-12-31", again.vipLastDayTime);
	}
}
