/*
 * Drives the car-selection screen. It clones one car model and one indicator dot per entry in
 * carDataList, then lets the player step through them with the left and right buttons, keeping the
 * name, grade, stars, lock state and price in step with the current car. Start must run first: it
 * calls SetCarIsLock, which loads carDataList and reads carOrder from PlayerPrefs, and every array
 * is sized from that list. carOrder is the shared cursor. Each click moves it by one, shifts this
 * object by positioX so the chosen car takes the same spot, and moves the yellow dot by 20. Locked
 * cars send the start button into the buy flow, which opens a confirmation popup or a shop.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainScreenSelectCar : MonoBehaviour
{
    /// <summary>
    /// Set in Start to the instance that started last; no other assignment is shown.
    /// </summary>
    public static MainScreenSelectCar instance;
    public UISprite _carType;
    public UILabel carNameLabel;
    public UISprite[] carStarNumSprites;
    public UISprite[] carTypeAddSprite;
    public GameObject[] CarsObj;
    /// <summary>
    /// Index into carDataList, CarsObj and carNumPoints of the car on show. SetCarIsLock loads it
    /// from the "CarId" preference, and each click moves it by one.
    /// </summary>
    public int carOrder = 0;
    public UIButton leftButton, rightButton;
    /// <summary>
    /// World x of the first car clone minus that of the second, measured in Start. Each click
    /// shifts this object's local position by it.
    /// </summary>
    float positioX;
    /// <summary>
    /// Replaced in SetCarIsLock by UserCarData.getUserCarDataList(). The arrays built in Start take
    /// their length from it.
    /// </summary>
    public List<UserCarData> carDataList = new List<UserCarData>();
    public GameObject[] carNumPoints;

    public GameObject carNumPointsParent;
    public UISprite yellowPointSprite;

    public GameObject characterGirl;

    TweenPosition transformTweenPosition;
    TweenPosition characterGirlTweenPosition;

    //已锁住的时候
    public UISprite lockCarSprite;
    public UILabel[] carBuyPrice;
    public UISprite[] carPriceTokenSprite;
    public UIButton buyCarButton;
    public UIButton refitButton;

    /// <summary>
    /// Static, so the reference outlives this component and later Start calls skip the lookup.
    /// </summary>
    public static GameObject allCars;
    public GameObject startButton;
    public UICamera uiCamera;
    GameObject loadingObj;
    AsyncOperation async;
    bool isLoading = false;

    /// <summary>
    /// Holds the last purchase popup created by OnClickBuyButton.
    /// </summary>
    GameObject obj;

    void Start()
    {
        ToolsUtil.debugLog("@#$ MainScreenSelectCar.Start() allTime=" + (DateTime.Now - ToolsUtil.beginLoadingTime).TotalMilliseconds);

        float width = Screen.width;
        float height = Screen.height;
        ToolsUtil.debugLog("@#$width =" + width + "height =" + height);
        LevelDataHelper.getExpertCareerLevelDataList();
        LevelDataHelper.getLevelDataList(0, "基础关卡");
        LevelDataHelper.getLevelDataList(1, "基础关卡");
        LevelDataHelper.getLevelDataList(2, "基础关卡");
        LevelDataHelper.getLevelDataList(3, "基础关卡");

        startButton.gameObject.SetActive(true);

        // Only while the static reference is null. Once found, the object is kept by
        // DontDestroyOnLoad, so later screens reuse it.
        if (allCars == null)
        {
            allCars = GameObject.Find("AllCars");
            DontDestroyOnLoad(allCars);
        }

        GameObject gameCars = GameObject.Find("GameInAllCars");
        if (gameCars != null)
        {
            gameCars.SetActive(false);
        }


        instance = this;

        DateTime d = DateTime.Now;
        // Must run before the arrays below, because it fills carDataList and sets carOrder, which
        // size and index them.
        SetCarIsLock();
        TimeSpan ts = DateTime.Now - d;
        ToolsUtil.debugLog("@#$ 1 MainScreenSelectCar.Start() passTime=" + ts.TotalMilliseconds);

        d = DateTime.Now;
        GameObject[] prefabAllCars = new GameObject[carDataList.Count];
        CarsObj = new GameObject[carDataList.Count];
        carNumPoints = new GameObject[carDataList.Count];

        // Only one branch runs. With carOrder at the last index the right button is hidden;
        // otherwise the left one is hidden when carOrder is zero or less.
        if (carOrder >= carNumPoints.Length - 1)
        {
            rightButton.gameObject.SetActive(false);
        }
        else if (carOrder <= 0)
        {
            leftButton.gameObject.SetActive(false);
        }
        ts = DateTime.Now - d;
        ToolsUtil.debugLog("@#$ 2 MainScreenSelectCar.Start() passTime=" + ts.TotalMilliseconds);

        d = DateTime.Now;

        // Every carName must match a child of AllCars. If it doesn't, Find returns null and
        // Instantiate throws.
        for (int i = 0; i < CarsObj.Length; i++)
        {
            //生成车
            prefabAllCars[i] = GameObject.Find("AllCars/" + carDataList[i].getCarDataMessage().carName);
            CarsObj[i] = Instantiate(prefabAllCars[i]) as GameObject;
            CarsObj[i].transform.parent = transform;
            CarsObj[i].transform.localEulerAngles = new Vector3(0, 180, 0);
            CarsObj[i].tag = "Untagged";
            CarsObj[i].transform.localScale = Vector3.one;
            // Cars sit 30 units apart along x, matching the -30 * carOrder offset in SetCarIsLock.
            CarsObj[i].transform.localPosition = new Vector3(i * 30 - 0.43f, 0.012f, 0);
            // Instantiate appends "(Clone)" to the name, so the clone gets back the source's name.
            CarsObj[i].name = prefabAllCars[i].name;
            //屏幕下方的白色的车 生成
            carNumPoints[i] = Instantiate(Resources.Load("MainScreenPrefabs/MainScreenPointPrefab/PointSprite")) as GameObject;
            carNumPoints[i].transform.parent = carNumPointsParent.transform;
            carNumPoints[i].transform.localPosition = Vector3.zero;
            carNumPoints[i].transform.localScale = Vector3.one;
            // Every dot is placed at zero, and the UIGrid on the parent is left to lay them out.
            carNumPoints[i].transform.parent.GetComponent<UIGrid>().enabled = true;
        }
        ts = DateTime.Now - d;
        ToolsUtil.debugLog("@#$ 3 MainScreenSelectCar.Start() passTime=" + ts.TotalMilliseconds);

        d = DateTime.Now;
        //设置黄色 车的图片在数组中的位置
        yellowPointSprite.transform.localPosition = new Vector3((carNumPoints.Length - carOrder - 1) * (-20) + 90, 0, 0);

        // Needs at least two cars, or CarsObj[1] is out of range. The cars are 30 local units
        // apart, so with this object unscaled positioX is -30.
        positioX = CarsObj[0].transform.position.x - CarsObj[1].transform.position.x;

        //为按钮加上开关
        leftButton.GetComponent<UIPlayTween>().tweenTarget = gameObject;
        rightButton.GetComponent<UIPlayTween>().tweenTarget = gameObject;

        carNameLabel.text = carDataList[carOrder].getCarDataMessage().carShowName;

        ts = DateTime.Now - d;
        ToolsUtil.debugLog("@#$ 4 MainScreenSelectCar.Start() passTime=" + ts.TotalMilliseconds);

        d = DateTime.Now;

        ToolsUtil.debugLog("@#$ MainScreenSelectCar.Start() allTime=" + (DateTime.Now - ToolsUtil.beginLoadingTime).TotalMilliseconds);
    }

    public void SetCarIsLock()
    {
        // Used directly as a list index, so it must lie in 0..Count-1. PlayerPrefs.GetInt returns
        // 0 when the key was never saved.
        carOrder = PlayerPrefs.GetInt("CarId");

        // Car i sits at local x i*30-0.43, so with this object unscaled and unrotated the car at
        // carOrder lands at x -0.43 in the parent. The clicks keep this in step by adding
        // positioX.
        transform.localPosition = new Vector3(-30 * carOrder, 0, 0);

        DateTime d = DateTime.Now;
        carDataList = UserCarData.getUserCarDataList();
        TimeSpan ts = DateTime.Now - d;
        ToolsUtil.debugLog("@#$ 0 MainScreenSelectCar.SetCarIsLock passTime=" + ts.TotalMilliseconds);

        d = DateTime.Now;

        ToolsUtil.debugLog("carDataList count =" + carDataList.Count);
        // A locked car shows the lock sprite, its price in both labels and the buy button; an
        // unlocked car shows the refit button instead. A token id other than the two checked
        // leaves the token sprites with their previous names.
        if (carDataList[carOrder].isLocked)
        {
            lockCarSprite.gameObject.SetActive(true);
            if (carDataList[carOrder].getCarDataMessage().buyTokenId == 100003)//金币
            {
                carPriceTokenSprite[0].spriteName = "car_xuanche_jinbi";
                carPriceTokenSprite[1].spriteName = "car_xuanche_jinbi";
            }
            else if (carDataList[carOrder].getCarDataMessage().buyTokenId == 100002)//钻石
            {
                carPriceTokenSprite[0].spriteName = "car_xuanche_zuanshi";
                carPriceTokenSprite[1].spriteName = "car_xuanche_zuanshi";
            }
            carBuyPrice[0].text = carDataList[carOrder].getCarDataMessage().buyPrice.ToString();
            carBuyPrice[1].text = carDataList[carOrder].getCarDataMessage().buyPrice.ToString();
            buyCarButton.gameObject.SetActive(true);
            refitButton.gameObject.SetActive(false);
        }
        else
        {
            lockCarSprite.gameObject.SetActive(false);
            buyCarButton.gameObject.SetActive(false);
            refitButton.gameObject.SetActive(true);
        }
        string str = carDataList[carOrder].getCarDataMessage().carType;
        int starLevel = (int)carDataList[carOrder].getCarDataMessage().carStarLevel;
        ShowCarType(str, starLevel);
        // The car's id is passed, and CarStarsNumSprite uses it as an index into carDataList.
        CarStarsNumSprite(carDataList[carOrder].id);

        ts = DateTime.Now - d;
        ToolsUtil.debugLog("@#$ 1 MainScreenSelectCar.SetCarIsLock passTime=" + ts.TotalMilliseconds);
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Lights the first floor(carStarLevel) of the five star sprites and hides the rest. For
    /// example, 3.7 shows stars 0 to 2, and any level of 5 or more shows all five. The id must be a
    /// valid index into carDataList.
    /// </summary>
    void CarStarsNumSprite(int id)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i < Mathf.FloorToInt(carDataList[id].getCarDataMessage().carStarLevel))
                carStarNumSprites[i].gameObject.SetActive(true);
            else
                carStarNumSprites[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Relies on the left button being hidden at carOrder 0. A click there would take carOrder to
    /// -1, and the list lookup would throw.
    /// </summary>
    public void OnClickLeftButton()
    {
        //玩家车的选择
        leftButton.isEnabled = false;
        // Re-enables the buttons after half a second, so clicks during that window are ignored.
        StartCoroutine(ButtonEnable());

        carOrder--;
        //设置黄色点位置
        yellowPointSprite.transform.localPosition -= new Vector3(20, 0, 0);

        if (carDataList[carOrder].isLocked)
        {
            lockCarSprite.gameObject.SetActive(true);
            if (carDataList[carOrder].getCarDataMessage().buyTokenId == 100003)//金币
            {
                carPriceTokenSprite[0].spriteName = "car_xuanche_jinbi";
                carPriceTokenSprite[1].spriteName = "car_xuanche_jinbi";
            }
            else if (carDataList[carOrder].getCarDataMessage().buyTokenId == 100002)//钻石
            {
                carPriceTokenSprite[0].spriteName = "car_xuanche_zuanshi";
                carPriceTokenSprite[1].spriteName = "car_xuanche_zuanshi";
            }
            carBuyPrice[0].text = carDataList[carOrder].getCarDataMessage().buyPrice.ToString();
            carBuyPrice[1].text = carDataList[carOrder].getCarDataMessage().buyPrice.ToString();
            buyCarButton.gameObject.SetActive(true);
            refitButton.gameObject.SetActive(false);
        }
        else
        {
            lockCarSprite.gameObject.SetActive(false);
            buyCarButton.gameObject.SetActive(false);
            refitButton.gameObject.SetActive(true);
            // Only unlocked cars are saved. Stepping onto a locked car leaves the last unlocked
            // car's id stored, which is why OnClickStartButton checks isLocked again.
            PlayerPrefs.SetInt("CarId", carDataList[carOrder].id);
        }
        ToolsUtil.debugLog("id =" + carDataList[carOrder].id);
        // ShowCarType below sets _carType.spriteName again from the grade, so its result is what
        // stays on screen.
        _carType.spriteName = "car_xuanche_dengji_" + carDataList[carOrder].getCarDataMessage().carType;

        string str = carDataList[carOrder].getCarDataMessage().carType;
        int starLevel = (int)carDataList[carOrder].getCarDataMessage().carStarLevel;
        ShowCarType(str, starLevel);
        //车名
        carNameLabel.text = carDataList[carOrder].getCarDataMessage().carShowName;
        //车的星星数量
        CarStarsNumSprite(carDataList[carOrder].id);
        // Moves the container the opposite way from a right click, bringing the previous car into
        // place.
        gameObject.transform.localPosition -= new Vector3(positioX, 0, 0);

        if (!rightButton.gameObject.activeSelf)
        {
            rightButton.gameObject.SetActive(true);
        }
        if (carOrder <= 0)
        {
            leftButton.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Mirror of OnClickLeftButton. It relies on the right button being hidden at the last index,
    /// so carOrder cannot pass Count-1.
    /// </summary>
    public void OnClickRightButton()
    {
        rightButton.isEnabled = false;
        StartCoroutine(ButtonEnable());

        carOrder++;//设置黄色车显示 位置
        yellowPointSprite.transform.localPosition += new Vector3(20, 0, 0);
        if (carDataList[carOrder].isLocked)
        {
            lockCarSprite.gameObject.SetActive(true);
            if (carDataList[carOrder].getCarDataMessage().buyTokenId == 100003)//金币
            {
                carPriceTokenSprite[0].spriteName = "car_xuanche_jinbi";
                carPriceTokenSprite[1].spriteName = "car_xuanche_jinbi";
            }
            else if (carDataList[carOrder].getCarDataMessage().buyTokenId == 100002)//钻石
            {
                carPriceTokenSprite[0].spriteName = "car_xuanche_zuanshi";
                carPriceTokenSprite[1].spriteName = "car_xuanche_zuanshi";
            }
            carBuyPrice[0].text = carDataList[carOrder].getCarDataMessage().buyPrice.ToString();
            carBuyPrice[1].text = carDataList[carOrder].getCarDataMessage().buyPrice.ToString();
            buyCarButton.gameObject.SetActive(true);
            refitButton.gameObject.SetActive(false);
        }
        else
        {
            lockCarSprite.gameObject.SetActive(false);
            buyCarButton.gameObject.SetActive(false);
            refitButton.gameObject.SetActive(true);
            PlayerPrefs.SetInt("CarId", carDataList[carOrder].id);
        }
        ToolsUtil.debugLog("id right =" + carDataList[carOrder].id);
        string str = carDataList[carOrder].getCarDataMessage().carType;
        int starLevel = (int)carDataList[carOrder].getCarDataMessage().carStarLevel;
        ShowCarType(str, starLevel);
        //车名
        carNameLabel.text = carDataList[carOrder].getCarDataMessage().carShowName;
        //车的星星数量
        CarStarsNumSprite(carDataList[carOrder].id);
        // Adding positioX, -30 when unscaled, slides the row left so the next car takes the
        // current spot.
        gameObject.transform.localPosition += new Vector3(positioX, 0, 0);

        if (!leftButton.gameObject.activeSelf)
        {
            leftButton.gameObject.SetActive(true);
        }
        // Compared with CarsObj.Length, which Start set to carDataList.Count.
        if (carOrder >= CarsObj.Length - 1)
        {
            rightButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps a grade string to a base letter sprite. A "+" grade also shows the first plus sprite,
    /// named from the star level: "B+" with starLevel 3 gives "car_xuanche_dengji_jiahao3". Plain
    /// grades hide both plus sprites.
    /// </summary>
    public void ShowCarType(string str, int starLevel)
    {
        switch (str)
        {
            case "D":
                _carType.spriteName = "car_xuanche_dengji_D";
                carTypeAddSprite[0].gameObject.SetActive(false);
                carTypeAddSprite[1].gameObject.SetActive(false);
                break;
            case "D+":
                _carType.spriteName = "car_xuanche_dengji_D";
                carTypeAddSprite[0].gameObject.SetActive(true);
                carTypeAddSprite[0].spriteName = "car_xuanche_dengji_jiahao" + starLevel.ToString();
                carTypeAddSprite[1].gameObject.SetActive(false);
                break;
            case "C":
                _carType.spriteName = "car_xuanche_dengji_C";
                carTypeAddSprite[0].gameObject.SetActive(false);
                carTypeAddSprite[1].gameObject.SetActive(false);
                break;
            case "C+":
                _carType.spriteName = "car_xuanche_dengji_C";
                carTypeAddSprite[0].gameObject.SetActive(true);
                carTypeAddSprite[0].spriteName = "car_xuanche_dengji_jiahao" + starLevel.ToString();
                carTypeAddSprite[1].gameObject.SetActive(false);
                break;
            case "B":
                _carType.spriteName = "car_xuanche_dengji_B";
                carTypeAddSprite[0].gameObject.SetActive(false);
                carTypeAddSprite[1].gameObject.SetActive(false);
                break;
            case "B+":
                _carType.spriteName = "car_xuanche_dengji_B";
                carTypeAddSprite[0].gameObject.SetActive(true);
                carTypeAddSprite[0].spriteName = "car_xuanche_dengji_jiahao" + starLevel.ToString();
                carTypeAddSprite[1].gameObject.SetActive(false);
                break;
            case "A":
                _carType.spriteName = "car_xuanche_dengji_A";
                carTypeAddSprite[0].gameObject.SetActive(false);
                carTypeAddSprite[1].gameObject.SetActive(false);
                break;
            case "A+":
                _carType.spriteName = "car_xuanche_dengji_A";
                carTypeAddSprite[0].gameObject.SetActive(true);
                carTypeAddSprite[0].spriteName = "car_xuanche_dengji_jiahao" + starLevel.ToString();
                carTypeAddSprite[1].gameObject.SetActive(false);
                break;
            // "S" and any unknown grade use the A sprite with both plus sprites shown, each named
            // by the star level.
            case "S":
            default:
                _carType.spriteName = "car_xuanche_dengji_A";
                carTypeAddSprite[0].gameObject.SetActive(true);
                carTypeAddSprite[1].gameObject.SetActive(true);
                carTypeAddSprite[0].spriteName = "car_xuanche_dengji_jiahao" + starLevel.ToString();
                carTypeAddSprite[1].spriteName = "car_xuanche_dengji_jiahao" + starLevel.ToString();
                break;
        }
    }
    /// <summary>
    /// Re-enables both buttons, whichever one was disabled. A button that was hidden stays hidden,
    /// because isEnabled does not change active state.
    /// </summary>
    IEnumerator ButtonEnable()
    {
        yield return new WaitForSeconds(0.5f);
        leftButton.isEnabled = true;
        rightButton.isEnabled = true;
    }

    /// <summary>
    /// Checks the wallet that matches the car's token. With enough funds, a confirmation popup
    /// opens, but only while ToolsUtil.isPopup is true. Without enough, the matching shop opens and
    /// a toast is shown. For any other token id nothing happens.
    /// </summary>
    public void OnClickBuyButton()
    {
        if (carDataList[carOrder].getCarDataMessage().buyTokenId == 100003)
        {
            if (MainScreenTopDataManager.instance.userHelper.goldNumber >= carDataList[carOrder].getCarDataMessage().buyPrice)
            {
                if (ToolsUtil.isPopup)
                {
                    // The popup is parented to "UI Root" at unit scale and centred. It receives
                    // the car's data, this object and 0 through SetBuyCarData.
                    obj = Instantiate(Resources.Load("GeneralObj/GeneralButton") as GameObject) as GameObject;
                    obj.transform.parent = GameObject.Find("UI Root").transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.GetComponent<GeneralManager>().SetBuyCarData(carDataList[carOrder], gameObject, 0);
                }
            }
            else
            {
                MainScreenTopDataManager.instance.CoinShopButton();
                ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHCOIN", Language.chinese));
            }

        }
        else if (carDataList[carOrder].getCarDataMessage().buyTokenId == 100002)
        {
            if (MainScreenTopDataManager.instance.userHelper.diamondsNumber >= carDataList[carOrder].getCarDataMessage().buyPrice)
            {
                if (ToolsUtil.isPopup)
                {
                    obj = Instantiate(Resources.Load("GeneralObj/GeneralButton") as GameObject) as GameObject;
                    obj.transform.parent = GameObject.Find("UI Root").transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;
                    obj.GetComponent<GeneralManager>().SetBuyCarData(carDataList[carOrder], gameObject, 0);
                }
            }
            else
            {
                MainScreenTopDataManager.instance.DaimonShopButton();
                ToolsUtil.pushToast(MyLocalization.getMessageByKey("NOENOUGHDIAMON", Language.chinese));
            }
        }
    }
    //进入关卡选择
    public void OnClickStartButton()
    {
        // A locked car starts the buy flow instead of entering level selection. The start tween
        // plays in reverse.
        if (carDataList[carOrder].isLocked)
        {
            OnClickBuyButton();
            startButton.GetComponent<UIPlayTween>().Play(false);
        }
        else
        {
            // An unlocked car hides the selection screen and the car row, then shows level
            // selection and mode selection. The start tween plays forward.
            MainScreenObjManager.instance.selectCarObj.SetActive(false);
            MainScreenObjManager.instance.carsObj.SetActive(false);
            MainScreenObjManager.instance.gameLevelSelectObj.SetActive(true);
            GameModeSelectManager.instance.modeSelectObj.SetActive(true);
            startButton.GetComponent<UIPlayTween>().Play(true);
        }
    }
}
