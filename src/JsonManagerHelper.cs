using UnityEngine;
using System.Data.SqlTypes;
using Newtonsoft.Json;
/// <summary>
/// Empty behaviour; it carries no state or logic.
/// </summary>
public class JsonManagerHelper : MonoBehaviour {
	


}
