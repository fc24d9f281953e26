/*
 * Runs the loading screen. Start opens an analytics session and begins loading the MainScreen
 * scene with activation held back. On Android it also starts coroutines that copy the bundled
 * database files from streaming assets into the persistent data folder. Each copy clears its own
 * need-update flag when it finishes. Update lets the scene activate once, after both flags are
 * false and the load coroutine has set isLoading. Update also imports any pending DataSet into
 * SQLite and then sets it back to null. The byte encrypt and decrypt helpers both reverse byte
 * order, so each one undoes the other.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

public class ExcelHelper : MonoBehaviour {

	/// <summary>
	/// Row layout of imported sheet tables. Row index 1 holds each column's .NET type name, and
	/// data rows start at index 2. The import loops skip the first two rows.
	/// </summary>
	const int ROWBEGINMESSAGE = 2;
	const int ROWTYPEINDEX = 1;
	const int ROWCOLUMNNAME = 0;
	const int ROWCOLUMNDESCRIPTION = 0 ;
	/// <summary>
	/// Pending sheet data for the base database. Update imports it into database.db on the next
	/// frame and then sets it back to null.
	/// </summary>
	DataSet allXlsDataSet;
	/// <summary>
	/// Pending sheet data for the user database. Update imports it through the encrypting helper
	/// into userdatabase.db, then sets it back to null.
	/// </summary>
	DataSet addUserMessage;
	
	string fileAllXlsPath;
	string fileUserXlsPath;
	/// <summary>
	/// Start sets each flag on Android when the matching copy coroutine begins, and the coroutine
	/// clears it at its end. Update holds scene activation until both flags are false.
	/// </summary>
	bool isBaseDataBaseNeedUpdate = false, isUserDataBaseNeedUpdate = false;
	string filepath;
	string copyFilePath;
	/// <summary>
	/// Target name for a temporary copy of the bundled user database. ToolsUtil.checkUserTableIsNew
	/// compares it with userdatabase.db, and the copy coroutine then deletes it.
	/// </summary>
	string temporaryDataBaseName = "usertempraryDataBaseName.db";
	/// <summary>
	/// Placeholder values that Start replaces with the real version name and code. They are passed
	/// to DataBaseControllerHelper to decide and record user database updates.
	/// </summary>
	string m_Version = "99";
	string m_VersionCode = "999";
	void Start () {
		m_Version = ToolsUtil.getVserionName();
		m_VersionCode = ToolsUtil.getVserionCode() + "" ;
		ToolsUtil.debugLog (  "@#$ ExcelHelper Start() TalkingDataGA.OnStart() ToolsUtil.TALKINGDATA_APPID=" + ToolsUtil.TALKINGDATA_APPID + ",ToolsUtil.getAppid()="+ToolsUtil.getAppid()+",getImsi()"+ToolsUtil.getImsi());
		ToolsUtil.debugLog ( "@#$ ToolsUtil.MD5ServerEncryption(\"12345\")="+ToolsUtil.MD5ServerEncryption("12345"));
		TalkingDataGA.OnStart(ToolsUtil.TALKINGDATA_APPID , ToolsUtil.getAppid());
		TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
		ToolsUtil.beginLoadingTime = DateTime.Now;
		// The scene load starts before any database copy. It only sets isLoading after at least
		// three seconds, so short copies still show the loading screen for that long.
		StartCoroutine (loadingMainScreenScene ());
		filepath = Application.streamingAssetsPath;
		ToolsUtil.debugLog ("@#$ Application.dataPath="+Application.dataPath);
		ToolsUtil.debugLog ("@#$ Application.streamingAssetsPath ="+Application.streamingAssetsPath );
		ToolsUtil.debugLog ("@#$ Application.persistentDataPath  ="+Application.persistentDataPath );
		ToolsUtil.debugLog ("@#$ Application.temporaryCachePath  ="+Application.temporaryCachePath );
		fileAllXlsPath = filepath + "/XlsData/allXls/allTableMessage.xlsx";
		fileUserXlsPath = filepath + "/XlsData/allXls/userTableMessage.xlsx";
		
		string databaseDefaultPath = Application.streamingAssetsPath + "/database.db";
		string databaseDefaultName = "ceshi";
		string isCopy = "isCopy";
		ToolsUtil.debugLog ("@#$ PlayerPrefs.GetString(isCopy)=" + PlayerPrefs.GetString(isCopy, string.Empty));
		// The isCopy key is empty only on the first run, or after prefs are cleared. In that case
		// both persistent database copies are deleted, so the copy coroutines write fresh files
		// instead of keeping same-length stale ones.
		if(PlayerPrefs.GetString(isCopy, string.Empty).Equals(string.Empty)){
		PlayerPrefs.SetString(isCopy , "isCopy");

			string streamingCreatedPath =  getPersistentDataPath()+ "/database.db";
			ToolsUtil.debugLog("@#$ file is exist"+ File.Exists(streamingCreatedPath));
			string userpath = getPersistentDataPath() + "/userdatabase.db";
			ToolsUtil.debugLog("@#$ userpath("+userpath+") is exist"+File.Exists(userpath) + ",PlayerPrefs.GetString(isCopy)="+PlayerPrefs.GetString(isCopy, string.Empty) );
			File.Delete(userpath);
			File.Delete(streamingCreatedPath);
		}
		allXlsDataSet = addUserMessage = null;

		// On Android the base database copy always runs. The user database copy runs only when
		// isNeedToUpdate reports a version change. On other platforms neither flag is set, so
		// Update releases the scene as soon as isLoading becomes true.
		if (Application.platform == RuntimePlatform.Android) {
			isBaseDataBaseNeedUpdate = true;
				StartCoroutine (ReadAndCopyDataBaseFileInAndroid ("database.db", "database.db"));
			if (DataBaseControllerHelper.isNeedToUpdate (m_Version, m_VersionCode, new SQLiteUserHelper ("userdatabase.db"), true)) {
				isUserDataBaseNeedUpdate = true;
				StartCoroutine (ReadAndCopyDataBaseFileInAndroid ("userdatabase.db", temporaryDataBaseName));
			}
		} else {
		}
	}
	/// <summary>
	/// Falls back to temporaryCachePath with "cache" replaced by "files" when persistentDataPath is
	/// null or empty. For example, ".../app/cache" becomes ".../app/files".
	/// </summary>
	public static string getPersistentDataPath(){
		if (Application.persistentDataPath == null || Application.persistentDataPath.Length == 0) {
			return Application.temporaryCachePath.Replace ("cache" , "files");
		} else {
			return Application.persistentDataPath;			
		}
	}

	IEnumerator overrideDataBase(string formDataBasePath, string toDataBasePath, int operate = -1) {
		
		string oldfilepath = "file://"+formDataBasePath;
		WWW loadfile = new WWW(oldfilepath);
		ToolsUtil.debugLog("@#$ streamasstepath="+oldfilepath+",loadfile.GetHashCode()="+loadfile.GetHashCode());
		while (!loadfile.isDone) {			
			yield return loadfile;
		}
		ToolsUtil.debugLog("@#$ loadfile.text="+loadfile.text+",loadfile.bytes.Length="+loadfile.bytes.Length+",loadfile.bytes="+loadfile.bytes);
		
		ToolsUtil.debugLog("@#$ loadfile.bytes.Length="+loadfile.bytes.Length+",loadfile.bytes="+loadfile.bytes);
		byte[] copyBytes = loadfile.bytes;
		if (operate == 0){
			copyBytes = EncryptBytesArray(loadfile.bytes);
		}else if (operate == 1) {
			copyBytes = DecryptBytesArray(loadfile.bytes);
		}
		string newfilepath = toDataBasePath;
		// The existing file must be deleted first because FileMode.CreateNew throws when the
		// target already exists.
		if(File.Exists(newfilepath)){
			File.Delete(newfilepath);
		}
		FileStream filestream = new FileStream(newfilepath , FileMode.CreateNew);
		filestream.Write(copyBytes , 0 , copyBytes.Length);
		filestream.Close ();
	}
	/// <summary>
	/// Returns a new array holding the input bytes in reverse order, so {1,2,3} becomes {3,2,1}.
	/// The input array is left as it is, and an empty array gives an empty array.
	/// </summary>
	byte[] EncryptBytesArray(byte[] arraybytes){
		byte[] copyBytes = new byte[arraybytes.Length];
		for (int i = 0; i < copyBytes.Length; i++) {
			copyBytes[arraybytes.Length -i -1] = arraybytes[i];
		}
		return copyBytes;
	}
	/// <summary>
	/// Performs the same reversal as EncryptBytesArray, so reversing again restores the original
	/// order.
	/// </summary>
	byte[] DecryptBytesArray(byte[] arraybytes){
		byte[] copyBytes = new byte[arraybytes.Length];
		for (int i = 0; i < copyBytes.Length; i++) {
			copyBytes[arraybytes.Length -i -1] = arraybytes[i];
		}
		return copyBytes;
	}
	// Update is called once per frame
	void Update () {
		// Each pending set is imported synchronously within one frame and then nulled, so it is
		// never imported twice. The import method closes its helper's connection and disposes the
		// set.
		if(allXlsDataSet != null){
			float timebefore = Time.time;
			DateTime dateTime = DateTime.Now;
			addTableMessage (allXlsDataSet , new SQLiteHelper ("database.db"));
			ToolsUtil.debugLog("@#$   addTableMessage TotalSeconds="+(DateTime.Now - dateTime).TotalSeconds + ",TotalMilliseconds="+(DateTime.Now - dateTime).TotalMilliseconds );
			allXlsDataSet = null;
		}
		if(addUserMessage != null){
			DateTime dateTime = DateTime.Now;
			addEncryptTableMessage (addUserMessage , new SQLiteUserHelper ("userdatabase.db"));
			ToolsUtil.debugLog("@#$   addTableMessage TotalSeconds="+(DateTime.Now - dateTime).TotalSeconds + ",TotalMilliseconds="+(DateTime.Now - dateTime).TotalMilliseconds );
			addUserMessage = null;
		}
		// This condition stays true on every later frame. The isLoadingOver check makes the table
		// check and scene activation run only once.
		if (!isBaseDataBaseNeedUpdate && !isUserDataBaseNeedUpdate && isLoading) {
			if (!ToolsUtil.isLoadingOver) {
				checkTablesMessage ();
				async.allowSceneActivation = true;
				ToolsUtil.debugLog ( "@#$ ExcelHelper update()000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000 TalkingDataGA.OnEnd()");
			}
			ToolsUtil.isLoadingOver = true;
		}
	}
	AsyncOperation async;
	bool isLoading = false;
	/// <summary>
	/// Unity stops load progress at 0.9 while allowSceneActivation is false. The first loop
	/// therefore waits until loading is otherwise done. The second loop pads the wait to three
	/// seconds from the start. Finally isLoading signals Update that the scene may be activated.
	/// </summary>
	IEnumerator loadingMainScreenScene() {
		DateTime loadingDateTime = DateTime.Now;
		async = Application.LoadLevelAsync ("MainScreen");
		async.allowSceneActivation = false;
		TimeSpan passTime = DateTime.Now - loadingDateTime;
		while(async.progress < 0.9f) {			
			ToolsUtil.debugLog ( "@#$ .....................passTime="+(DateTime.Now - loadingDateTime).TotalSeconds);
			yield return false;	
		}
		while ( (DateTime.Now - loadingDateTime).TotalSeconds < 3) {
			ToolsUtil.debugLog ( "@#$ ..................1...passTime="+(DateTime.Now - loadingDateTime).TotalSeconds);
			yield return false;		
		}
		ToolsUtil.debugLog ( "@#$ .....................passTime="+(DateTime.Now - loadingDateTime).TotalSeconds+",async.progress="+async.progress);
		isLoading = true;
	}
	void initUserTable(){
	}
	/// <summary>
	/// Imports each table in turn. It reads type names from row index 1 and maps them to SQLite
	/// types. It then creates the table, or adds any sheet columns it lacks. Finally it inserts
	/// every row from index 2 onward, with each value converted to its declared type.
	/// </summary>
	void addTableMessage(DataSet dataset,SQLiteHelper sqlHelper){
		for (int i = 0; i < dataset.Tables.Count; i++) {
			DataTable dataTable = dataset.Tables [i];			
			string tablename = dataTable.TableName;
			string[] columns = new string[dataTable.Columns.Count];
			string[] columnsDataTypes = new string[columns.Length];
			string[] columnsSqliteTypes = new string[columns.Length];
			DataRow messageRow = null;
			if(dataTable.Rows.Count > 0){
				messageRow = dataTable.Rows[ROWTYPEINDEX];	
			}
			for (int j = 0; j < columns.Length; j++) {
				columns[j] = dataTable.Columns [j].ColumnName;
				// TEXT is the type used when the table has no rows to read type names from.
				columnsDataTypes[j] = "TEXT";
				if(messageRow != null){
					columnsDataTypes [j] = messageRow [columns [j]].ToString ();
				}
				columnsSqliteTypes [j] = ToolsUtil.getSqliteDataTypeFromType (columnsDataTypes [j]);
			}
			if(!sqlHelper.TableNameIsExit(tablename)){
				sqlHelper.CreateTable(tablename , columns ,columnsSqliteTypes);	
			}else {
				//为旧版本添加新列列
				string columnIsTextSql = "PRAGMA table_info('"+tablename.Replace("'", "''")+"')";
				DataTable dataColumnstable = dataTable;
				DataTable dbTable = ToolsUtil.paresSqliteDataReaderToDataTable( sqlHelper.ExecuteQuery(columnIsTextSql));
				foreach(DataColumn dataColumn in dataColumnstable.Columns){	
					string columnName = dataColumn.ColumnName;
					ToolsUtil.debugLog("@#$ columnName="+columnName);
					if(dbTable.Select("name like '" + columnName.Replace("'", "''") + "'").Length <= 0){
						string AddColumnsql = "ALTER TABLE \""+tablename.Replace("\"", "\"\"")+"\" ADD \""+columnName.Replace("\"", "\"\"")+"\" "+ ToolsUtil.getSqliteDataTypeFromType(dataColumn.DataType.ToString());
						sqlHelper.ExecuteQuery(AddColumnsql);
						
					}
				}
			}
			ToolsUtil.debugLog( "@#$ add table="+tablename+" messages!");
			for (int j = ROWBEGINMESSAGE; j < dataTable.Rows.Count; j++) {
				string[] values = new string[dataTable.Columns.Count];
				ToolsUtil.debugLog( "@#$ add table="+tablename+" messages! rowsnumber="+(j+2));
				DataRow dataRow = dataTable.Rows[j];
				for (int k = 0; k < values.Length; k++) {
					// Type.GetType needs a full name such as "System.Int32". For example, a cell
					// read as the double 5.0 with type System.Int32 is converted to 5 and stored
					// as "5".
					values[k] = Convert.ChangeType(dataRow[k], Type.GetType( columnsDataTypes[k] )).ToString();
				}
				sqlHelper.InsertValues(tablename , columns , values);
			}
			SqliteDataReader sqliteDataReader = sqlHelper.ReadFullTable(tablename);
			sqliteDataReader.Dispose();
		}
		// The connection is closed and the DataSet disposed here, so callers must not use either
		// afterwards.
		sqlHelper.CloseConnection();
		dataset.Dispose ();
	}
	/// <summary>
	/// Follows the same flow as addTableMessage, but against the user database. First the two fixed
	/// tables are created, if absent, with only an integer primary key. Rows for those two tables
	/// are inserted with an auto-increment id. Rows for every other table go through
	/// InsertEncryptValues.
	/// </summary>
	void addEncryptTableMessage(DataSet dataset,SQLiteUserHelper sqlHelper){
		if(!sqlHelper.TableNameIsExit("部件")){
			sqlHelper.ExecuteQuery("CREATE TABLE 部件(id INTEGER PRIMARY KEY)");
		}
		if(!sqlHelper.TableNameIsExit("零件")){
			sqlHelper.ExecuteQuery("CREATE TABLE 零件(id INTEGER PRIMARY KEY)");
		}
		for (int i = 0; i < dataset.Tables.Count; i++) {
			DataTable dataTable = dataset.Tables [i];			
			string tablename = dataTable.TableName;
			
			string[] columns = new string[dataTable.Columns.Count];
			string[] columnsDataTypes = new string[columns.Length];
			string[] columnsSqliteTypes = new string[columns.Length];
			DataRow messageRow = null;
			if(dataTable.Rows.Count > 0){
				messageRow = dataTable.Rows[ROWTYPEINDEX];	
			}
			for (int j = 0; j < columns.Length; j++) {
				columns[j] = dataTable.Columns [j].ColumnName;
				columnsDataTypes[j] = "TEXT";
				if(messageRow != null){
					columnsDataTypes [j] = messageRow [columns [j]].ToString ();
				}
				columnsSqliteTypes [j] = ToolsUtil.getSqliteDataTypeFromType (columnsDataTypes [j]);
			}
			if(!sqlHelper.TableNameIsExit(tablename)){
				sqlHelper.CreateTable(tablename , columns ,columnsSqliteTypes);	
			}else {
				//为旧版本添加新列列
				string columnIsTextSql = "PRAGMA table_info('"+tablename.Replace("'", "''")+"')";
				DataTable dataColumnstable = dataTable;
				DataTable dbTable = ToolsUtil.paresSqliteDataReaderToDataTable( sqlHelper.ExecuteQuery(columnIsTextSql));
				foreach(DataColumn dataColumn in dataColumnstable.Columns){	
					string columnName = dataColumn.ColumnName;
					ToolsUtil.debugLog("@#$ columnName="+columnName);
					if(dbTable.Select("name like '" + columnName.Replace("'", "''") + "'").Length <= 0){
						string AddColumnsql = "ALTER TABLE \""+tablename.Replace("\"", "\"\"")+"\" ADD \""+columnName.Replace("\"", "\"\"")+"\" "+ ToolsUtil.getSqliteDataTypeFromType(dataColumn.DataType.ToString());
						sqlHelper.ExecuteQuery(AddColumnsql);
						
					}
				}
			}
			ToolsUtil.debugLog( "@#$ add table="+tablename+" messages!");
			for (int j = ROWBEGINMESSAGE; j < dataTable.Rows.Count; j++) {
				string[] values = new string[dataTable.Columns.Count];
				ToolsUtil.debugLog( "@#$ add table="+tablename+" messages! rowsnumber="+(j+2));
				DataRow dataRow = dataTable.Rows[j];
				for (int k = 0; k < values.Length; k++) {
					values[k] = Convert.ChangeType(dataRow[k], Type.GetType( columnsDataTypes[k] )).ToString();
				}
				// The table name picks the insert path: the two fixed tables get auto-increment
				// ids, and all others are written encrypted.
				if(tablename.Equals("部件") || tablename.Equals("零件")){
					sqlHelper.InsertValuesIdAutoIncrement(tablename , columns , values);
				}else{
					sqlHelper.InsertEncryptValues(tablename , columns , values);
				}
			}
			SqliteDataReader sqliteDataReader = sqlHelper.ReadFullTable(tablename);
			DataTable table = ToolsUtil.paresSqliteDataReaderToDataTable(sqliteDataReader , true);
			sqliteDataReader.Dispose();
		}
		sqlHelper.CloseConnection();
		dataset.Dispose ();
	}
	/// <summary>
	/// Overwrites rows in tables that already exist, matching each row by its "id" column. Tables
	/// missing from the database are skipped. Every row from index 0 is written as plain strings,
	/// with no type conversion. Each table must contain an "id" column.
	/// </summary>
	void updateTableMessage(DataSet dataset){
		SQLiteHelper sqlHelper = new SQLiteHelper ("database.db");
		for (int i = 0; i < dataset.Tables.Count; i++) {
			DataTable dataTable = dataset.Tables [i];			
			string tablename = dataTable.TableName;
			string[] columns = new string[dataTable.Columns.Count];
			string[] columnsTypes = new string[columns.Length];

			for (int j = 0; j < columns.Length; j++) {
				columns[j] = dataTable.Columns [j].ColumnName;
				columnsTypes[j] = "TEXT";
			}
			if(sqlHelper.TableNameIsExit(tablename)){			
				for (int j = 0; j < dataTable.Rows.Count; j++) {
					string[] values = new string[dataTable.Columns.Count];
					DataRow dataRow = dataTable.Rows[j];
					for (int k = 0; k < values.Length; k++) {
						values[k] = dataRow[k].ToString();
					}
					sqlHelper.UpdateValues(tablename , columns , values , "id" , "=" , dataRow["id"].ToString());
				}
				
				
			}			
		}
		sqlHelper.CloseConnection();
		dataset.Dispose ();
	}
	/// <summary>
	/// Deletes, from each existing table, the rows whose id equals the id of some row in the given
	/// table. All other columns in the given rows are ignored.
	/// </summary>
	void deleteTableMessage(DataSet dataset){
		SQLiteHelper sqlHelper = new SQLiteHelper ("database.db");
		for (int i = 0; i < dataset.Tables.Count; i++) {
			DataTable dataTable = dataset.Tables [i];			
			string tablename = dataTable.TableName;
			if(sqlHelper.TableNameIsExit(tablename)){			
				for (int j = 0; j < dataTable.Rows.Count; j++) {
					DataRow dataRow = dataTable.Rows[j];				
					sqlHelper.DeleteValuesAND(tablename ,  new string[] {"id"} , new string[] {"="} ,new string[] {dataRow["id"].ToString()});
				}
			}			
		}
		sqlHelper.CloseConnection();
		dataset.Dispose ();
	}
	/// <summary>
	/// True only when the column's DataType is exactly double. An int or decimal column gives
	/// false.
	/// </summary>
	public static bool isNumber(DataColumn datacolumn){
		return typeof(double).Equals (datacolumn.DataType);
	}
	public void ReadXLSX(string filepath) {
			ReadFileInAndroid(filepath);
	}
	void ReadFileInAndroid(string filepath){
	}
	/// <summary>
	/// Copies streamingAssets/databasename to the persistent folder under newdatabasename. It reads
	/// through WWW because Android packs streaming assets inside the APK, where File cannot read
	/// them. Databases whose names lack "user" are byte-reversed before writing.
	/// </summary>
	IEnumerator ReadAndCopyDataBaseFileInAndroid(string databasename,string newdatabasename) {
		string filepath = Application.streamingAssetsPath + "/"+databasename;
		ToolsUtil.debugLog("@#$ filepath="+filepath + "   isExists ="+File.Exists(filepath));
		string newfilepath = getPersistentDataPath() + "/" + newdatabasename;
		ToolsUtil.debugLog("@#$ newfilepath="+newfilepath + "   isExists ="+File.Exists(newfilepath));
		WWW www = new WWW (  filepath );
		while (!www.isDone) {			
			yield return  www;			
		}
		ToolsUtil.debugLog ("@#$ begin write");
		// OpenOrCreate keeps any existing contents. A file whose length already equals the source
		// is left untouched. Otherwise SetLength(0) truncates it first, so a longer old file
		// leaves no leftover tail.
		FileStream filestream = new FileStream (newfilepath , FileMode.OpenOrCreate);
		if (filestream.Length != www.bytes.Length) {
			byte[] filesContent = www.bytes;
			if(!databasename.Contains("user")){
				filesContent = DecryptBytesArray(www.bytes);
			}
			ToolsUtil.debugLog ("@#$ write");
			filestream.SetLength(0);
			filestream.Write (filesContent, 0 , filesContent.Length);
			ToolsUtil.debugLog ("@#$ Close");
		}
		filestream.Close ();
		
		// When the copy went to a different name, it is treated as a temporary. It is compared
		// against the live database and then deleted.
		if(!newdatabasename.Equals(databasename)){
		ToolsUtil.debugLog("@#$ 2 newfileisexit"+File.Exists(newfilepath));
			ToolsUtil.checkUserTableIsNew(newdatabasename , databasename);
			File.Delete(newfilepath);	
		ToolsUtil.debugLog("@#$ 3 newfileisexit"+File.Exists(newfilepath));
		}
		// The user path records the version through updateEncryptMessage before clearing its flag.
		// Clearing the last flag lets Update activate the scene.
		if (databasename.Contains ("user")) {
			DataBaseControllerHelper.updateEncryptMessage ( m_Version , m_VersionCode , new SQLiteUserHelper ("userdatabase.db"));
			isUserDataBaseNeedUpdate = false;
		} else {
			isBaseDataBaseNeedUpdate = false;
		}
		ToolsUtil.debugLog ("@#$ ReadAndCopyDataBaseFileInAndroid databasename=" + databasename + " end !!!!!!!!");
	}
	/// <summary>
	/// Posts a fixed JSON array of two guide entries as the "datamessage" form field to url. The
	/// entry keys match GuideData's fields, and the response is only logged.
	/// </summary>
	public void getServerMessage(string url){
		WWWForm form = new WWWForm ();
		form.AddField ("datamessage"  , "[  {    \"id\": 0.0,    \"description\": \"教学描述0\",    \"descriptionPosition_X\": 100.0,    \"descriptionPosition_Y\": 100.0,    \"isShowDescription\": true,    \"description_Width\": 100.0,    \"description_Height\": 100.0,    \"timeScale\": 0.0,    \"isCanSkipOnClickScreen\": false,    \"hightLightComponentPath\": \"shezhiButton\",    \"isClickComponentFun\": true  },  {    \"id\": 1.0,    \"description\": \"教学描述1\",    \"descriptionPosition_X\": 100.0,    \"descriptionPosition_Y\": 100.0,    \"isShowDescription\": true,    \"description_Width\": 100.0,    \"description_Height\": 100.0,    \"timeScale\": 1.0,    \"isCanSkipOnClickScreen\": false,    \"hightLightComponentPath\": \"renwuButton\",    \"isClickComponentFun\": true  }]");
		StartCoroutine (ConnectToServerGetMessage (url ,form));
	}
	public void showServerMessage(string serverMessage){
		ToolsUtil.debugLog("@#$ serverMessage="+serverMessage);
	}
	/// <summary>
	/// WWW sends a GET when no form is given and a POST with the form otherwise. The response text
	/// is passed on after completion without checking for an error.
	/// </summary>
	IEnumerator ConnectToServerGetMessage(string url , WWWForm wwwFrom = null){
		WWW www ;
		if(wwwFrom == null){
			www = new WWW(url);
		}else {
			www = new WWW(url , wwwFrom);
		}
		while (!www.isDone) {			
			yield return www;
		}

		showServerMessage(www.text);
	}
	void checkTablesMessage(){
	}
}
