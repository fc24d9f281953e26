using Mono.Data.Sqlite;

/// <summary>
/// Opens one SQLite database file in the persistent data folder (the file is created if it is
/// missing) and runs the data classes' queries on it. Values go into the queries built here as
/// parameters; table names, column names and operators ("=", "like") come from the callers.
/// </summary>
public class SQLiteHelper
{
	public string dataBaseName;
	private SqliteConnection dbConnection;

	public SQLiteHelper(string dbFileName)
	{
		dataBaseName = dbFileName;
		dbConnection = new SqliteConnection("Data Source=" + ExcelHelper.getPersistentDataPath() + "/" + dbFileName);
		dbConnection.Open();
	}

	public SqliteDataReader ExecuteQuery(string queryString)
	{
		return ExecuteQuery(queryString, new string[0]);
	}

	/// <summary>
	/// values[i] is bound to the parameter @pi of the query.
	/// </summary>
	protected SqliteDataReader ExecuteQuery(string queryString, string[] values)
	{
		SqliteCommand dbCommand = dbConnection.CreateCommand();
		dbCommand.CommandText = queryString;
		for (int i = 0; i < values.Length; i++)
		{
			dbCommand.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
		}
		return dbCommand.ExecuteReader();
	}

	public int ExecuteNonQuery(string queryString)
	{
		SqliteCommand dbCommand = dbConnection.CreateCommand();
		dbCommand.CommandText = queryString;
		return dbCommand.ExecuteNonQuery();
	}

	public SqliteDataReader ReadFullTable(string tableName)
	{
		return ExecuteQuery("SELECT * FROM " + tableName);
	}

	public bool TableNameIsExit(string tableName)
	{
		SqliteDataReader dataReader = ExecuteQuery("SELECT name FROM sqlite_master WHERE type='table' AND name=@p0", new string[] { tableName });
		bool isExit = dataReader.Read();
		dataReader.Close();
		return isExit;
	}

	public SqliteDataReader CreateTable(string tableName, string[] colNames, string[] colTypes)
	{
		string query = "CREATE TABLE " + tableName + " (" + colNames[0] + " " + colTypes[0];
		for (int i = 1; i < colNames.Length; i++)
		{
			query += ", " + colNames[i] + " " + colTypes[i];
		}
		query += ")";
		return ExecuteQuery(query);
	}

	/// <summary>
	/// values fill every column of the table, in the table's order.
	/// </summary>
	public SqliteDataReader InsertValues(string tableName, string[] values)
	{
		string query = "INSERT INTO " + tableName + " VALUES (@p0";
		for (int i = 1; i < values.Length; i++)
		{
			query += ", @p" + i;
		}
		query += ")";
		return ExecuteQuery(query, values);
	}

	public SqliteDataReader InsertValues(string tableName, string[] colNames, string[] values)
	{
		string query = "INSERT INTO " + tableName + " (" + colNames[0];
		string parameters = "@p0";
		for (int i = 1; i < values.Length; i++)
		{
			query += ", " + colNames[i];
			parameters += ", @p" + i;
		}
		query += ") VALUES (" + parameters + ")";
		return ExecuteQuery(query, values);
	}

	/// <summary>
	/// Sets colNames to colValues in the rows where "key operation value" holds.
	/// </summary>
	public SqliteDataReader UpdateValues(string tableName, string[] colNames, string[] colValues, string key, string operation, string value)
	{
		string[] values = new string[colValues.Length + 1];
		string query = "UPDATE " + tableName + " SET " + colNames[0] + "=@p0";
		values[0] = colValues[0];
		for (int i = 1; i < colValues.Length; i++)
		{
			query += ", " + colNames[i] + "=@p" + i;
			values[i] = colValues[i];
		}
		query += " WHERE " + key + " " + operation + " @p" + colValues.Length;
		values[colValues.Length] = value;
		return ExecuteQuery(query, values);
	}

	public SqliteDataReader UpdateValuesById(string tableName, string[] colNames, string[] colValues, string id)
	{
		return UpdateValues(tableName, colNames, colValues, "id", "=", id);
	}

	/// <summary>
	/// The rows where every "colNames[i] operations[i] colValues[i]" holds.
	/// </summary>
	public SqliteDataReader ReadTable(string tableName, string[] colNames, string[] operations, string[] colValues)
	{
		return ExecuteQuery("SELECT * FROM " + tableName + " WHERE " + Conditions(colNames, operations, " AND "), colValues);
	}

	public SqliteDataReader ReadTableById(string tableName, string id)
	{
		return ReadTable(tableName, new string[] { "id" }, new string[] { "=" }, new string[] { id });
	}

	public SqliteDataReader DeleteValuesOR(string tableName, string[] colNames, string[] operations, string[] colValues)
	{
		return ExecuteQuery("DELETE FROM " + tableName + " WHERE " + Conditions(colNames, operations, " OR "), colValues);
	}

	public SqliteDataReader DeleteValuesAND(string tableName, string[] colNames, string[] operations, string[] colValues)
	{
		return ExecuteQuery("DELETE FROM " + tableName + " WHERE " + Conditions(colNames, operations, " AND "), colValues);
	}

	/// <summary>
	/// "a = @p0 AND b like @p1": spaces go around each operation, since callers pass "like".
	/// </summary>
	private string Conditions(string[] colNames, string[] operations, string join)
	{
		string conditions = colNames[0] + " " + operations[0] + " @p0";
		for (int i = 1; i < colNames.Length; i++)
		{
			conditions += join + colNames[i] + " " + operations[i] + " @p" + i;
		}
		return conditions;
	}

	public void CloseConnection()
	{
		dbConnection.Close();
	}

	public void destroy()
	{
		dbConnection.Dispose();
	}
}
