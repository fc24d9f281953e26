/*
 * Extends SQLiteHelper with insert, update, delete and read calls for the user database. Every
 * stored or compared value first goes through ToolsUtil.MD5EncryptString, with the key from
 * getMD5KeyString("userdatabase.db", false). Because writes and lookups apply the same transform,
 * a WHERE clause matches only when the plain input equals the plain value that was written. Table
 * names, column names and operators go straight into the SQL text. Values go either into quoted
 * literals or into @p0, @p1… parameters passed to the base ExecuteQuery, whose reader each method
 * returns.
 */
using Mono.Data.Sqlite;
using System.Text;
using System.Security.Cryptography;


public class SQLiteUserHelper : SQLiteHelper
{
    /// <summary>
    /// The name defaults to userdatabase.db and is also stored in dataBaseName; the key is always
    /// taken for userdatabase.db, whatever name is passed.
    /// </summary>
    public SQLiteUserHelper(string databasename= "userdatabase.db"):base(databasename){
        dataBaseName = databasename;
    }

    /// <summary>
    /// 加密向Data表中写入新行
    /// </summary>
    /// <param name="tableName">表的名称</param>
    /// <param name="values">要插入的数据项</param>
    /// <returns>返回一个SqliteDataReader对象</returns>
    public SqliteDataReader InsertEncryptValues(string tableName, string[] values)
    {
        //获取数据表中字段数目
        int fieldCount = ReadFullTable(tableName).FieldCount;
        //当插入的数据长度不等于字段数目时引发异常
        if (values.Length != fieldCount)
        {
            throw new SqliteException("values.Length!=fieldCount");
        }

        // The encrypted values are bound as the parameters @p0, @p1, ...
        string[] encryptValues = new string[values.Length];
        StringBuilder stringBuilder = new StringBuilder();
		// For three values the text becomes INSERT INTO t VALUES (@p0, @p1, @p2 ), with
		// encryptValues[i] bound to @pi.
		stringBuilder.Append("INSERT INTO " + tableName + " VALUES (@p0");
		encryptValues[0] = ToolsUtil.MD5EncryptString(values[0], ToolsUtil.getMD5KeyString("userdatabase.db",false));
		for (int i = 1; i < values.Length; ++i)
        {
			stringBuilder.Append(", @p" + i);
			encryptValues[i] = ToolsUtil.MD5EncryptString(values[i], ToolsUtil.getMD5KeyString("userdatabase.db",false));
		}
		stringBuilder.Append(" )");
		
		return ExecuteQuery(stringBuilder.ToString(), encryptValues);
    }

    /// <summary>
    /// 指定列插入加密数据
    /// </summary>
    /// <param name="tableName">表名称</param>
    /// <param name="columns">指定列名称</param>
    /// <param name="values">要插入的值</param>
    public SqliteDataReader InsertEncryptValues(string tableName, string[] columns, string[] values)
    {
        //获取数据表中字段数目
        int fieldCount = ReadFullTable(tableName).FieldCount;
        //当插入的数据长度不等于字段数目时引发异常
        if (values.Length != fieldCount)
        {
            throw new SqliteException("values.Length!=fieldCount");
        }

        // Example: columns {a,b} and values {x,y} give INSERT INTO t(a,b) VALUES ('E(x)','E(y)'),
        // where E is the transform; values sit in quoted literals, not parameters.
        StringBuilder colums = new StringBuilder();
        StringBuilder vals = new StringBuilder();

        colums.Append("(");
        vals.Append(" VALUES ('");
        colums.Append(columns[0]);
		vals.Append(ToolsUtil.MD5EncryptString(values[0], ToolsUtil.getMD5KeyString("userdatabase.db",false)));
		// The loop is bounded by values.Length, so columns needs at least as many entries as
		// values.
		for (int i = 1; i < values.Length; ++i)
        {
            colums.Append(",");
            colums.Append(columns[i]);

            vals.Append("','");
			vals.Append(ToolsUtil.MD5EncryptString(values[i], ToolsUtil.getMD5KeyString("userdatabase.db",false)));
		}

        colums.Append(")");
        vals.Append("')");

        string query;
        query = "INSERT INTO " + tableName;
        query += colums.ToString();
        query += vals.ToString();

        return ExecuteQuery(query);
    }

	/// <summary>
	/// 将所给数据以加密形式插入到指定表的指定列中.
	/// </summary>
	public SqliteDataReader InsertValuesIdAutoIncrement (string tableName, string[] columns, string[] values)
	{
		//获取数据表中字段数目
		int fieldCount = ReadFullTable (tableName).FieldCount;
		
		// Same statement shape as the column insert above but with no count check, so fewer
		// columns than the table has may be named; columns left out take what the table defines
		// for them.
		StringBuilder colums = new StringBuilder ();
		StringBuilder vals = new StringBuilder ();

		colums.Append ("(");
		vals.Append (" VALUES ('");
		colums.Append (columns [0]);
        vals.Append(ToolsUtil.MD5EncryptString(values[0], ToolsUtil.getMD5KeyString("userdatabase.db", false)));
		for (int i = 1; i < values.Length; ++i)
		{
			colums.Append (",");
			colums.Append (columns [i]);
			
			vals.Append ("','");
            vals.Append(ToolsUtil.MD5EncryptString(values[i], ToolsUtil.getMD5KeyString("userdatabase.db", false)));
        }
		
		colums.Append (")");
		vals.Append ("')");
		
		string query;
		query = "INSERT INTO " + tableName;
		query += colums.ToString ();
		query += vals.ToString ();
		
		return ExecuteQuery (query);
	}

    /// <summary>
    /// 更新加密符合匹配的的数据
    /// </summary>
    public SqliteDataReader UpdateEncryptValues(string tableName, string[] colNames, string[] colValues, string key, string operation, string value)
    {
        if (colNames.Length != colValues.Length)
        {
            throw new SqliteException("colNames.Length!=colValues.Length");
        }
        
		// SET values are quoted literals, key and operation are raw SQL text, and only value is
		// bound as a parameter.
		string query = "UPDATE " + tableName + " SET " + colNames[0] + "='" + ToolsUtil.MD5EncryptString(colValues[0],ToolsUtil.getMD5KeyString("userdatabase.db",false)) + "'";
		for (int i = 1; i < colValues.Length; ++i)
        {
            query += ", " + colNames[i] + "='" + ToolsUtil.MD5EncryptString(colValues[i], ToolsUtil.getMD5KeyString("userdatabase.db", false)) + "'";
        }
		// The operation goes between key and the parameter with no spaces, e.g. key "id" and
		// operation "=" give id=@p0, with E(value) bound to @p0.
		query += " WHERE " + key + operation + "@p0";

        return ExecuteQuery(query, new string[] { ToolsUtil.MD5EncryptString(value, ToolsUtil.getMD5KeyString("userdatabase.db",false)) });
    }

	/// <summary>
	/// 通过id更新加密符合匹配的的数据
	/// </summary>
	public SqliteDataReader UpdateEncryptValuesById(string tableName, string[] colNames, string[] colValues,string idValue)
	{
		if (colNames.Length != colValues.Length)
		{
			throw new SqliteException("colNames.Length!=colValues.Length");
		}
		
		string query = "UPDATE " + tableName + " SET " + colNames[0] + "='" + ToolsUtil.MD5EncryptString(colValues[0],ToolsUtil.getMD5KeyString("userdatabase.db",false)) + "'";
		for (int i = 1; i < colValues.Length; ++i)
		{
			query += ", " + colNames[i] + "='" + ToolsUtil.MD5EncryptString(colValues[i], ToolsUtil.getMD5KeyString("userdatabase.db", false)) + "'";
		}
		// LIKE compares id with the transformed idValue as a pattern; if that text has no % or _,
		// it matches only an equal string, ignoring ASCII case as SQLite does.
		query += " WHERE " + "id" + " like '" + ToolsUtil.MD5EncryptString(idValue, ToolsUtil.getMD5KeyString("userdatabase.db",false))+"'";
		
		return ExecuteQuery(query);
	}
	
	/// <summary>
	/// 通过id更新加密符合匹配的的数据
	/// </summary>
	public SqliteDataReader UpdateEncryptValuesByIdValue (string tableName, string[] colNames, string[] colValues, string idValue)
	{
		if (colNames.Length != colValues.Length)
		{
			throw new SqliteException ("colNames.Length!=colValues.Length");
		}
		
		string query = "UPDATE " + tableName + " SET " + colNames[0] + "='" + ToolsUtil.MD5EncryptString(colValues[0],ToolsUtil.getMD5KeyString("userdatabase.db",false)) + "'";
		for (int i = 1; i < colValues.Length; ++i)
		{
			query += ", " + colNames[i] + "='" + ToolsUtil.MD5EncryptString(colValues[i], ToolsUtil.getMD5KeyString("userdatabase.db", false)) + "'";
		}
		// Unlike UpdateEncryptValuesById, idValue is appended unquoted and without the transform,
		// so id is compared with that raw SQL text.
		query += " WHERE " + "id" + " = " + idValue;

		return ExecuteQuery(query);
	}

	/// <summary>
	/// 删除指定数据,满足string op items[]的值(或的关系)
	/// </summary>
	public SqliteDataReader DeleteEncryptValuesOR(string tableName, string[] colNames, string[] operations, string[] colValues)
    {
        // All three arrays must be the same length; otherwise SqliteException is thrown before any
        // SQL is built.
        if (colNames.Length != colValues.Length || operations.Length!=colNames.Length || operations.Length!=colValues.Length)
        {
            throw new SqliteException("colNames.Length!=colValues.Length || operations.Length!=colNames.Length || operations.Length!=colValues.Length");
        }
        
		// A row is deleted if any one condition holds. Each compared value is encrypted and bound
		// as a parameter.
		string[] encryptValues = new string[colValues.Length];
		encryptValues[0] = ToolsUtil.MD5EncryptString(colValues[0],ToolsUtil.getMD5KeyString("userdatabase.db",false));
		// Example: colNames {a,b}, operations {=,<>}, values {x,y} give DELETE FROM t WHERE a=@p0
		// OR b<>@p1.
		string query = "DELETE FROM " + tableName + " WHERE " + colNames[0] + operations[0] + "@p0";
		for (int i = 1; i < colValues.Length; ++i)
        {
            query += " OR " + colNames[i] + operations[i] + "@p" + i;
            encryptValues[i] = ToolsUtil.MD5EncryptString(colValues[i],ToolsUtil.getMD5KeyString("userdatabase.db",false));
        }
        return ExecuteQuery(query, encryptValues);
    }

    /// <summary>
    /// 删除指定数据,满足string op items[]的值(并的关系)
    /// </summary>
    public SqliteDataReader DeleteEncryptValuesAND(string tableName, string[] colNames, string[] operations, string[] colValues)
    {
        if (colNames.Length != colValues.Length || operations.Length != colNames.Length || operations.Length != colValues.Length)
        {
            throw new SqliteException("colNames.Length!=colValues.Length || operations.Length!=colNames.Length || operations.Length!=colValues.Length");
        }
        
		string[] encryptValues = new string[colValues.Length];
		encryptValues[0] = ToolsUtil.MD5EncryptString(colValues[0],ToolsUtil.getMD5KeyString("userdatabase.db",false));
		// Same shape as the OR variant but joined with AND, so a row is deleted only when every
		// condition holds.
		string query = "DELETE FROM " + tableName + " WHERE " + colNames[0] + operations[0] + "@p0";
		for (int i = 1; i < colValues.Length; ++i)
        {
            query += " AND " + colNames[i] + operations[i] + "@p" + i;
            encryptValues[i] = ToolsUtil.MD5EncryptString(colValues[i],ToolsUtil.getMD5KeyString("userdatabase.db",false));
        }
        return ExecuteQuery(query, encryptValues);
    }

    /// <summary>
    /// 读取指定数据
    /// </summary>
    public SqliteDataReader ReadDecryptTable(string tableName, string[] items, string[] colNames, string[] operations, string[] colValues)
    {
        // items lists the selected columns; for example, {id, number} gives SELECT id, number.
        string query = "SELECT " + items[0];
        for (int i = 1; i < items.Length; ++i)
        {
            query += ", " + items[i];
        }
		string[] encryptValues = new string[colValues.Length];
		encryptValues[0] = ToolsUtil.MD5EncryptString(colValues[0],ToolsUtil.getMD5KeyString("userdatabase.db",false));
		// Operators are spaced here, giving WHERE a = @p0 AND b > @p1; the loop runs over
		// colNames, so operations and colValues need at least as many entries.
		query += " FROM " + tableName + " WHERE " + colNames[0] + " " + operations[0] 
			+ " @p0";
        for (int i = 1; i < colNames.Length; ++i)
        {
			query += " AND " + colNames[i] + " " + operations[i] + " @p" + i + " ";
			encryptValues[i] = ToolsUtil.MD5EncryptString(colValues[i],ToolsUtil.getMD5KeyString("userdatabase.db",false));
        }
        return ExecuteQuery(query, encryptValues);
    }

    /// <summary>
    /// 读取加密指定数据
    /// </summary>
    public SqliteDataReader ReadDecryptTable(string tableName, string[] colNames, string[] operations, string[] colValues)
    {
        // All columns are selected. Conditions are joined with AND, each value encrypted and
        // bound as a parameter.
        string[] encryptValues = new string[colValues.Length];
        encryptValues[0] = ToolsUtil.MD5EncryptString(colValues[0],ToolsUtil.getMD5KeyString("userdatabase.db",false));
        string query = "SELECT *";
        query += " FROM " + tableName + " WHERE " + colNames[0] + " " + operations[0]
            + " @p0";
        for (int i = 1; i < colNames.Length; ++i)
        {
            query += " AND " + colNames[i] + " " + operations[i] + " @p" + i + " ";
            encryptValues[i] = ToolsUtil.MD5EncryptString(colValues[i],ToolsUtil.getMD5KeyString("userdatabase.db",false));
        }
        return ExecuteQuery(query, encryptValues);
    }
	
	/// <summary>
	/// 读取加密指定数据
	/// </summary>
	public SqliteDataReader ReadDecryptTableById(string tableName, string idValue)
	{
		// Uses the same LIKE test on the transformed id as UpdateEncryptValuesById, so rows
		// written by that call are found by this one for the same id.
		string query = "SELECT * FROM " + tableName+ " WHERE id like '" +
            ToolsUtil.MD5EncryptString(idValue,ToolsUtil.getMD5KeyString("userdatabase.db",false)) +"'";
		return ExecuteQuery(query);
	}
    

}
