/*
 * Loads and instantiates the map prefab for the level saved under "MapType" (default 1) as a child
 * of this object, names it Map_<level>, and turns on the matching path object. For example, level
 * 2 loads MapsModel/Map_2.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 缓存Map并设置路径
/// </summary>
public class MapActive : MonoBehaviour {

    float mapLevel;
    GameObject mapClone;

    void Awake () {
        mapLevel = PlayerPrefs.GetFloat("MapType", 1);

        StringBuilder sb = new StringBuilder(mapLevel.ToString());
        sb.Insert(0, "MapsModel/Map_");
        
        mapClone = (GameObject)Instantiate((GameObject)Resources.Load(sb.ToString()));

        StringBuilder sb2 = new StringBuilder(mapLevel.ToString());
        sb2.Insert(0, "Map_");
        mapClone.name = sb2.ToString();
        mapClone.transform.parent = transform;

		// Paths must hold a child named like the clone; if it does not, FindChild returns null and
		// this line throws.
		transform.FindChild("Paths").transform.FindChild(sb2.ToString()).gameObject.SetActive(true);
	}
}
