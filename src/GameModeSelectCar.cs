/*
 * Builds the recommended-car row for a level. SetData clears the old icons, then creates one icon
 * per recommended car id and hands each icon the converted name and the LevelEnsure. The back
 * button returns to the confirm screen.
 */
using UnityEngine;

public class GameModeSelectCar : MonoBehaviour
{
    //前一个界面
    public GameObject levelEnsureObj;

    //存储 carIconSlot
    public UIGrid carIconGrid;

    GameObject carIconSlot;

    GameObject carIconSlotLoad;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(LevelData _levelData, LevelEnsure levelEnsure)
    {

        //先清空
        if (carIconGrid.transform.childCount > 0)
        {
            for (int i = 0; i < carIconGrid.transform.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed during
                // this loop.
                GameObject.Destroy(carIconGrid.GetChild(i).gameObject);
            }
        }

        if (carIconSlotLoad == null)
        {
            // The prefab loads once and is reused on later calls.
            carIconSlotLoad = Resources.Load("GameModeSelect/CarIconSprite") as GameObject;
        }

        for (int i = 0; i < _levelData.recommendCarId.Length; i++)
        {

            carIconSlot = Instantiate(carIconSlotLoad) as GameObject;
            carIconSlot.transform.parent = carIconGrid.transform;
            carIconSlot.transform.localPosition = Vector3.zero;
            carIconSlot.transform.localScale = Vector3.one;

            // The car id is converted with ToolsUtil.CARIDTONAME before being given to the slot.
            carIconSlot.GetComponent<GameModeSelectCarSlot>().SetData(ToolsUtil.CARIDTONAME(_levelData.recommendCarId[i]), levelEnsure);
            carIconGrid.enabled = true;
        }
    }

    public void OnClickBackButton()
    {
        this.gameObject.SetActive(false);
        levelEnsureObj.SetActive(true);
        // Steps the screen depth back by one level after returning to the confirm screen.
        GameModeSelectManager.instance.ModeNum--;
    }
}
