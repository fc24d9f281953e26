/*
 * Runs the garage screen's inventory. It builds one slot object per user part and per component
 * into NGUI grids, filters the component grid by type, and shows the item count against pack
 * capacity. ShowHouseSlot rebuilds a grid only when that grid's item count has changed, or, for
 * components, when isRefresh is set; it then switches to the component page. Batch sale copies the
 * selected, visible slots into a separate grid, and confirming deletes those items, credits their
 * price and rebuilds. Strengthen, forge and equip act on the component held by the sale panel;
 * UpdateEquipment then refreshes the car's equipment slots and score, and Update eases the shown
 * score toward that score.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MainScreenPartHouseManager : MonoBehaviour {

	/// <summary>
	/// Assigned in OnEnable, so it points to whichever instance was enabled most recently.
	/// </summary>
	public static MainScreenPartHouseManager instance;
	
	private GameObject componentSlotClon;// 配件插槽
	private GameObject partSlotClon;// 改装件插槽
	
	public GameObject batchSaleObj;// 批量出售界面
	private GameObject batchSaleSlot;// 批量出售插槽
	private GameObject batchSaleSlotClon;// 批量出售插槽克隆
	
	
	public UIGrid partGrid;// 改装件列表
	public UIGrid componentGrid;// 配件列表
	public UIGrid textureGrid;// 图纸列表
	public UIGrid batchSaleGrid;// 批量出售
	
	
	public GameObject allTopToggles;// 配件类型单选按钮
	public UILabel totalNumLabel;// 总数label
	/// <summary>
	/// Cached text for the "count/capacity" label; AddPackResult reuses currentNum from whichever
	/// page set it last.
	/// </summary>
	private string packSize;
	private string currentNum;
	
	public UIToggle partToggle;// 改装件按钮
	public UIToggle componentToggle;// 配件按钮
	
	public UIButton strongButton;// 强化按钮
	public UILabel strongLabel;// 强化label
	public UIButton advanceButton;// 进阶按钮
	public UIButton equipButton;// 装备按钮
	public UIButton strikeButton;// 打造按钮
	public UIButton equipScoreButton;// 评分按钮
	
	public GameObject saleObj;// 出售按钮
	public GameObject advanceObj;// 进阶按钮
	
	/// <summary>
	/// Static, so the equipment instance and the house instance share one car record;
	/// UpdateEquipment relies on this.
	/// </summary>
	public static UserCarData userCarData;// 用户的车辆信息
	public GameObject[] equipmentObj;// 用户车辆的装备
	private ComponentData[] carHaveComponentData;// 用户车辆所携带的配件集合
	public bool isEquipmentHouse = false;// 当前是否是装备页面
	
	/// <summary>
	/// Static prefab handles are loaded once and shared by every instance; the null checks in Awake
	/// skip later loads.
	/// </summary>
	public static GameObject _partSlot = null;//部件插槽	
	public static GameObject _componentSlot = null;//配件插槽	
    private List<PartData> partDataList = new List<PartData>();  //改装件集合
    private List<ComponentData> componentDataList = new List<ComponentData>(); //配件集合

	public UIToggle allToggle;//全部按钮
	public UIToggle engineToggle;
	public UIToggle changeSpeedToggle;
	public UIToggle tireToggle;
	public UIToggle nitroToggle;
	
	/// <summary>
	/// Forces ShowHouseSlot to rebuild the component grid even when the count is unchanged;
	/// UpdateEquipment sets it.
	/// </summary>
	public bool isRefresh = false;
	/// <summary>
	/// Item counts from the last build. They start at 0, so a first call with an empty list builds
	/// nothing.
	/// </summary>
	private int componentNum;
	private int partNum;
	
	/// <summary>
	/// Four digit sprites, from the thousands digit down to the units digit.
	/// </summary>
	public UISprite[] equipmentScore; //评分  引擎4 变速箱4 氮气4 轮胎4
	public GameObject equipmentScoreObj; // 评分的赛车评分详情
	/// <summary>
	/// _score is the value on screen, score is the target from EquipmentScore, and time marks when
	/// the current easing started.
	/// </summary>
	private int _score = 0;
	private int score = 0;//装备评分
	private float time; // 时间
	private int scorenum;
	void OnEnable()
	{
		instance = this;
	
	}
	

	// Use this for initialization
	void Awake () {
		
		if (_componentSlot == null)
		{
			//加载主场车辆界面加载过程 prefab
			_componentSlot = Resources.Load("MainScreenPrefabs/MainScreenCarPartPrefab/ComponentSlot") as GameObject;
		}
		if (_partSlot == null)
		{
			//加载主场车辆界面加载过程 prefab
			_partSlot = Resources.Load("MainScreenPrefabs/MainScreenCarPartPrefab/PartSlot") as GameObject;
		}
		// batchSaleSlot is an instance field, not static, so each instance loads its own handle.
		if (batchSaleSlot == null)
		{
			//加载主场车辆界面加载过程 prefab
			batchSaleSlot = Resources.Load("MainScreenPrefabs/MainScreenCarPartPrefab/BatchComponentSlot") as GameObject;
		}
	}

	void Start () {
		// Computes the score from whatever data the equipment slots hold at start-up.
		EquipmentScore();
	}
	#region 功能相关
	public void SetUserCarData (UserCarData _userCarData){
		userCarData = _userCarData;
		// Must run before componetIds is read, because the loop below depends on it.
		userCarData.initDataMessage();
		// Index i is both the car's slot and equipmentObj[i], so equipmentObj needs at least as
		// many entries as componetIds.
		for (int i =0; i < userCarData.componetIds.Length ; i ++){
			
			ComponentData _componentData = null;
			
			// An id of -1 marks an empty slot; null is passed so that the slot clears itself.
			if (userCarData.componetIds[i] != -1){
				_componentData = userCarData.GetCarHaveComponentData()[i];// 得到对应部位的componentData
			}
			equipmentObj[i].GetComponent<MainScreenEquipMentSlot>().SetCarUserEquipmentData(_componentData,i);				
			
		}
	}
	#endregion
	public void ShowHouseSlot(){// 显示插槽
		
		strongButton.isEnabled = false;
		
		DateTime before = DateTime.Now;
		DateTime now = DateTime.Now;
		
		// 得到部件列表
		partDataList = PartData.getAllUserPartDataList();
		
		// 得到配件列表
		componentDataList = ComponentData.getAllUserComponentDataList();
		
		// 如果部件列表 条目相同 就不再生成插槽
		if (partNum != partDataList.Count)
		{
			// The part grid is compared by count alone; isRefresh does not apply to parts.
			partNum = partDataList.Count;
			
			partGrid.gameObject.SetActive(true);
			
			// 如果列表显示范围内有插槽 则销毁掉已生成的插槽
			DestroyAllGridPrefab(0);
			
			GameObject go = _partSlot;
			for (int i = 0; i < partDataList.Count; i++)
			{
				partSlotClon = GameObject.Instantiate(go) as GameObject;
				partSlotClon.transform.parent = partGrid.transform;
				partSlotClon.name = "partSlotClon" + i;
				// Setting the parent keeps world placement, so local position and scale are reset
				// for the grid to lay out each clone at its own size.
				partSlotClon.transform.localPosition = Vector3.zero;
				partSlotClon.transform.localScale = Vector3.one;
				
				// 封装数据
				partSlotClon.GetComponent<MainScreenPartHouseSlot>().SetPartData(partDataList[i]);
				
			}
		}
		
		// 如果配件列表 条目相同 就不再生成插槽 force强制刷新
		if (componentNum != componentDataList.Count || isRefresh)
		{
			// Records the new count first, so the next call with the same count skips the rebuild.
			componentNum = componentDataList.Count;
			
			componentGrid.gameObject.SetActive(true);
			
			// 如果列表显示范围内有插槽 则销毁掉已生成的插槽
			DestroyAllGridPrefab(1);
			
			GameObject go = _componentSlot;
			for (int i = 0; i < componentDataList.Count; i++)
			{
				componentSlotClon = GameObject.Instantiate(go) as GameObject;
				componentSlotClon.transform.parent = componentGrid.transform;
				componentSlotClon.name = "componentSlotClon" + i;
				componentSlotClon.transform.localPosition = Vector3.zero;
				componentSlotClon.transform.localScale = Vector3.one;
				
				componentGrid.enabled = true;
				
				// 封装数据
				componentSlotClon.GetComponent<MainScreenComponentHouseSlot>().SetComponentData(componentDataList[i]);
				
			}
		}
		// The elapsed time is only written to the debug log.
		TimeSpan passTime = DateTime.Now - before;
		ToolsUtil.debugLog("@#$ 1 ShowHouseSlot) passTime=" + passTime.TotalMilliseconds);
		
		// Whichever page was open before, the method always ends on the component page with its
		// toggle selected.
		OnClickComponentButton();

		componentToggle.value = true;
		
	}
	
	/// <summary>
	/// type 0 clears the part grid and type 1 the component grid. Destroy takes effect at the end
	/// of the frame, so childCount stays fixed while the loop runs.
	/// </summary>
	private void DestroyAllGridPrefab(int type){
		
		// 如果列表显示范围内有插槽 则销毁掉已生成的插槽
		if (partGrid.transform.childCount != 0 && type == 0){
			for (int i =0; i < partGrid.transform.childCount; i ++)
			{
				Transform child = partGrid.GetChild(i);
				child.gameObject.SetActive(true);
				Destroy(child.gameObject);
			}
		}
		
		if (componentGrid.transform.childCount != 0 && type == 1){
			for (int i =0; i < componentGrid.transform.childCount; i ++)
			{
				Transform child = componentGrid.transform.GetChild(i);
				child.gameObject.SetActive(true);
				Destroy(child.gameObject);
			}
		}
		

	}
	
	private void OnClickPartButton()// 点击部件分页
	{
		// 部件分页
		componentGrid.gameObject.SetActive(false);
		textureGrid.gameObject.SetActive(false);
		allTopToggles.gameObject.SetActive(false);
		
		partGrid.gameObject.SetActive(true);
		partGrid.enabled = true;
		
		// Capacity is read fresh from the top bar's user data each time; for example, 12 parts
		// with capacity 50 shows "12/50".
		packSize = MainScreenTopDataManager.instance.userHelper.packCapacity.ToString();
		currentNum = partDataList.Count.ToString();
		
		totalNumLabel.text = currentNum + "/" + packSize;
		
	}
	public void OnClickComponentButton()// 点击配件分页
	{
		// 配件分页
		partGrid.gameObject.SetActive(false);
		allTopToggles.gameObject.SetActive(true);	
		
		packSize = MainScreenTopDataManager.instance.userHelper.packCapacity.ToString();
		currentNum = componentDataList.Count.ToString();
		
		totalNumLabel.text = currentNum + "/" + packSize;
		
		componentGrid.gameObject.SetActive(true);
		
	}
	private void OnClickTextureButton()// 点击图纸分页
	{
				
		// 图纸分页
		partGrid.gameObject.SetActive(false);
		componentGrid.gameObject.SetActive(false);
		allTopToggles.gameObject.SetActive(false);
		
		textureGrid.gameObject.SetActive(true);
		textureGrid.enabled = true;
		
		// The texture page counts the grid's child objects, not a data list.
		totalNumLabel.text = textureGrid.transform.childCount.ToString() + "/" + MainScreenTopDataManager.instance.userHelper.packCapacity.ToString();
	}
	
	/// <summary>
	/// Reactivates every component slot, which undoes any type filter applied by ActiveGrid.
	/// </summary>
	public void OnClickAllToggle(){// 如果选中了 全部按钮
		
		allToggle.value = true;
		for (int i = 0; i < componentGrid.transform.childCount; i ++){
			componentGrid.transform.GetChild(i).gameObject.SetActive(true);
		}
		componentGrid.gameObject.SetActive(true);
		componentGrid.enabled = true;
	}
	/// <summary>
	/// Does nothing while the component grid is hidden. The handlers below pass 0 to 3 for
	/// engineToggle, changeSpeedToggle, tireToggle and nitroToggle, and only slots whose type
	/// equals that value stay visible.
	/// </summary>
	public void ActiveGrid(int _type){
		if (componentGrid.gameObject.activeSelf){
			for (int i = 0; i < componentGrid.transform.childCount; i ++){
				if (componentGrid.transform.GetChild(i).GetComponent<MainScreenComponentHouseSlot>().type == _type){
					componentGrid.transform.GetChild(i).gameObject.SetActive(true);
				} else {
					componentGrid.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			componentGrid.enabled = true;
		}
	}
	
	public void ToggleIsenable(bool enable){//单选按钮 前置
		
		allToggle.gameObject.SetActive(enable);
		engineToggle.gameObject.SetActive(enable);
		changeSpeedToggle.gameObject.SetActive(enable);
		tireToggle.gameObject.SetActive(enable);
		nitroToggle.gameObject.SetActive(enable);
		if (enable == true)
		{
			// The five toggles sit left to right at y 232, about 150 units apart.
			allToggle.transform.localPosition = new Vector3(-444f,232f,0f);
			engineToggle.transform.localPosition = new Vector3(-295f,232f,0f);
			changeSpeedToggle.transform.localPosition = new Vector3(-145f,232f,0f);
			tireToggle.transform.localPosition = new Vector3(4f,232f,0f);
			nitroToggle.transform.localPosition = new Vector3(153f,232f,0f);
		}
	}
	
	public void TogglePosition(int num){// 点击 配件分页 设置单选按钮的位置
		// Hides all five toggles, then shows just the chosen one in the leftmost position and
		// selects it; a num outside 0 to 3 leaves all of them hidden.
		ToggleIsenable(false);
		switch (num)
		{
		case 0:
				engineToggle.gameObject.SetActive(true);
				
				engineToggle.transform.localPosition = new Vector3(-444f,232f,0f);
				engineToggle.value = true;
				break;
		case 1:
				changeSpeedToggle.gameObject.SetActive(true);
				changeSpeedToggle.transform.localPosition = new Vector3(-444f,232f,0f);
				changeSpeedToggle.value = true;
				break;
		case 2:
				tireToggle.gameObject.SetActive(true);
				
				tireToggle.transform.localPosition = new Vector3(-444f,232f,0f);
				tireToggle.value = true;
				break;
		case 3:
				nitroToggle.gameObject.SetActive(true);
				
				nitroToggle.transform.localPosition = new Vector3(-444f,232f,0f);
				nitroToggle.value = true;
				break;
		
		}
	}
	//=======================================================================
	public void OnClickEngineToggle(){//引擎按钮
		engineToggle.value = true;
		ActiveGrid(0);
	}	
	public void ChangeSpeedToggle(){//变速箱按钮
		changeSpeedToggle.value = true;
		ActiveGrid(1);
	}	
	public void TireToggle(){//轮胎按钮
		tireToggle.value = true;
		ActiveGrid(2);
	}	
	public void NitroToggle(){//氮气按钮
		nitroToggle.value = true;
		ActiveGrid(3);
	}
	// 计算评分
	public void EquipmentScore(){
		// Sums componentSalePrice over equipped slots and skips empty ones; for example, prices
		// 300 and 450 give 750.
		score = 0;
		for (int i =0; i < equipmentObj.Length; i ++){
			if (equipmentObj[i].GetComponent<MainScreenEquipMentSlot>().componentData != null){
				score += equipmentObj[i].GetComponent<MainScreenEquipMentSlot>().componentData.componentSalePrice;
			}
		}
		
		// Resetting time restarts the easing in Update from the value currently shown.
		time = Time.time;
	}
	
	
	void Update(){// 更新装备分数值
		if (_score < score){
			// The start point is the value shown last frame, so each frame moves part of the
			// remaining gap, and Mathf.Lerp clamps t at 1. For example, from 0 toward 750 at t 0.5
			// gives 375, and the next frame starts from 375. The int cast truncates.
			scorenum = (int)Mathf.Lerp(_score,score,Time.time - time);// 两步数之间的变化
			_score = scorenum;
		} else if (_score > score){
			scorenum = (int)Mathf.Lerp(_score,score,Time.time - time);
			_score = scorenum;
		}
		
		// Splits the number into digits; for example, 750 gives sprites 0, 7, 5, 0.
		equipmentScore[0].spriteName = "car_youxinei_zi_shu" + scorenum/1000;
		equipmentScore[1].spriteName = "car_youxinei_zi_shu" + scorenum/100%10;
		equipmentScore[2].spriteName = "car_youxinei_zi_shu" + scorenum/10%10;
		equipmentScore[3].spriteName = "car_youxinei_zi_shu" + scorenum%10;
	}
	
	public void OnClickAddPackButton() {// 增加一格
		// Creates the shared GeneralButton prefab under "UI Root".
		GameObject _getCardPrefab  = Instantiate(Resources.Load("GeneralObj/GeneralButton")) as GameObject;
		_getCardPrefab.transform.parent = GameObject.Find("UI Root").transform;
		_getCardPrefab.transform.localScale = Vector3.one;
		_getCardPrefab.transform.localPosition = Vector3.zero;
		
		// Passes this object's name and the method name AddPackResult so the result string can be
		// routed back here.
		_getCardPrefab.GetComponent<GeneralManager>().AddPack("pack",2,this.gameObject.name, "AddPackResult" );
		
	}
	/// <summary>
	/// _code is '|'-separated, and a first field of "0" means success. Capacity is raised by 10 on
	/// the top bar's copy of the user and saved. The label reuses currentNum from the page that set
	/// it last.
	/// </summary>
	public void AddPackResult(string _code){
		string[] _codeStr = _code.Split(new Char [] { '|' });
		
		if(_codeStr[0].Equals("0"))
		{	// 更新本地数据
			UserHelper _userHelper = MainScreenTopDataManager.instance.userHelper;
			int _packCapacity = _userHelper.packCapacity + 10;
			string _packSize = totalNumLabel.text;
			
			// update back size
			packSize = _packCapacity.ToString();
			
			
			// For example, capacity 50 with currentNum "12" becomes "12/60".
			totalNumLabel.text = currentNum + "/" + packSize;
			
			// save user data
			_userHelper.packCapacity = _packCapacity;
			_userHelper.saveUserMessage();
			
		}
		
	}
	
	public void OnClickBatchSale(){ // 点击批量出售按钮
		batchSaleObj.SetActive(true);
		
		ComponentData _componentDataTemp;
		PartData _partDataTemp;
		
		// Clears the previous list; the old children are removed at the end of the frame.
		for (int i =0; i < batchSaleGrid.transform.childCount; i ++){
			Destroy(batchSaleGrid.GetChild(i).gameObject);
		}
		
		// 如果当前grid为config
		if (componentGrid.gameObject.activeSelf){
			for (int i =0; i < componentGrid.transform.childCount; i ++){
				if (componentGrid.transform.GetChild(i).gameObject.activeSelf && 
				    componentGrid.transform.GetChild(i).GetComponent<MainScreenComponentHouseSlot>().isSelect){
					_componentDataTemp = componentGrid.transform.GetChild(i).GetComponent<MainScreenComponentHouseSlot>().componentData;
					// 生成实体物体
					batchSaleSlotClon = GameObject.Instantiate(batchSaleSlot) as GameObject;
					batchSaleSlotClon.transform.parent = batchSaleGrid.transform;
					batchSaleSlotClon.transform.localPosition = Vector3.zero;
					batchSaleSlotClon.transform.localScale = Vector3.one;
					// A null part marks a component slot, and a null component in the part branch
					// below marks a part slot; EnsureBatchSaleResult tells the two apart this way.
					batchSaleSlotClon.GetComponent<MainScreenBatchSlot>().SetComponentData(_componentDataTemp,null);
					
					//批量出售 重绘配件
					batchSaleGrid.enabled = true;
				}
			}
		} else {
			for (int i =0; i < partGrid.transform.childCount; i ++){
				if (partGrid.transform.GetChild(i).gameObject.activeSelf && 
				    partGrid.transform.GetChild(i).GetComponent<MainScreenPartHouseSlot>().isSelect){
					_partDataTemp = partGrid.transform.GetChild(i).GetComponent<MainScreenPartHouseSlot>().partSlotData;
					// 生成实体物体
					batchSaleSlotClon = GameObject.Instantiate(batchSaleSlot) as GameObject;
					batchSaleSlotClon.transform.parent = batchSaleGrid.transform;
					batchSaleSlotClon.transform.localPosition = Vector3.zero;
					batchSaleSlotClon.transform.localScale = Vector3.one;
					batchSaleSlotClon.GetComponent<MainScreenBatchSlot>().SetComponentData(null,_partDataTemp);
					
					//批量出售 重绘配件
					batchSaleGrid.enabled = true;
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// An empty sale list just closes the panel. Whether the list holds components or parts is
	/// decided by its first slot alone. Each item is deleted from local storage and its sale price
	/// is credited one at a time, a component's in coins or diamonds by its sale token.
	/// ShowHouseSlot then rebuilds the grids, because the counts have changed.
	/// </summary>
	public void EnsureBatchSaleResult(){
		// 获取配件属性集
		ComponentData _componentDataTemp;
		
		PartData _partDataTemp;
		
		int _num;
		int _num2;
		
		if (batchSaleGrid.transform.childCount == 0){
			batchSaleObj.SetActive(false);
			return;
		}
		
		if (batchSaleGrid.transform.GetChild(0).GetComponent<MainScreenBatchSlot>().componentData != null){
			
			// Every slot is treated like the first one; this holds because OnClickBatchSale fills
			// the list from a single grid.
			for (_num =0; _num < batchSaleGrid.transform.childCount; _num ++){
				
				_componentDataTemp = batchSaleGrid.transform.GetChild(_num).GetComponent<MainScreenBatchSlot>().componentData;
				
				// delete data from local db
				_componentDataTemp.deleteCompontMessage();
				
				// 更新coin
				if (_componentDataTemp.componentSaleTokenID == 100003){
					MainScreenTopDataManager.instance.UpDateCoinLabel(_componentDataTemp.componentSalePrice);
				} else {
					MainScreenTopDataManager.instance.UpDateDiamonLabel(_componentDataTemp.componentSalePrice);
				}
				
			}
			
		} else {
			
			for (_num2 =0; _num2 < batchSaleGrid.transform.childCount; _num2 ++){
				
				_partDataTemp = batchSaleGrid.transform.GetChild(_num2).GetComponent<MainScreenBatchSlot>().partData;
				
				// delete data from local db
				PartData.deleteUserPartDataMessageById(_partDataTemp.id);
				
				// Parts are always credited as coins, whatever their kind.
				MainScreenTopDataManager.instance.UpDateCoinLabel(_partDataTemp.partSalePrice);
				
			}	
			
		}
		
		
		// The rebuild happens because deleting items changes the list counts.
		ShowHouseSlot();
		
		batchSaleObj.SetActive(false);
	}
	public void CloseBatchButton(){
		batchSaleObj.SetActive(false);
	}
	
	/// <summary>
	/// Strengthens the component of the sale panel one level, from 1 up to
	/// componentStrongTotalLevel + 1 (one componentAttribute row each). Each step costs
	/// componentStrongConsume of componentStrongTokenID at the place of the current level: 100003
	/// coins, otherwise diamonds.
	/// </summary>
	public void OnClickStrongButton()
	{
		ComponentData _componentData = saleObj.GetComponent<MainScreenSellSlot>().componentData;
		// Past the last level the method shows the TOPADVENCE notice and charges nothing.
		if (_componentData.componentStrongLevel > _componentData.componentStrongTotalLevel){
			GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("TOPADVENCE",Language.chinese),false);
			return;
		}
		// Level n reads entry n-1; for example, level 3 uses componentStrongConsume[2] and
		// componentStrongTokenID[2].
		int _price = _componentData.componentStrongConsume[_componentData.componentStrongLevel - 1];
		if (_componentData.componentStrongTokenID[_componentData.componentStrongLevel - 1] == 100003){
			// The balance is checked before anything is deducted, so a short balance changes
			// nothing.
			if (MainScreenTopDataManager.instance.userHelper.goldNumber < _price){
				GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("NOENOUGHCOIN",Language.chinese),true);
				return;
			}
			MainScreenTopDataManager.instance.UpDateCoinLabel(-_price);
		} else {
			if (MainScreenTopDataManager.instance.userHelper.diamondsNumber < _price){
				GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("NOENOUGHDIAMON",Language.chinese),true);
				return;
			}
			MainScreenTopDataManager.instance.UpDateDiamonLabel(-_price);
		}
		// The level rises only after payment, and it is persisted before the views refresh.
		_componentData.componentStrongLevel ++;
		_componentData.updataComponentMessage(_componentData);
		UpdateEquipment();
	}
	/// <summary>
	/// Forging opens the advance panel on the component of the sale panel; a top component has no
	/// next one.
	/// </summary>
	public void OnClickStrikeButton()
	{
		ComponentData _componentData = saleObj.GetComponent<MainScreenSellSlot>().componentData;
		if (_componentData.componentIsTop){
			GeneralUtil.GeneralNotice(MyLocalization.getMessageByKey("TOPADVENCE",Language.chinese),false);
			return;
		}
		// The advance panel is opened before it receives the component.
		advanceObj.SetActive(true);
		advanceObj.GetComponent<MainScreenAdvanceManager>().SetComponentData(_componentData);
	}
	/// <summary>
	/// Puts the component of the sale panel in the car's slot for its type (componentType is the
	/// place in componetIds); the one it replaces is no longer used. A used component stays put.
	/// </summary>
	public void OnClickEquipButton()
	{
		ComponentData _componentData = saleObj.GetComponent<MainScreenSellSlot>().componentData;
		if (_componentData.isUsed){
			return;
		}
		// A null entry means the car's slot for that type is empty, so nothing is unequipped.
		ComponentData _usedComponentData = userCarData.GetCarHaveComponentData()[_componentData.componentType];
		if (_usedComponentData != null){
			_usedComponentData.isUsed = false;
			_usedComponentData.updataComponentMessage(_usedComponentData);
		}
		_componentData.isUsed = true;
		_componentData.updataComponentMessage(_componentData);
		// Stores the id in the car's slot for that type, then saves the car record.
		userCarData.componetIds[_componentData.componentType] = _componentData.id;
		userCarData.saveUserCarDataMessage();
		UpdateEquipment();
	}
	
	// 刷新车辆装备、评分，配件列表下次显示时重建
	public void UpdateEquipment(){
		// Reaches both managers through MainScreenRefitManager rather than this, so calling from
		// either instance updates the equipment view and flags the house view.
		MainScreenPartHouseManager _equipment = MainScreenRefitManager.instance.partRefitObj.GetComponent<MainScreenPartHouseManager>();
		_equipment.SetUserCarData(userCarData);
		_equipment.EquipmentScore();
		MainScreenRefitManager.instance.partHouseObj.GetComponent<MainScreenPartHouseManager>().isRefresh = true;
	}
}
