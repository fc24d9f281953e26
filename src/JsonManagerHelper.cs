using UnityEngine;
using System.Data;
using System.Data.SqlTypes;
using Newtonsoft.Json;
/// <summary>
/// Turns JSON text into a DataTable.
/// </summary>
public class JsonManagerHelper : MonoBehaviour {
	
	/// <summary>
	/// A JSON array of objects gives one row per object and one column per key.
	/// </summary>
	public static DataTable parseStringToDataTable(string jsontext){
		return JsonConvert.DeserializeObject<DataTable>(jsontext);
	}

}
