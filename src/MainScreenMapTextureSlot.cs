/*
 * Shows one material or blueprint part with its icon and name. Beneath it, builds one "get way"
 * row per chapter-level pair where the part can be earned, each a MainScreenPartGetWay set up with
 * the part and its index.
 */
using UnityEngine;

public class MainScreenMapTextureSlot : MonoBehaviour {
    public UILabel nameLabel;
    public UISprite textureSprite;
    public UIGrid getWayGrid;
    private GameObject getWayObj;
    private GameObject getWayObjClon;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void SetTextureData(PartData _partData, string textureName)
    {
        // The row prefab is loaded only when the grid is empty, which holds on the first call;
        // later calls keep the cached prefab and destroy the old rows. Destroy is deferred to the
        // end of the frame, so childCount stays fixed while this loop runs.
        if (getWayGrid.transform.childCount == 0)
        {
        getWayObj = Resources.Load("MainScreenPrefabs/MainScreenBlueTexture/BlueTextureGetWaySlot") as GameObject;
        }
        else
        {
            for (int i = 0; i < getWayGrid.transform.childCount; i++)
            {
                Destroy(getWayGrid.transform.GetChild(i).gameObject);
            }
        }

        // A non-empty textureName overrides the icon. Otherwise part types 1 to 9 pick a built-in
        // sprite, and other types keep the previous one.
        if (textureName != string.Empty)
        {
            textureSprite.spriteName = textureName;
        }
        else
        {
            switch (_partData.partType)
            {
                case 1:
                    textureSprite.spriteName = "car_gaizhuang_lingjian_tanhuang";
                    break;
                case 2:
                    textureSprite.spriteName = "car_gaizhuang_lingjian_chilun";
                    break;
                case 3:
                    textureSprite.spriteName = "car_gaizhuang_lingjian_xinpian";
                    break;
                case 4:
                    textureSprite.spriteName = "car_gaizhuang_1_tuzhi4";
                    break;
                case 5:
                    textureSprite.spriteName = "car_gaizhuang_1_tuzhi3";
                    break;
                case 6:
                    textureSprite.spriteName = "car_gaizhuang_mokuai_yingqing";
                    break;
                case 7:
                    textureSprite.spriteName = "car_gaizhuang_mokuai_chuandong";
                    break;
                case 8:
                    textureSprite.spriteName = "car_gaizhuang_mokuai_luntai";
                    break;
                case 9:
                    textureSprite.spriteName = "car_gaizhuang_mokuai_qiping";
                    break;
                default:
                    break;
            }
        }

        nameLabel.text = _partData.partName;
        // Row names get the index appended, as prefab name plus 0, 1, 2. The grid is enabled
        // afterwards so it lays out the new rows.
        for (int i = 0; i < _partData.partGetChapterLevels.Length; i++)
        {
            getWayObjClon = Instantiate(getWayObj) as GameObject;
            getWayObjClon.transform.parent = getWayGrid.transform;
            getWayObjClon.transform.localPosition = Vector3.zero;
            getWayObjClon.transform.localScale = Vector3.one;
            getWayObjClon.name = getWayObj.name + i;
            getWayObjClon.GetComponent<MainScreenPartGetWay>().SetGetWay(_partData , i);
        }
        getWayGrid.enabled = true;
    }
}
