/*
 * Keeps a lap count and sets itself as the static instance in Start.
 */
using UnityEngine;

/// <summary>
/// 存储地图
/// </summary>
public class MapListManager : MonoBehaviour {
    public int setLapNum;

    public static MapListManager instance = null;

	void Awake () {
		
	}
	
	void Start () {
        instance = this;
	}
}
