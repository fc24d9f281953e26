using UnityEngine;

/// <summary>
/// Adds one hint note to a grid for each call; earlier notes are kept.
/// </summary>
public class PreferManager : MonoBehaviour {
    private GameObject preferObj;
    public UIGrid preferGrid;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 显示性能提示
    /// </summary>
    /// <param name="str"></param>
    public void SetPreferMessage(string str)
    {
        // The prefab is loaded again on every call rather than cached.
        GameObject prefab = Resources.Load("Prefer/PreferPrefab") as GameObject;
        preferObj = Instantiate(prefab) as GameObject;
        preferObj.transform.parent = preferGrid.transform;
        preferObj.transform.localScale = Vector3.one;
        preferObj.transform.localPosition = Vector3.zero;
        preferObj.GetComponent<PreferSlot>().SetData(str);
    }
}
