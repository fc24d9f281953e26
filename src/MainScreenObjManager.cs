using UnityEngine;

public class MainScreenObjManager : MonoBehaviour {
    public static MainScreenObjManager instance;
    /// <summary>
    /// 第一次选择自定义后的界面汽车节点
    /// </summary>
    public GameObject selectCarObj;
    /// <summary>
    /// 第一次选择比赛后选择场景的界面节点
    /// </summary>
    public GameObject gameLevelSelectObj;
    /// <summary>
    /// 汽车物体节点
    /// </summary>
    public GameObject carsObj;

	/// <summary>
	/// The singleton is set in Start, so other scripts must not read it from their Awake.
	/// </summary>
	void Start () {
        instance = this;

    }
}
