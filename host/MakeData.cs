// The build step for the shipped data: builds Assets/StreamingAssets/database.db and
// userdatabase.db from the plain SQL kept in data/ (one file per table), in the form the game reads
// them at its first launch.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

public static class MakeData
{
	/// <summary>
	/// database.db from sqlDir/database/*.sql, stored byte-reversed (ExcelHelper reverses it back when
	/// it copies it); userdatabase.db from sqlDir/userdatabase/*.sql with every TEXT value encrypted,
	/// as SQLiteUserHelper writes and reads them.
	/// </summary>
	public static void Build(string sqlDir, string streamingAssetsDir)
	{
		Directory.CreateDirectory(streamingAssetsDir);
		string plain = Path.Combine(Path.GetTempPath(), "database-" + Guid.NewGuid().ToString("N") + ".db");
		Load(Path.Combine(sqlDir, "database"), plain);
		byte[] bytes = File.ReadAllBytes(plain);
		File.Delete(plain);
		Array.Reverse(bytes);
		File.WriteAllBytes(Path.Combine(streamingAssetsDir, "database.db"), bytes);

		string user = Path.Combine(streamingAssetsDir, "userdatabase.db");
		Load(Path.Combine(sqlDir, "userdatabase"), user);
		Encrypt(user);
	}

	/// <summary>A new database file from the .sql files of a folder, run in name order.</summary>
	static void Load(string sqlDir, string dbPath)
	{
		File.Delete(dbPath);
		string[] files = Directory.GetFiles(sqlDir, "*.sql");
		Array.Sort(files, StringComparer.Ordinal);
		using (SqliteConnection connection = Open(dbPath)) {
			foreach (string file in files)
				Execute(connection, File.ReadAllText(file));
		}
	}

	/// <summary>Encrypts every value of every TEXT column in place, with the user database's key.</summary>
	static void Encrypt(string dbPath)
	{
		string key = ToolsUtil.getMD5KeyString("userdatabase.db", false);
		using (SqliteConnection connection = Open(dbPath)) {
			SqliteTransaction transaction = connection.BeginTransaction();
			foreach (object[] table in Rows(connection, "SELECT name FROM sqlite_master WHERE type='table'")) {
				string tableName = "\"" + table[0] + "\"";
				foreach (object[] column in Rows(connection, "PRAGMA table_info(" + tableName + ")")) {
					if (!"TEXT".Equals(column[2].ToString(), StringComparison.OrdinalIgnoreCase))
						continue;
					string columnName = "\"" + column[1] + "\"";
					foreach (object[] row in Rows(connection, "SELECT rowid, " + columnName + " FROM " + tableName + " WHERE " + columnName + " IS NOT NULL"))
						Execute(connection, "UPDATE " + tableName + " SET " + columnName + " = @p0 WHERE rowid = @p1",
							ToolsUtil.MD5EncryptString(row[1].ToString(), key), row[0]);
				}
			}
			transaction.Commit();
		}
	}

	static SqliteConnection Open(string dbPath)
	{
		SqliteConnection connection = new SqliteConnection("Data Source=" + dbPath);
		connection.Open();
		return connection;
	}

	/// <summary>Runs SQL (one or more statements); values[i] is bound to @pi.</summary>
	static void Execute(SqliteConnection connection, string sql, params object[] values)
	{
		using (SqliteCommand command = connection.CreateCommand()) {
			command.CommandText = sql;
			for (int i = 0; i < values.Length; i++)
				command.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
			command.ExecuteNonQuery();
		}
	}

	static List<object[]> Rows(SqliteConnection connection, string sql)
	{
		List<object[]> rows = new List<object[]>();
		using (SqliteCommand command = connection.CreateCommand()) {
			command.CommandText = sql;
			using (SqliteDataReader reader = command.ExecuteReader()) {
				while (reader.Read()) {
					object[] row = new object[reader.FieldCount];
					reader.GetValues(row);
					rows.Add(row);
				}
			}
		}
		return rows;
	}
}
