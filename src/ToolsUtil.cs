/*
 * Static helpers for a Unity game: string and array codecs, a reflection mapper between SQLite
 * rows and plain objects, DES string encryption for user data, a schema and row sync from a
 * reference database to the user database, weighted random picks, and builders for server request
 * dictionaries. Rows read through paresSqliteDataReaderToDataTable become objects in
 * parseDataTableToList. The insert and update helpers go the other way, turning public fields into
 * the comma and bar text formats that the mapper parses back. Server calls fill a dictionary with
 * a mid code and hand it to DataBaseConnectionControl._instance. getConnectionServerParams adds
 * device fields and an MD5 signature to such a dictionary.
 */
using UnityEngine;
using Mono.Data.Sqlite;
using System.Data;
using System;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Every member is static, so the helpers work without an instance of this MonoBehaviour.
/// </summary>
public class ToolsUtil : MonoBehaviour
{
	public static string TALKINGDATA_APPID="YOUR_TALKINGDATA_APPID";

	/// <summary>
	/// Public mutable statics for loading state; nothing in this class reads or writes them.
	/// </summary>
	public static DateTime beginLoadingTime;
	public static bool isLoadingOver = false;

    public const string PRIVATE_KEY = "CHANGEME";
	public const int MAXDECRYPTSIZE = 128;

    //服务器地址
	public static string SERVER_URL="http://192.168.1.93:8080/GameServer/newclient/index.jsp";

    //用于服务器连接的加密密钥
    public static string SECURITYKEY = "YOUR_SECURITY_KEY";

    /// <summary>
    /// Maps a 1-based car id to its name: id 1 gives the first entry and id 10 the last. Any other
    /// id throws IndexOutOfRangeException. The name array is rebuilt on every call.
    /// </summary>
    public static string CARIDTONAME(int id)
    {
        string[] carnames = new string[] { 
            "HOTWHEELS",
            "BMWi8",
            "Vulcano",
            "Survolt",
            "Tuatara",
            "HanMaHX",
            "VIPERSRT_10",
            "Furai",
            "NOBLEM15",
            "LMP_F"};
        return carnames[id - 1];
    }

    /// <summary>
    /// The groups of level codes below reuse the same small values; LEVEL_PAIWEISAI and
    /// LEVEL_SHANGJIN are both 1. A code therefore means something only within its own group, and
    /// codes from different groups must not be compared.
    /// </summary>
    public const int LEVEL_PAIWEISAI = 1;
    public const int LEVEL_JISHISAI = 2;
    public const int LEVEL_ZHUIJISAI = 3;

    public const int LEVEL_SHANGJIN = 1;
    public const int LEVEL_GHOST = 2;
    public const int LEVEL_POLICE = 3;

    public const int LEVEL_PRO_WINERISKING = 0;
    public const int LEVEL_PRO_OVERLOAD = 1;
    public const int LEVEL_PRO_GHOST = 2;

    public const string MAPLIANYOUCHANG = "GameIn_Map1_LianYouChang";
    public const string MAPHUANGYUAN = "GameIn_Map2_HuangYuan";
    public const string MAPKUANGYEDUSHI = "GameIn_Map3_KuangYeDuShi";
    public const string MAPBALI = "GameIn_Map4_BaLi";
    public const string MAPZHONGGUOFENG = "GameIn_Map5_ZhongGuoFeng";
    public const string MAPTAIHU = "GameIn_Map6_TaiHu";

    public const int LEVEL_Type_Career = 0;
    public const int LEVEL_Type_DayInvite = 1;
    public const int LEVEL_Type_Team = 2;
    public const int LEVEL_Type_LimitChallenge = 3;

    public const int LEVEL_IsLock = 0;
    public const int LEVEL_Passed = 1;
    public const int LEVEL_Passing = 2;
    //-----------------------常量区域--------------------

    public const int TOKENCOINID = 100003;
    public const int TOKENDIAMONID = 100002;
    public const int TOKENMONTHCARDID = 100009;
    public const int TOKENRMBID = 100001;
    public const int VIPID = 110000;

    //------------------------sqlite pro语句-------

    public const string TABLE_NAME_PART = "零件";
    public const string TABLE_NAME_COMPONENT = "部件";

    //-----------------------sqlite pro语句-------
    public const string DATABASE_COMMON = "database.db";
    /// <summary>
    /// The user database name is also the argument the decrypt paths pass to getMD5KeyString.
    /// </summary>
    public const string DATABASE_USER = "userdatabase.db";

    public const string missionTableName = "任务";

    //-------------------基础关卡表名称---------------
    public const string LEVEL_DATA_TABLE_NAME = "基础关卡";

    //-------------------专家模式关卡表名称---------------
    public const string TABLE_NAME_EXPERTCARRER = "专家关卡";

    //-----------------sqlite data name-----------------
    //-------------------赛车表名称---------------
    public const string TABLE_NAME_CAR = "新车";

    //-------------------赛道警车表名称---------------
    public const string TABLE_NAME_TRACK_POLICECAR = "赛道警车";

    //-----------------sqlite data name-----------------
    //-------------------运货码头表名称---------------
    public const string TABLE_NAME_CONTAINER = "运货码头";

    //-------------------赛道表名称---------------
    public const string TABLE_NAME_TRACK = "赛道";

    //-------------------基础关卡奖励表名称---------------
    public const string LEVEL_DATA_REWARD_DATA_TABLE_NAME = "奖励";

    //-------------------道具表名称-------------
    public const string TABLE_NAME_PROPS = "道具";

    //-----------------用户名称-----------------
    public const string TABLE_NAME_USER = "用户";

    //-----------------版本----------------------
    public const string TABLE_NAME_VERSION = "版本";

    //-----------------秘钥----------------------
    public const string TABLE_NAME_MD5KEYCODE = "秘钥";

    //mysql
    //-------------------车队等级提升表名称---------------
    public const string TABLE_NAME_CARTEAMGRADENEEDNUMBER = "车队等级";

    /// <summary>
    /// TABLE_NAME_MD5KEYCODE above gets special treatment in checkUserTableIsNew: its rows are
    /// overwritten from the reference database on every sync and are never logged.
    /// </summary>
    public const string TABLE_NAME_SHOPPING = "商城";
    public const string TABLE_NAME_VIP = "VIP";

    //加密用数据
    public const string MD5KEYCODENAME = "MD5KEYCODENAME";

    /// <summary>
    /// DES key returned by getMD5KeyString. DES needs exactly 8 key bytes and the same string also
    /// becomes the IV, so any new value must encode to 8 UTF-8 bytes.
    /// </summary>
    private static string md5keycode = "\u001C?\"03??&";

    //----Unity相关静态变量

    public const string DATABASECODEKEY = "J???{T??";
    public const string GAMEIN_UIROOT = "GameInUI Root";
    public const string GAMEIN_ALLCARS = "GameInAllCars";

    //角度增加周期
    public const float AROUND_EULER = 8.0f;

    //---------------------兑换码相关内容------------------
    public const int EXCHANGE_CODE_0_GOLDDIAMON = 0;
    public const int EXCHANGE_CODE_1_CAR = 1;
    public const int EXCHANGE_CODE_2_PART = 2;
    public const int EXCHANGE_CODE_3_COMPONENT = 3;
    //------------------------------------------------------
    //-------------------------服务器-----------------------
    //用于兑换码的midcode
    public const int SERVER_MID_CODE_EXCHANGE_2 = 2;
    //用于服务器请求的midcode
    public const int SERVER_MID_CODE_GAMEINIT_3 = 3;
    //用于发送赛车信息midcode
    public const int SERVER_MID_CODE_CARMESSAGE_4 = 4;

    //用于控制用户请求活动
    public const int SERVER_ACTIVITY_TYPEID_15 = 15;
    public const int SERVER_ACTIVITY_TYPEID_18 = 18; //日登录

    /// <summary>
    /// Time.time of the last vibration passed on by phoneShake. It starts at 0, so phoneShake does
    /// nothing until more than one second of game time has passed.
    /// </summary>
    private static float lastPhoneShakeTime = 0;
    //--------------------用于方案选择界面当中的自动弹出功能-----------
    public static bool isPopup = true;

    //----------------判断是否过度发送消息，若间隔时间大于一定值  发送请求是时------------
    private static DateTime lastPushTime = DateTime.Now;

    /// <summary>
    /// Single logging funnel. Callers here prefix messages with "@#$", which makes them easy to
    /// filter.
    /// </summary>
    public static void debugLog(string log)
    {
        Debug.Log(log);
    }

    //将字符数组转为整型数组****1,2,3,4,5,6***的形式
    public static int[] paresStringArrayToIntArray(string arraystring)
    {
        // Parses "1,2,3" into {1,2,3}; a null or empty string gives an empty array. Spaces are
        // accepted around a number, but an empty part such as in "1,,2" or a non-numeric part
        // makes int.Parse throw. This is the inverse of paresIntArrayToStringArray.
        if (arraystring == null || arraystring.Length == 0)
        {
            return new int[0];
        }
        string[] stringarray = arraystring.Split(',');
        int[] templatearray = new int[stringarray.Length];
        for (int index = 0; index < stringarray.Length; index++)
        {
            templatearray[index] = int.Parse(stringarray[index]);
        }
        return templatearray;
    }


    /// <summary>
    /// Converts each string with Convert.ChangeType to T. Numbers are parsed using the current
    /// culture, and a string that cannot be converted throws.
    /// </summary>
    public static T[] paresStringArrayToTargetTypeArray<T>(string[] stringarray)
    {        
        T[] tempTArray = new T[stringarray.Length];
        for (int index = 0; index < stringarray.Length; index++)
        {
            tempTArray[index] = (T)Convert.ChangeType(stringarray[index], typeof(T));
        }
        return tempTArray;
    }


    /// <summary>
    /// The conversion target comes from type, but the result is then unboxed to T. So type must be
    /// exactly T's type: converting to long and casting to int throws InvalidCastException.
    /// </summary>
    public static T[] paresStringArrayToTargetTypeArray<T>(string[] stringarray,System.Type type)
    {
        T[] tempTArray = new T[stringarray.Length];
        for (int index = 0; index < stringarray.Length; index++)
        {
            tempTArray[index] = (T)Convert.ChangeType(stringarray[index], type);
        }
        return tempTArray;
    }

    /// <summary>
    /// Converts a jagged string array row by row through the typed overload. Rows may have
    /// different lengths, and a null row throws.
    /// </summary>
    public static T[][] paresStringArraysToTargetTypeArray<T>(string[][] stringarray, System.Type type)
    {
        T[][] tempTArraysArray = new T[stringarray.Length][];
        for (int index = 0; index < stringarray.Length; index++)
        {
            tempTArraysArray[index] = paresStringArrayToTargetTypeArray<T>(stringarray[index], type);
        }
        return tempTArraysArray;
    }

    /// <summary>
    /// Builds the text form stored in the database. Scalars and null use string concatenation, so
    /// null gives "". One-dimensional arrays of the listed element types become "a,b,c", and jagged
    /// arrays become rows joined by "|", e.g. int[][]{{1,2},{3}} gives "1,2|3".
    /// </summary>
    public static string paresToString<T>(T input)
    {
        // Concatenating with string.Empty turns null into "" instead of throwing, so the null
        // check can return it directly.
        string resultstring = string.Empty + input;
        if (input == null)
            return resultstring;
        // Dispatch works on the type's name, such as "System.Int32[][]". The "[][]" test must come
        // before the "[]" test, because every jagged name also contains "[]".
        Type type = input.GetType();
        //如果是多维数组
        if (type.ToString().Contains("[][]"))
        {
            // Element types are matched in a fixed order by name. An array of any other element
            // type keeps the plain ToString text set above, which is only the type name.
            if (type.ToString().Contains(typeof(string).ToString()))
            {
                resultstring = paresObjectArraysToString((string[][])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(int).ToString()))
            {
                resultstring = paresObjectArraysToString((int[][])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(float).ToString()))
            {
                resultstring = paresObjectArraysToString((float[][])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(double).ToString()))
            {
                resultstring = paresObjectArraysToString((double[][])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(bool).ToString()))
            {
                resultstring = paresObjectArraysToString((bool[][])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(char).ToString()))
            {
                resultstring = paresObjectArraysToString((char[][])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(long).ToString()))
            {
                resultstring = paresObjectArraysToString((long[][])Convert.ChangeType(input, type));
            }
        }        
        else if (type.ToString().Contains("[]"))//如果是数组
        {
            // The one-dimensional branch uses the same name matching and order as the jagged
            // branch.
            if (type.ToString().Contains(typeof(string).ToString()))
            {
                resultstring = paresObjectArrayToString((string[])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(int).ToString()))
            {
                resultstring = paresObjectArrayToString((int[])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(float).ToString()))
            {
                resultstring = paresObjectArrayToString((float[])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(double).ToString()))
            {
                resultstring = paresObjectArrayToString((double[])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(bool).ToString()))
            {
                resultstring = paresObjectArrayToString((bool[])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(char).ToString()))
            {
                resultstring = paresObjectArrayToString((char[])Convert.ChangeType(input, type));
            }
            else if (type.ToString().Contains(typeof(long).ToString()))
            {
                resultstring = paresObjectArrayToString((long[])Convert.ChangeType(input, type));
            }
        }
        // For non-array inputs this is still the concatenated ToString value set at the top.
        return resultstring;
    }

    /// <summary>
    /// Calls ToString on every element, so a null element throws NullReferenceException.
    /// </summary>
    public static string[] paresObjectArrayToStringArray<T>(T[] array)
    {
        string[] stringarray = new string[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            stringarray[i] = array[i].ToString();
        }
        return stringarray;
    }

    //将整型数组转为字符数组******1,2,3,4*******的形式
    public static string paresIntArrayToStringArray(int[] intarray)
    {
        // Joins with commas and no trailing separator: {1,2,3} gives "1,2,3", a one-element array
        // gives "7", and null or empty gives "".
        string strings = string.Empty;
        if (intarray != null)
        {
            for (int index = 0; index < intarray.Length; index++)
            {
                strings += (index != intarray.Length - 1) ? (intarray[index] + ",") : (intarray[index] + string.Empty);
            }
        }
        return strings;
    }

    /// <summary>
    /// Same comma join for strings. A null element adds nothing, so {"a",null,"b"} gives "a,,b".
    /// </summary>
    public static string paresStringArrayToString(string[] stringarray)
    {
        string outputString = string.Empty;
        if (stringarray != null)
        {
            for (int index = 0; index < stringarray.Length; index++)
            {
                outputString += (index != stringarray.Length - 1) ? (stringarray[index] + ",") : (stringarray[index] + string.Empty);
            }
        }
        return outputString;
    }

    /// <summary>
    /// Generic comma join using each element's ToString. Unlike the string version, a null element
    /// throws here.
    /// </summary>
    public static string paresObjectArrayToString<T>(T[] stringarray)
    {
        string outputString = string.Empty;
        if (stringarray != null)
        {
            for (int index = 0; index < stringarray.Length; index++)
            {
                outputString += (index != stringarray.Length - 1) ? (stringarray[index].ToString() + ",") : (stringarray[index].ToString() + string.Empty);
            }
        }
        return outputString;
    }

    /// <summary>
    /// Each non-null row is comma-joined, and rows are separated by "|". A null row contributes no
    /// text.
    /// </summary>
    public static string paresObjectArraysToString<T>(T[][] objectarrays)
    {
        string outputstring = string.Empty;
        if (objectarrays != null)
        {
            for (int index = 0; index < objectarrays.Length; index++)
            {
                if (objectarrays[index] != null)
                {
                    outputstring += (index != objectarrays.Length - 1) ? (paresStringArrayToString(paresObjectArrayToStringArray<T>(objectarrays[index])) + "|") : (paresStringArrayToString(paresObjectArrayToStringArray<T>(objectarrays[index])) + string.Empty);
                }
            }
        }
        return outputstring;
    }

    //从数据表reader中返回数据并生成datatable类型
    public static DataTable paresSqliteDataReaderToDataTable(SqliteDataReader sqlitedataReader, bool isNeedDecrypt=false)
    {
        // Copies every row of the reader into a new DataTable whose column names and types come
        // from the reader. The method closes and disposes the reader, so callers must not use it
        // afterwards. A null reader gives an empty table.
        DataTable datatable = new DataTable();

        if (sqlitedataReader!=null)
        {
            for (int index = 0; index < sqlitedataReader.FieldCount; index++)
            {
                datatable.Columns.Add(sqlitedataReader.GetName(index), sqlitedataReader.GetFieldType(index));
            }
            while (sqlitedataReader.Read())
            {
                DataRow datarow = datatable.NewRow();
                for (int datatableindex = 0; datatableindex < datatable.Columns.Count; datatableindex++)
                {                    
                    // The value is converted back to the column's declared type. DBNull is kept as
                    // is, because Convert.ChangeType cannot produce it.
                    System.Type colType = sqlitedataReader.GetFieldType(datatableindex);
                    object _value = sqlitedataReader.GetValue(datatableindex);
                    //如果需要解密
                    if (isNeedDecrypt)
                    {
                        // Only string-typed columns are decrypted, always with the user-database
                        // key. Numeric columns are stored in plain form.
                        string _valueString = _value.ToString();
                        if (colType.Equals(typeof(string)))
                        {                            
                            _value = MD5DecryptString(_valueString, getMD5KeyString(DATABASE_USER));
                        }
                    }
                    
                    datarow[sqlitedataReader.GetName(datatableindex)] = _value is DBNull ? _value : Convert.ChangeType(_value, colType);
                }
                datatable.Rows.Add(datarow);
            }
            sqlitedataReader.Close();
            sqlitedataReader.Dispose();            
        }
        return datatable;
    }

    //----显示数据表中的所有数据----
    public static void showTableMessage(DataTable dt)
    {
        // Logs one line per row as name=value pairs joined with no separator, which is meant for
        // reading only.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow datarow = dt.Rows[i];
            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                sb.Append(dt.Columns[j].ColumnName);
                sb.Append("=");
                sb.Append(datarow[j]);
            }
            debugLog("@#$" + sb.ToString());
        }
    }
    //将获取的sqlite数据转为指定对象
    public static List<T> parseDataTableToList<T>(T myclass, DataTable datatable)
    {
        // Turns each row into a new instance of myclass's runtime type; myclass itself only
        // supplies the type. The instance is created with Activator, and non-public parameterless
        // constructors are allowed. Only public fields whose names match a column are filled, and
        // unmatched fields keep their defaults.
        List<T> entitylist = new List<T>();
        Assembly assembly = Assembly.GetExecutingAssembly();
        FieldInfo[] fieldinfos = myclass.GetType().GetFields();

        for (int index = 0; index < datatable.Rows.Count; index++)
        {
            DataRow datarow = datatable.Rows[index];

            //----得到临时的流程矿机中部件类别
            object obj = System.Activator.CreateInstance(myclass.GetType(), true);

            for (int fieldnameindex = 0; fieldnameindex < fieldinfos.Length; fieldnameindex++)
            {
                FieldInfo fieldinfo = fieldinfos[fieldnameindex];
                string fieldname = fieldinfo.Name;

                if (datatable.Columns.Contains(fieldname))
                {
                    // Scalar field types are converted from the cell's string form, so booleans
                    // must be stored as text that bool.Parse accepts, such as "True".
                    if (fieldinfo.FieldType.Equals(typeof(string))
                    || fieldinfo.FieldType.Equals(typeof(double))
                    || fieldinfo.FieldType.Equals(typeof(float))
                    || fieldinfo.FieldType.Equals(typeof(int))
                    || fieldinfo.FieldType.Equals(typeof(char))
                    || fieldinfo.FieldType.Equals(typeof(long))
                    || fieldinfo.FieldType.Equals(typeof(bool))
                    || fieldinfo.FieldType.Equals(typeof(string)))
                    {
                        // A DBNull cell reads as "". Number and bool fields keep their default in
                        // that case, while string fields receive "".
                        string value = datarow[fieldname].ToString();
                        //a null number keeps the field's default
                        if (!datarow.IsNull(fieldname) || fieldinfo.FieldType.Equals(typeof(string)))
                            fieldinfo.SetValue(obj, Convert.ChangeType(value, fieldinfo.FieldType));
                    }
                    else if (fieldinfo.FieldType.ToString().Contains("[][]"))//如果tempbasictypestring是多维数组 适应Byte/Char/bool/short/int/long/float/double/String/Date
                    {
                        // Jagged fields use the paresToString format: "1,2|3" splits on "|" into
                        // rows and then on "," into cells, giving {{1,2},{3}}. An empty cell
                        // yields one row holding one "", which only string element types can
                        // convert.
                        string tempbasictypestring = datarow[fieldname].ToString();
                        string[] stringarray_row = tempbasictypestring.Split('|');
                        string[][] stringarray_column = new string[stringarray_row.Length][];
                        for (int stringarray_index = 0; stringarray_index < stringarray_row.Length; stringarray_index++)
                        {
                            stringarray_column[stringarray_index] = stringarray_row[stringarray_index].Split(',');
                        }

                        if (fieldinfo.FieldType.ToString().Contains(typeof(string).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArraysToTargetTypeArray<string>(stringarray_column, typeof(string)));
                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(int).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArraysToTargetTypeArray<int>(stringarray_column, typeof(int)));
                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(float).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArraysToTargetTypeArray<float>(stringarray_column, typeof(float)));
                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(double).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArraysToTargetTypeArray<double>(stringarray_column, typeof(double)));
                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(bool).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArraysToTargetTypeArray<bool>(stringarray_column, typeof(bool)));

                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(char).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArraysToTargetTypeArray<char>(stringarray_column, typeof(char)));

                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(long).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArraysToTargetTypeArray<long>(stringarray_column, typeof(long)));

                        }
                    }
                    else if (fieldinfo.FieldType.ToString().Contains("[]")) //如果是数组  适应Byte/Char/bool/short/int/long/float/double/String/Date
                    {
                        // One-dimensional fields split on commas. An empty cell is replaced with
                        // an empty array so that numeric types do not try to parse "".
                        string tempbasictypestring = datarow[fieldname].ToString();
                        string[] stringarray = tempbasictypestring.Split(',');


                        if (!tempbasictypestring.Contains(",") && tempbasictypestring.Equals(string.Empty))
                        {
                            stringarray = new string[] { };
                        }

                        if (fieldinfo.FieldType.ToString().Contains(typeof(string).ToString()))
                        {
                            fieldinfo.SetValue(obj, (stringarray));
                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(int).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArrayToTargetTypeArray<int>(stringarray, typeof(int)));
                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(float).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArrayToTargetTypeArray<float>(stringarray, typeof(float)));
                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(double).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArrayToTargetTypeArray<double>(stringarray, typeof(double)));
                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(bool).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArrayToTargetTypeArray<bool>(stringarray, typeof(bool)));

                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(char).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArrayToTargetTypeArray<char>(stringarray, typeof(char)));

                        }
                        else if (fieldinfo.FieldType.ToString().Contains(typeof(long).ToString()))
                        {
                            fieldinfo.SetValue(obj, paresStringArrayToTargetTypeArray<long>(stringarray, typeof(long)));

                        }
                    }
                }
            }

            // Every row adds one entry, so the list has the same length and order as
            // datatable.Rows.
            entitylist.Add((T)obj);
        }
        return entitylist;
    }

    //des加密
    public static string MD5EncryptString(string inputstring, string skey)
    {
        // Encrypts with DES using the provider's defaults, CBC mode and PKCS7 padding, with the
        // key string used as both key and IV. skey must encode to exactly 8 UTF-8 bytes. Output is
        // uppercase hex: 5 input bytes pad to one 8-byte block, giving 16 hex characters, and
        // exactly 8 bytes add a full padding block, giving 32.
        byte[] sourcebyte = UTF8Encoding.UTF8.GetBytes(inputstring);
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = UTF8Encoding.UTF8.GetBytes(skey);
        des.IV = UTF8Encoding.UTF8.GetBytes(skey);
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
        cs.Write(sourcebyte, 0, sourcebyte.Length);
        cs.FlushFinalBlock();

        StringBuilder buffer = new StringBuilder();

        // Each cipher byte becomes two uppercase hex digits, e.g. 10 becomes "0A".
        foreach (byte b in ms.ToArray())
        {
            buffer.AppendFormat("{0:X2}", b);
        }

        cs.Flush();
        cs.Clear();
        cs.Close();
        cs = null;

        ms.Flush();
        ms.Dispose();
        ms.Close();
        ms = null;

        return buffer.ToString();
    }

    //des解密
    public static string MD5DecryptString(string todecryptstring, string skey)
    {
        // Reverses MD5EncryptString. The input must be hex text produced by it with the same
        // 8-byte key.
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();

        //Convert the hex string to a byte array
        byte[] inputByteArray = new byte[todecryptstring.Length / 2];
        // Reads two hex characters per byte, in either case. An odd trailing character is dropped
        // by the integer division.
        for (int y = 0; y < todecryptstring.Length / 2; y++)
        {
            int i = (Convert.ToInt32(todecryptstring.Substring(y * 2, 2), 16));
            inputByteArray[y] = (byte)i;

        }

        des.Key = UTF8Encoding.UTF8.GetBytes(skey);
        des.IV = UTF8Encoding.UTF8.GetBytes(skey);

        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
        cs.Write(inputByteArray, 0, inputByteArray.Length);
        // FlushFinalBlock removes the PKCS7 padding, so the bytes read next hold only the original
        // UTF-8 text.
        cs.FlushFinalBlock();

        byte[] c = ms.ToArray();

        cs.Flush();
        cs.Clear();
        cs.Close();
        cs = null;

        ms.Flush();
        ms.Dispose();
        ms.Close();
        ms = null;

        return UTF8Encoding.UTF8.GetString(c);
    }

    /// <summary>
    /// Both parameters are ignored; every database name returns the same stored key.
    /// </summary>
    public static string getMD5KeyString(string databaseName = DATABASE_USER, bool isReset = false)
    {
        return md5keycode;
    }

    //从sqlite中取出所有的表名,
    //然后得到每个表的表头，去对应username的数据库中找是否有对应的表
    //取名对应的表中找是否相应的表头
    //若没有则创建
    //对于角色缓存数据库需要在每次启动的时候加入新的表（若有）
    public static void checkUserTableIsNew(string referenceDataBaseName, string mydatabase)
    {
        // Brings the user database in line with the reference database, table by table. Missing
        // tables are created from their stored CREATE statements, and missing columns are added
        // and filled by id. Rows whose id exists only in the reference are inserted, and user rows
        // whose id is absent from the reference are deleted. The key table is overwritten row by
        // row. Every table must have an id column.
        SQLiteHelper referencesqlitehelper = new SQLiteHelper(referenceDataBaseName);
        SQLiteHelper mysqlitehelper = new SQLiteHelper(mydatabase);

        // sqlite_master rows with type 'table' carry each table's name and the exact CREATE
        // statement. That statement is replayed when the user database lacks the table.
        string tablenamecommandtext = "select name,sql from sqlite_master where type='table'";

        DataTable referencebasinfomation_commontabinfo = paresSqliteDataReaderToDataTable(referencesqlitehelper.ExecuteQuery(tablenamecommandtext));

        foreach (DataRow datarow in referencebasinfomation_commontabinfo.Rows)
        {
            //从common.db中取出Table的名称
            string tablename = datarow["name"].ToString();
            debugLog("@#$ tableName=" + tablename);
            //如果user.db中没在对应的表格存在则直接插入
            if (!mysqlitehelper.TableNameIsExit(tablename))
            {
                debugLog("@#$ dr[sql].ToString()=" + datarow["sql"].ToString());
                mysqlitehelper.ExecuteQuery(datarow["sql"].ToString());
            }
            else//如果已经存在该表
            {
                //判断完整个表格的所有表头
                string tableInfocommandtext = "PRAGMA table_info('" + tablename.Replace("'", "''") + "')";

                DataTable reference_tablenameAllMessageTable = paresSqliteDataReaderToDataTable(referencesqlitehelper.ExecuteQuery(tableInfocommandtext));
                DataTable userAllMessageTable = paresSqliteDataReaderToDataTable(mysqlitehelper.ExecuteQuery(tableInfocommandtext));

                //notice 插入所需要新加的NEWNAME
                foreach (DataRow reference_row in reference_tablenameAllMessageTable.Rows)
                {
                    string columnName = reference_row["name"].ToString();
                    debugLog("@#$ columnName=" + columnName);
                    // DataTable.Select compares case-insensitively by default, so a user column
                    // differing only in letter case counts as present.
                    if (userAllMessageTable.Select("name like '" + columnName.Replace("'", "''") + "'").Length <= 0)
                    {
                        // The new column gets the reference's declared type, plus a DEFAULT clause
                        // only when the reference defines one.
                        string addNewColumnCommandText = "ALTER TABLE " + tablename + " ADD " + columnName + " " + reference_row["type"].ToString() + (reference_row["dflt_value"].ToString() == "" ? "" : " DEFAULT " + reference_row["dflt_value"]);

                        debugLog("@#$ addNewColumnCommandText=" + addNewColumnCommandText);
                        mysqlitehelper.ExecuteQuery(addNewColumnCommandText);

                        //将数据存入
                        string[] columns = new string[1];
                        columns[0] = columnName;
                        // After the column is added, its values are copied from the reference row
                        // with the same id, one UPDATE per row.
                        DataTable reference_userAllMessageTable = paresSqliteDataReaderToDataTable(referencesqlitehelper.ReadFullTable(tablename));
                        foreach (DataRow r in reference_userAllMessageTable.Rows)
                        {
                            debugLog("@#$ columnvalue=" + r[columnName].ToString() + ",id=" + r["id"].ToString());
                            string[] values = new string[1];
                            values[0] = r[columnName].ToString();
                            mysqlitehelper.UpdateValuesById(tablename, columns, values, r["id"].ToString()).Close();
                        }
                    }
                }
            }
            //将所有的表又重新进行赋值
            DataTable reference_userAllMessageTable_new = paresSqliteDataReaderToDataTable(referencesqlitehelper.ReadFullTable(tablename));
            //User数据 ID 全部数据
            DataTable userAllMessageTable_new = paresSqliteDataReaderToDataTable(mysqlitehelper.ReadFullTable(tablename));
            //Column名称
            string[] columnNames = new string[reference_userAllMessageTable_new.Columns.Count];
            // The full tables are read again after the column changes, so this name list includes
            // the columns just added.
            for (int tableCountIndex = 0; tableCountIndex < columnNames.Length; tableCountIndex++)
            {
                columnNames[tableCountIndex] = reference_userAllMessageTable_new.Columns[tableCountIndex].ColumnName;
                debugLog("@#$ columnNames[" + tableCountIndex + "]=" + columnNames[tableCountIndex]);
            }

            foreach (DataRow reference_AllMessage in reference_userAllMessageTable_new.Rows)
            {
                // Text ids are matched with LIKE and doubled single quotes. Integer ids are
                // matched with "=", so that 5 matches 5 rather than a string comparison.
                string EXITCOMMANDTEXT_id = "id like '" + reference_AllMessage["id"].ToString().Replace("'", "''") + "'";
                debugLog("@#$ userAllMessageTable.Columns[id].DataType=" + reference_userAllMessageTable_new.Columns["id"].DataType);
                if (reference_userAllMessageTable_new.Columns["id"].DataType.Equals(typeof(int)) ||
                    reference_userAllMessageTable_new.Columns["id"].DataType.Equals(typeof(long)))
                {
                    EXITCOMMANDTEXT_id = "id = " + reference_AllMessage["id"].ToString();
                }
                //如果用户数据库中没有这一行数据，则添加这一行
                if (userAllMessageTable_new.Select(EXITCOMMANDTEXT_id).Length <= 0)
                {
                    string[] values = new string[columnNames.Length];
                    for (int valueindex = 0; valueindex < columnNames.Length; valueindex++)
                    {
                        values[valueindex] = reference_AllMessage[columnNames[valueindex]].ToString();
                        if (reference_userAllMessageTable_new.Columns[valueindex].DataType.Equals(typeof(int)) ||
                    reference_userAllMessageTable_new.Columns[valueindex].DataType.Equals(typeof(long)))
                        {
                            debugLog("@#$ values[" + columnNames[valueindex] + "]=" + values[valueindex] + ",ToolsUtil.MD5DecryptString(values[" + columnNames[valueindex] + "])=" + values[valueindex]);
                        }
                        else
                        {
                            // For non-integer columns, the log line shows the value decrypted with
                            // the user key, for display only. The inserted values stay exactly as
                            // read.
                            debugLog("@#$ values[" + columnNames[valueindex] + "]=" + values[valueindex] + ",ToolsUtil.MD5DecryptString(values[" + columnNames[valueindex] + "])=" + MD5DecryptString(values[valueindex], getMD5KeyString(DATABASE_USER)));
                        }
                    }
                    mysqlitehelper.InsertValues(tablename, columnNames, values).Close();
                }

                // The key table is always overwritten from the reference, even for rows the user
                // database already holds.
                if (tablename.Equals(TABLE_NAME_MD5KEYCODE))
                {
                    string[] values = new string[columnNames.Length];
                    for (int valueindex = 0; valueindex < columnNames.Length; valueindex++)
                    {
                        values[valueindex] = reference_AllMessage[columnNames[valueindex]].ToString();
                        debugLog("@#$ values[" + columnNames[valueindex] + "]");

                    }
                    mysqlitehelper.UpdateValuesById(tablename, columnNames, values, reference_AllMessage["id"].ToString()).Close();
                }
            }

            //如果参考库中没有相对应的ID这行数据则删除数据
            foreach (DataRow dr in userAllMessageTable_new.Rows)
            {
                // User rows whose id no longer exists in the reference are deleted. The id
                // column's type picks "=" for integers or LIKE for text, as in the insert pass.
                if (userAllMessageTable_new.Columns["id"].DataType.Equals(typeof(int)) ||
                userAllMessageTable_new.Columns["id"].DataType.Equals(typeof(long)))
                {
                    if (reference_userAllMessageTable_new.Select("id = " + dr["id"].ToString()).Length <= 0)
                    {
                        mysqlitehelper.DeleteValuesAND(tablename, new string[] { "id" }, new string[] { " = " }, new string[] { dr["id"].ToString() });
                    }
                }
                else
                {
                    if (reference_userAllMessageTable_new.Select("id like '" + dr["id"].ToString().Replace("'", "''") + "'").Length <= 0)
                    {
                        mysqlitehelper.DeleteValuesAND(tablename, new string[] { "id" }, new string[] { " like " }, new string[] { dr["id"].ToString() });
                    }
                }

            }

            //显示该表格所有数据
            userAllMessageTable_new.Clear();
            reference_userAllMessageTable_new.Clear();
            // The table is read again after all changes for the log. The key table is excluded
            // from logging.
            userAllMessageTable_new = paresSqliteDataReaderToDataTable(mysqlitehelper.ReadFullTable(tablename));
            if (!tablename.Equals(TABLE_NAME_MD5KEYCODE))
            {
                showTableMessage(userAllMessageTable_new);
            }
            userAllMessageTable_new.Clear();
        }

        // Both connections are closed and then destroyed, after all tables have been processed.
        mysqlitehelper.CloseConnection();
        referencesqlitehelper.CloseConnection();

        mysqlitehelper.destroy();
        referencesqlitehelper.destroy();
    }
    //通过类型字符串，得到sqlite对应的类型字符串
    public static string getSqliteDataTypeFromType(string s_type)
    {
        // Maps a CLR type name such as "System.Int32" to an SQLite column type. s_type must
        // resolve through Type.GetType. By SQLite's affinity rules, a declared type containing
        // "INT" gets integer affinity, so "INTERGER " still behaves as an integer column. Unlisted
        // types get "TEXT".
        System.Type type = Type.GetType(s_type);
        string tempsqlitedatatypestring = "TEXT";
        if (type.Equals(typeof(string)))
        {
            tempsqlitedatatypestring = "TEXT";
        }
        else if (type.Equals(typeof(bool)))
        {
            tempsqlitedatatypestring = "TEXT";
        }
        else if (type.Equals(typeof(short)))
        {
            tempsqlitedatatypestring = "INTERGER ";
        }
        else if (type.Equals(typeof(int)))
        {
            tempsqlitedatatypestring = "INTERGER ";
        }
        else if (type.Equals(typeof(long)))
        {
            tempsqlitedatatypestring = "INTERGER ";
        }
        else if (type.Equals(typeof(float)))
        {
            tempsqlitedatatypestring = "REAL ";
        }
        else if (type.Equals(typeof(double)))
        {
            tempsqlitedatatypestring = "REAL ";
        }
        else if (type.Equals(typeof(decimal)))
        {
            tempsqlitedatatypestring = "REAL ";
        }
        else if (type.Equals(typeof(char)))
        {
            tempsqlitedatatypestring = "TEXT";
        }
        else if (type.Equals(typeof(DateTime)))
        {
            tempsqlitedatatypestring = "TEXT";
        }
        else if (type.Equals(typeof(byte)))
        {
            tempsqlitedatatypestring = "TEXT";
        }
        return tempsqlitedatatypestring;
    }


    public static void insertMessageToDataBase<T>(T inputClass, SQLiteHelper sqliteHelper, string tableName)
    {
        string commandText = "PRAGMA table_info('" + tableName.Replace("'", "''") + "')";
        DataTable tablenameAllMessageTable = ToolsUtil.paresSqliteDataReaderToDataTable(sqliteHelper.ExecuteQuery(commandText));

        string[] columns = new string[tablenameAllMessageTable.Rows.Count];
        string[] values = new string[columns.Length];
        for (int index = 0; index < tablenameAllMessageTable.Rows.Count; index++)
        {
            columns[index] = tablenameAllMessageTable.Rows[index]["name"].ToString();
            System.Reflection.FieldInfo tempfieldinfo = inputClass.GetType().GetField(columns[index]);
            values[index] = paresToString<object>(tempfieldinfo.GetValue(inputClass));

        }

        sqliteHelper.InsertValues(tableName, columns, values);
        sqliteHelper.CloseConnection();
    }

    /// <summary>
    /// Same column-to-field mapping as insertMessageToDataBase, but the insert goes through
    /// SQLiteUserHelper.InsertEncryptValues.
    /// </summary>
    public static void insertEncryptMessageToDataBase<T>(T inputClass, SQLiteUserHelper sqliteHelper, string tableName)
    {
        string commandText = "PRAGMA table_info('" + tableName.Replace("'", "''") + "')";
        DataTable tablenameAllMessageTable = paresSqliteDataReaderToDataTable(sqliteHelper.ExecuteQuery(commandText));

        string[] columns = new string[tablenameAllMessageTable.Rows.Count];
        string[] values = new string[columns.Length];
        for (int index = 0; index < tablenameAllMessageTable.Rows.Count; index++)
        {
            columns[index] = tablenameAllMessageTable.Rows[index]["name"].ToString();
            System.Reflection.FieldInfo tempfieldinfo = inputClass.GetType().GetField(columns[index]);
            values[index] = paresToString<object>(tempfieldinfo.GetValue(inputClass));

        }
        sqliteHelper.InsertEncryptValues(tableName, columns, values);
        sqliteHelper.CloseConnection();
    }

    /// <summary>
    /// Like insertEncryptMessageToDataBase, except that when the table has an id column it is
    /// removed from both lists, so the insert omits id, e.g. {id,name,level} becomes {name,level}.
    /// </summary>
    public static void insertEncryptIdAutoIncrementMessageToDataBase<T>(T inputClass, SQLiteUserHelper sqliteHelper, string tableName)
    {
        string commandText = "PRAGMA table_info('" + tableName.Replace("'", "''") + "')";
        DataTable tablenameAllMessageTable = paresSqliteDataReaderToDataTable(sqliteHelper.ExecuteQuery(commandText));

        string[] columns = new string[tablenameAllMessageTable.Rows.Count];
        string[] values = new string[columns.Length];
        for (int index = 0; index < tablenameAllMessageTable.Rows.Count; index++)
        {
            columns[index] = tablenameAllMessageTable.Rows[index]["name"].ToString();
            System.Reflection.FieldInfo tempfieldinfo = inputClass.GetType().GetField(columns[index]);
            values[index] = paresToString<object>(tempfieldinfo.GetValue(inputClass));

        }
        // The Select test is case-insensitive, while the copy loop below skips only a column named
        // exactly "id". Tables are expected to name it in lower case.
        if (tablenameAllMessageTable.Select("name like 'id'").Length > 0)
        {
            string[] columnstemp = new string[columns.Length - 1];
            string[] valuestemp = new string[columns.Length - 1];
            // temp becomes 1 once id has been passed, so later entries shift down one slot to fill
            // the gap.
            int temp = 0;
            for (int index = 0; index < columns.Length; index++)
            {
                if (!columns[index].Equals("id"))
                {
                    columnstemp[index - temp] = columns[index];
                    valuestemp[index - temp] = values[index];
                }
                else
                {
                    temp = 1;
                }
            }
            columns = columnstemp;
            values = valuestemp;
        }
        sqliteHelper.InsertValuesIdAutoIncrement(tableName, columns, values);
        sqliteHelper.CloseConnection();
    }

    /// <summary>
    /// Element-wise sum: {1,2}+{3,4} gives {4,6}. Arrays of different lengths throw UnityException.
    /// Sums are not checked, so they wrap on int overflow.
    /// </summary>
    public static int[] intArraysAdd(int[] addArray, int[] addArray1)
    {
        if (addArray.Length == addArray1.Length)
        {
            int[] addarrayresult = new int[addArray.Length];
            for (int indexint = 0; indexint < addarrayresult.Length; indexint++)
            {
                addarrayresult[indexint] = addArray[indexint] + addArray1[indexint];
            }
            return addarrayresult;
        }
        else
        {
            throw new UnityException("intArraysAdd 两个相加的数组长度不一致");
        }
    }

    /// <summary>
    /// Float version of intArraysAdd, with the same rule that the lengths must be equal.
    /// </summary>
    public static float[] floatArraysAdd(float[] addArray, float[] addArray1)
    {
        if (addArray.Length == addArray1.Length)
        {
            float[] addarrayresult = new float[addArray.Length];
            for (int indexint = 0; indexint < addarrayresult.Length; indexint++)
            {
                addarrayresult[indexint] = addArray[indexint] + addArray1[indexint];
            }
            return addarrayresult;
        }
        else
        {
            throw new UnityException("floatArraysAdd 两个相加的数组长度不一致");
        }
    }

    //将数据写入到sqlite数据文件static中
    public static void updateMessageToDataBaseById<T>(T inputClass, SQLiteHelper sqliteHelper, string tableName, string idValue)
    {
        // Writes every column, id included, from the object's same-named public fields to the row
        // selected by idValue. The connection is closed afterwards.
        string commandText = "PRAGMA table_info('" + tableName.Replace("'", "''") + "')";
        DataTable tablenameAllMessageTable = paresSqliteDataReaderToDataTable(sqliteHelper.ExecuteQuery(commandText));

        string[] columns = new string[tablenameAllMessageTable.Rows.Count];
        string[] values = new string[columns.Length];
        for (int index = 0; index < tablenameAllMessageTable.Rows.Count; index++)
        {
            columns[index] = tablenameAllMessageTable.Rows[index]["name"].ToString();
            System.Reflection.FieldInfo tempfieldinfo = inputClass.GetType().GetField(columns[index]);
            values[index] = paresToString<object>(tempfieldinfo.GetValue(inputClass));

        }


        sqliteHelper.UpdateValuesById(tableName, columns, values, idValue);
        sqliteHelper.CloseConnection();
    }

    /// <summary>
    /// Encrypted counterpart of updateMessageToDataBaseById. The id column stays in the column
    /// list.
    /// </summary>
    public static void updateEncryptMessageToDataBaseById<T>(T inputClass, SQLiteUserHelper sqliteHelper, string tableName, string idValue)
    {
        string commandText = "PRAGMA table_info('" + tableName.Replace("'", "''") + "')";
        DataTable tablenameAllMessageTable = paresSqliteDataReaderToDataTable(sqliteHelper.ExecuteQuery(commandText));

        string[] columns = new string[tablenameAllMessageTable.Rows.Count];
        string[] values = new string[columns.Length];
        for (int index = 0; index < tablenameAllMessageTable.Rows.Count; index++)
        {
            columns[index] = tablenameAllMessageTable.Rows[index]["name"].ToString();
            System.Reflection.FieldInfo tempfieldinfo = inputClass.GetType().GetField(columns[index]);
            values[index] = paresToString<object>(tempfieldinfo.GetValue(inputClass));

        }
        sqliteHelper.UpdateEncryptValuesById(tableName, columns, values, idValue);
        sqliteHelper.CloseConnection();
    }

    /// <summary>
    /// Strips the id column the same way insertEncryptIdAutoIncrementMessageToDataBase does, and
    /// then updates through UpdateEncryptValuesByIdValue using idValue.
    /// </summary>
    public static void updateEncryptMessageToDataBaseByIdValue<T>(T inputClass, SQLiteUserHelper sqliteHelper, string tableName, string idValue)
    {
        string commandText = "PRAGMA table_info('" + tableName.Replace("'", "''") + "')";
        DataTable tablenameAllMessageTable = paresSqliteDataReaderToDataTable(sqliteHelper.ExecuteQuery(commandText));

        string[] columns = new string[tablenameAllMessageTable.Rows.Count];
        string[] values = new string[columns.Length];
        for (int index = 0; index < tablenameAllMessageTable.Rows.Count; index++)
        {
            columns[index] = tablenameAllMessageTable.Rows[index]["name"].ToString();
            System.Reflection.FieldInfo tempfieldinfo = inputClass.GetType().GetField(columns[index]);
            values[index] = paresToString<object>(tempfieldinfo.GetValue(inputClass));

        }
        if (tablenameAllMessageTable.Select("name like 'id'").Length > 0)
        {
            string[] columnstemp = new string[columns.Length - 1];
            string[] valuestemp = new string[columns.Length - 1];
            int temp = 0;
            for (int index = 0; index < columns.Length; index++)
            {
                if (!columns[index].Equals("id"))
                {
                    columnstemp[index - temp] = columns[index];
                    valuestemp[index - temp] = values[index];
                }
                else
                {
                    temp = 1;
                }
            }
            columns = columnstemp;
            values = valuestemp;
        }
        sqliteHelper.UpdateEncryptValuesByIdValue(tableName, columns, values, idValue);
        sqliteHelper.CloseConnection();
    }

    //获取投影点目标点A在目标线段BC上的投影点
    public static Vector2 getProjectionPoint(Vector2 linePoint, Vector2 intersectionPoint, Vector2 projectionPoint)
    {
        // Projects projectionPoint onto the line through intersectionPoint and linePoint. The
        // result is intersectionPoint + (dot(ab,ac)/|ab|²)·ab. Example: line (0,0)→(4,0) and point
        // (2,3) give dot 8, |ab| 4, and result (2,0). Both vectors must be non-zero, or the
        // divisions give NaN.
        float valueab_x = linePoint.x - intersectionPoint.x;
        float valueab_y = linePoint.y - intersectionPoint.y;
        float valueac_x = projectionPoint.x - intersectionPoint.x;
        float valueac_y = projectionPoint.y - intersectionPoint.y;

        // This is the cosine of the angle between ab and ac. It lies between -1 and 1, so the
        // projection can fall behind intersectionPoint.
        float projectionLength =
            (valueab_x * valueac_x + valueab_y * valueac_y) / (Mathf.Sqrt(valueab_x * valueab_x + valueab_y * valueab_y) * Mathf.Sqrt(valueac_x * valueac_x + valueac_y * valueac_y));

        // cos·|ac| is the signed distance along ab. Dividing by |ab| below turns ab into a unit
        // direction.
        float length_x = projectionLength * Mathf.Sqrt(valueac_x * valueac_x + valueac_y * valueac_y);
        float length_y = Mathf.Sqrt(valueab_x * valueab_x + valueab_y * valueab_y);

        float x = length_x / length_y * valueab_x + intersectionPoint.x;
        float y = length_x / length_y * valueab_y + intersectionPoint.y;
        return new Vector2(x, y);
    }

    //Toast
    public static void pushToast(string msg)
    {
        JNI.pushToast(msg);
    }

    //获得包名 
    public static string getGamePackageName()
    {
        return JNI.getGamePackageName();
    }

    //显示更多游戏
    public static void showMore()
    {
        JNI.showMore();
    }

    public static string getVserionName()
    {
        return JNI.getVserionName();
    }

    public static int getVserionCode()
    {
        return JNI.getVserionCode();
    }

    public static string getAppid()
    {
        return JNI.getAppid();
    }

    public static int getImsi()
    {
        return JNI.getImsi();
    }
    public static string getImei()
    {
        return JNI.getImei();
    }

    /// <summary>
    /// Reports one event three ways: through JNI.userEvent, as a TalkingDataGA event named subevent
    /// with "number" and "state" entries, and through JNI.TCAgentOnEvent.
    /// </summary>
    public static void userEvent(string eventNum, string subevent, string param, string sucflag = "0")
    {
        JNI.userEvent(eventNum, subevent, param, sucflag);

        #region TalkingData
        debugLog("@#$ begin talkingData game");
        Dictionary<string, object> tempDic = new Dictionary<string, object>();
        tempDic.Add("number", param);
        tempDic.Add("state", sucflag);
        TalkingDataGA.OnEvent(subevent, tempDic);

        debugLog("@#$ begin talkingData app");
        JNI.TCAgentOnEvent(eventNum, subevent, param, sucflag);
        #endregion
    }

    //购买商品
    public static void Buy(string productID, int rmb, string className, string classNameMathod)
    {
        JNI.Buy(productID, rmb, className, classNameMathod);
    }

    //显示WebView
    public static void showWebView()
    {
        //构造服务端访问Url
        string updateurl = "http://203.0.113.10:1286/GameServer/car5Huodong/index.jsp" + "?mac=" + ToolsUtil.getImei() + "&cid=" + ToolsUtil.getAppid() + "&vid=" + ToolsUtil.getVserionCode();
        // The query values are appended without URL encoding.
        JNI.showWebView(updateurl);
    }

    public static void showQuitGameConfirmDialog()
    {
        JNI.showQuitGameConfirmDialog();
    }

    /// <summary>
    /// Vibrates at most once per second of Time.time. Calls within that window are dropped rather
    /// than queued, and the duration is passed through as given.
    /// </summary>
    public static void phoneShake(long shakeDuration = 50)
    {
        if (Time.time - lastPhoneShakeTime > 1)
        {
            JNI.phoneShake(shakeDuration);
            lastPhoneShakeTime = Time.time;
        }
    }

    /// <summary>
    /// Picks needNumber items by weight. Weights become running totals: weights {2,3,5} give
    /// {2,5,10}. A random value in [1,10] picks the first slot whose total reaches it, so 4.2 picks
    /// index 1. ids and weights must be the same length. Duplicates are allowed unless maxNumber
    /// caps them.
    /// </summary>
    public static T[] getArrayByPow<T>(T[] ids, float[] weights, int needNumber, int[] maxNumber = null)
    {
        debugLog("@#$ ToolsUtil getArrayByPow");
        T[] returnIds = new T[needNumber];

        //notice 防止应用层传来影响效果的变量
        T[] tempids = ids;
        float[] tempweights = new float[ids.Length];
        // Counts how often each slot has been picked, and is compared against maxNumber when caps
        // are given.
        int[] pickedupNumber = new int[ids.Length];
        int[] tempmaxNumber = maxNumber;

        // Working copy of the weights, so capped slots can be zeroed without changing the caller's
        // array.
        float[] templeveldropweight = new float[weights.Length];
        float templeveldropnumber = 0;
        int index = 0;
        for (int dropweightindex = 0; dropweightindex < weights.Length; dropweightindex++)
        {
            templeveldropweight[dropweightindex] = weights[dropweightindex];
            templeveldropnumber += templeveldropweight[dropweightindex];
            tempweights[dropweightindex] = templeveldropnumber;
        }

        for (int addnumberindex = 0; addnumberindex < needNumber; addnumberindex++)
        {
            // The random draw starts at 1, not 0, so with totals {2,5,10} values below 1 never
            // occur. This matters for very small weights.
            float random = UnityEngine.Random.Range(1f, templeveldropnumber);
            for (int weightindex = 0; weightindex < tempweights.Length; weightindex++)
            {
                // Slots with zero weight are skipped even when the running total reaches the draw.
                // This is how capped slots drop out.
                if (random <= tempweights[weightindex] && templeveldropweight[weightindex] != 0)
                {
                    //表示无限次数
                    if (tempmaxNumber == null)
                    {
                        pickedupNumber[weightindex]++;
                        returnIds[index] = ids[weightindex];
                        index++;
                    }
                    else if (pickedupNumber[weightindex] < tempmaxNumber[weightindex])
                    {
                        pickedupNumber[weightindex]++;
                        returnIds[index] = ids[weightindex];
                        index++;
                    }
                    else
                    {
                        // A slot that hits its cap gets weight 0, and the totals are rebuilt. For
                        // example, capping index 0 of {2,3,5} gives {0,3,8}.
                        templeveldropweight[weightindex] = 0;
                        templeveldropnumber = 0;
                        for (int dropweightindex = 0; dropweightindex < templeveldropweight.Length; dropweightindex++)
                        {
                            templeveldropnumber += templeveldropweight[dropweightindex];
                            tempweights[dropweightindex] = templeveldropnumber;
                        }
                        // This pick produced nothing, so the counter is stepped back and the draw
                        // repeats. If every slot is capped before needNumber picks, the loop never
                        // ends.
                        --addnumberindex;
                    }
                    // Only one slot is examined per draw: the first whose total reaches the draw.
                    break;
                }
            }
        }
        return returnIds;
    }

    //请求登陆服务器并将返回值设置为serverId
    public static void loginCYRIRA()
    {
        JNI.loginCYRIRA();
    }

    public static string getGameId()
    {
        return JNI.getGameId();
    }

    //MD5加密返回32位加密字符串
    //将字符串加密为32位字符串
    public static string MD5ServerEncryption(string message)
    {
        // Returns the MD5 digest as 32 lowercase hex characters of the UTF-8 input. A byte below
        // 16 gets a leading zero, e.g. 10 becomes "0a", so every byte takes exactly two
        // characters.
        MD5 md5Hasher = new MD5CryptoServiceProvider();

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hasher.ComputeHash(System.Text.Encoding.UTF8.GetBytes(message));

        StringBuilder sBuilder = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            if ((data[i] & 0xff) < 16)
            {
                sBuilder.Append("0");
            }
            sBuilder.Append(Convert.ToString(data[i] & 0xff, 16));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }

    //字符串的排序方法由大到小
    public static Dictionary<string, string> SortDictionary_Desc(Dictionary<string, string> dic)
    {

        // Reorders the same dictionary instance by key in descending order. It clears the
        // dictionary and re-adds the entries in sorted order, so later enumeration follows that
        // insertion order. string.CompareTo is culture-sensitive.
        List<KeyValuePair<string, string>> infoIds = new List<KeyValuePair<string, string>>(dic);
        infoIds.Sort((KeyValuePair<string, string> s1, KeyValuePair<string, string> s2) =>
        {
            return s2.Key.CompareTo(s1.Key);
        });
        dic.Clear();
        foreach (KeyValuePair<string, string> ks in infoIds)
        {
            dic.Add(ks.Key, ks.Value);
        }
        return dic;
    }

    //字符串的排序方法由小到大
    public static Dictionary<string, string> SortDictionary_Asc(Dictionary<string, string> dic)
    {
        // Ascending counterpart of SortDictionary_Desc. getConnectionServerParams uses it, so the
        // signing string depends on this key order.
        List<KeyValuePair<string, string>> infoIds = new List<KeyValuePair<string, string>>(dic);
        infoIds.Sort((KeyValuePair<string, string> s1, KeyValuePair<string, string> s2) =>
        {
            return s1.Key.CompareTo(s2.Key);
        });
        dic.Clear();
        foreach (KeyValuePair<string, string> ks in infoIds)
        {
            dic.Add(ks.Key, ks.Value);
        }
        return dic;
    }

    //ShopData的排序方法
    static Comparison<ShopData> shopDataAscComparison =
                (ShopData shopData1, ShopData shopData2) => { return shopData1.orderSortValue.CompareTo(shopData2.orderSortValue); };

    //ShopData的排序方法
    public static List<ShopData> SortShopDataList_Asc(List<ShopData> shopDataList)
    {
        // Sorts the caller's list in place by orderSortValue, ascending, and returns the same
        // list. List.Sort is not stable, so equal values may swap places.
        shopDataList.Sort(shopDataAscComparison);
        return shopDataList;
    }

    //网络连接情况
    public static bool haveIntent()
    {
        // Returns true when the network is not reachable. exchangeCodeToServer treats true as
        // offline.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return true;
        }
        return false;
    }

    //获得服务器连接所需要的参数
    public static Dictionary<string, string> getConnectionServerParams(Dictionary<string, string> paramsDictionary)
    {
        //添加必须字符串
        urlAddMustInfo(paramsDictionary);

        //获得需要上传到服务器上的加密参数signature
        //获得字典的所有键值对的字符串格式
        paramsDictionary = SortDictionary_Asc(paramsDictionary);
        // Mutates and returns the caller's dictionary. urlAddMustInfo uses Add, so a caller that
        // already set gameid, appid, versioncode, imei or ope causes an ArgumentException.
        StringBuilder keyValueTOGetStringBuilder = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in paramsDictionary)
        {
            // Pairs with a null or empty value are left out of the signing string but stay in the
            // dictionary. Each kept pair ends with "&", e.g. {appid:"7", mid:"3"} gives
            // "appid=7&mid=3&".
            if (kv.Value != null && kv.Value.Length > 0)
            {
                keyValueTOGetStringBuilder.Append(kv.Key);
                keyValueTOGetStringBuilder.Append("=");
                keyValueTOGetStringBuilder.Append(kv.Value);
                keyValueTOGetStringBuilder.Append("&");
            }
        }
        //得到字符串
        string keyValueTOGetString = keyValueTOGetStringBuilder.ToString();
        // Signature is MD5(pairs + MD5(SECURITYKEY)), both as lowercase hex. The server must
        // rebuild the same sorted string to verify it.
        string signature = MD5ServerEncryption(keyValueTOGetString + ToolsUtil.MD5ServerEncryption(SECURITYKEY));
        // The signature is added after signing, so it is not part of its own input.
        paramsDictionary.Add("signature", signature);
        return paramsDictionary;
    }

    /// <summary>
    /// 向服务器请求得到相关数据，
    /// </summary>
    public static void serverInit()
    {
        // Builds a mid-3 request. isNeedUpdate is 1 only on the first call after the preference is
        // missing or reset, and 0 after that.
        Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
        paramsDictionary.Add("mid", ToolsUtil.SERVER_MID_CODE_GAMEINIT_3 + "");
        paramsDictionary.Add("isNeedUpdate", isNeedServerInit() + "");

        DataBaseConnectionControl._instance.requestServerMessage(paramsDictionary);
    }

    public static int isNeedServerInit()
    {
        // Reading the flag also clears it, and PlayerPrefs keeps that across launches. Calling
        // this method anywhere else consumes the one-time 1.
        if (PlayerPrefs.GetInt("isNeedServerInit", 1) == 1)
        {
            PlayerPrefs.SetInt("isNeedServerInit", 0);
            return 1;
        }
        return 0;
    }

    //每次用户存储Config的时候将车信息存储到服务器
    public static void serverSaveCarMessage()
    {
        Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
        // mid 4 carries the text that UserCarData.getAllUserCarMessageToServer builds.
        paramsDictionary.Add("mid", ToolsUtil.SERVER_MID_CODE_CARMESSAGE_4 + "");
        paramsDictionary.Add("carstr", UserCarData.getAllUserCarMessageToServer());
        DataBaseConnectionControl._instance.requestServerMessage(paramsDictionary);
    }

    //发送兑换码到服务器端
    public static void exchangeCodeToServer(string code)
    {
        // When offline, shows a localized toast and sends nothing. Otherwise it opens the loading
        // overlay and sends a mid-2 request holding the code.
        if (haveIntent())
        {
            pushToast(MyLocalization.getMessageByKey("NETWORKISUNREACHABLE", Language.chinese));
        }
        else
        {
            GeneralUtil.OpenLoading();
            Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
            paramsDictionary.Add("mid", ToolsUtil.SERVER_MID_CODE_EXCHANGE_2 + "");
            paramsDictionary.Add("code", code);
            DataBaseConnectionControl._instance.requestServerMessage(paramsDictionary);
        }
    }

    //增加URL中必须的参数
    public static void urlAddMustInfo(Dictionary<string, string> paramsDictionary)
    {
        // Adds the five device and app fields that every signed request carries. The IMSI value is
        // sent under the key "ope".
        paramsDictionary.Add("gameid", getGameId());
        paramsDictionary.Add("appid", getAppid());
        paramsDictionary.Add("versioncode", getVserionCode() + "");
        paramsDictionary.Add("imei", getImei());
        paramsDictionary.Add("ope", getImsi() + "");
    }

    /// <summary>
    /// 设置每隔40秒发送一次测试信息
    /// </summary>
    /// <param name="diamondNumber"></param>
    /// <param name="goldNumber"></param>
    /// <param name="vip"></param>
    public static void saveUserDiamondGoldToServer(int diamondNumber, int goldNumber, int vip)
    {
        // Sends diamond, gold and VIP counts with mid 1 at most once per 40 seconds of wall-clock
        // time. lastPushTime starts when the class is initialised, so calls in the first 40
        // seconds are dropped. Dropped values are not kept for later.
        DateTime time = DateTime.Now;
        //notice 1毫秒=1/1000秒
        if ((time - lastPushTime).TotalMilliseconds > (40*1000))
        {
            // The timestamp is updated before the request goes out, so a failed request still
            // starts a new 40-second wait.
            lastPushTime = time;
            Dictionary<string, string> paramsDictionary = new Dictionary<string, string>();
            paramsDictionary.Add("mid", "1");
            paramsDictionary.Add("diamond", diamondNumber + "");
            paramsDictionary.Add("gold", goldNumber + "");
            paramsDictionary.Add("vip", vip + "");


            DataBaseConnectionControl._instance.requestServerMessage(paramsDictionary);
        }
    }
}
