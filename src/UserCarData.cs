using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// A car of the player (userdatabase.db 新车): lock state, grade, strengthening stones and the
/// components equipped in it, over the base car of its grade (database.db 新车, CarData). The
/// shown attributes, the power and the figures the race drives with are computed from both.
/// </summary>
public class UserCarData
{
	/// <summary>
	/// The car's id, also its place in getUserCarDataList (the car screens index the list by it)
	/// and the id of its base car rows.
	/// </summary>
	public int id;

	public int grade;  // 当前阶，从0开始

	public bool isLocked;

	public int stoneNumber;  // 当前阶已强化的次数

	/// <summary>
	/// The user component id equipped in each slot (0 engine, 1 gearbox, 2 tyre, 3 nitro), -1 for
	/// an empty slot.
	/// </summary>
	public int[] componetIds;

	/// <summary>
	/// The NPCs' acceleration over the five gears (NpcController), scaled by
	/// GetTotalCarAcceleration to the car's acceleration time.
	/// </summary>
	private static readonly float[] GEARACCELERATION = new float[] { 0.92f, 0.84f, 0.76f, 0.68f, 0.6f };

	private CarData carData;

	private ComponentData[] carHaveComponentData;

	/**
	 * 当前阶的基础车辆信息
	 * */
	public CarData getCarDataMessage()
	{
		return carData;
	}

	/**
	 * 每个装配位的部件，空位为null
	 * */
	public ComponentData[] GetCarHaveComponentData()
	{
		return carHaveComponentData;
	}

	/// <summary>
	/// Looks up the base car of the current grade and the equipped components.
	/// </summary>
	public void initDataMessage()
	{
		carData = CarData.getBaseCarData(id, grade);
		carData.stoneNumber = stoneNumber;
		carHaveComponentData = new ComponentData[componetIds.Length];
		for (int i = 0; i < componetIds.Length; i++)
		{
			if (componetIds[i] != -1)
				carHaveComponentData[i] = ComponentData.getUserComponentDataById(componetIds[i]);
		}
	}

	/**
	 * 获取用户所有的车
	 * */
	public static List<UserCarData> getUserCarDataList()
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper(ToolsUtil.DATABASE_USER);
		List<UserCarData> userCarDataList = ToolsUtil.parseDataTableToList(new UserCarData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqlHelper.ReadFullTable(ToolsUtil.TABLE_NAME_CAR), true));
		sqlHelper.CloseConnection();

		for (int i = 0; i < userCarDataList.Count; i++)
		{
			userCarDataList[i].initDataMessage();
		}
		return userCarDataList;
	}

	/**
	 * 通过id获取用户的车
	 * */
	public static UserCarData getUserCarDataById(string carId)
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper(ToolsUtil.DATABASE_USER);
		List<UserCarData> userCarDataList = ToolsUtil.parseDataTableToList(new UserCarData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqlHelper.ReadDecryptTableById(ToolsUtil.TABLE_NAME_CAR, carId), true));
		sqlHelper.CloseConnection();

		UserCarData userCarData = userCarDataList[0];
		userCarData.initDataMessage();
		return userCarData;
	}

	/// <summary>
	/// The player's cars as JSON for the server, e.g.
	/// [{"id":0,"grade":0,"isLocked":false,"stoneNumber":2,"componetIds":[5,-1,-1,-1]}].
	/// </summary>
	public static string getAllUserCarMessageToServer()
	{
		return JsonConvert.SerializeObject(getUserCarDataList());
	}

	/**
	 * 存储用户的车
	 * */
	public void saveUserCarDataMessage()
	{
		SQLiteUserHelper sqlHelper = new SQLiteUserHelper(ToolsUtil.DATABASE_USER);
		string[] key = new string[] { "grade", "isLocked", "stoneNumber", "componetIds" };
		string[] value = new string[] { grade.ToString(), isLocked.ToString(), stoneNumber.ToString(), ToolsUtil.paresIntArrayToStringArray(componetIds) };
		sqlHelper.UpdateEncryptValuesById(ToolsUtil.TABLE_NAME_CAR, key, value, id.ToString());
		sqlHelper.CloseConnection();
		ToolsUtil.serverSaveCarMessage();
	}

	/// <summary>
	/// Goes up one grade with no stones, saves, and takes the base car of the new grade.
	/// </summary>
	public void upGradeUserCar()
	{
		grade++;
		stoneNumber = 0;
		saveUserCarDataMessage();
		initDataMessage();
	}

	/// <summary>
	/// Speed (km/h), acceleration (seconds to top speed), control and nitro (km/h it adds): the
	/// base car's values at this grade and stone count, each raised by the equipped components'
	/// values at their strengthening level, in percent, on the attribute their componentAttributeID
	/// names (CarData.ATTRIBUTE_*; a faster acceleration is a shorter time).
	/// </summary>
	public float[] getCurrentAttributesShow()
	{
		float[] attributes = carData.getAttributes(stoneNumber);
		for (int i = 0; i < carHaveComponentData.Length; i++)
		{
			ComponentData componentData = carHaveComponentData[i];
			if (componentData == null)
				continue;
			float[] componentAttribute = componentData.getStrongAttribute();
			for (int j = 0; j < componentData.componentAttributeID.Length; j++)
			{
				int attributeId = componentData.componentAttributeID[j];
				float gain = 1 + componentAttribute[j] / 100f;
				if (attributeId == CarData.ATTRIBUTE_ACCELERATION)
					attributes[attributeId] /= gain;
				else
					attributes[attributeId] *= gain;
			}
		}
		return attributes;
	}

	/**
	 * 车自身的战斗力（基础加强化）
	 * */
	public float getComponentPower()
	{
		return carData.carPower + carData.stonePower * stoneNumber;
	}

	/**
	 * 所装部件的战斗力之和
	 * */
	public float getComponentTotalPower()
	{
		float power = 0;
		for (int i = 0; i < carHaveComponentData.Length; i++)
		{
			if (carHaveComponentData[i] != null)
				power += carHaveComponentData[i].getComponentPower();
		}
		return power;
	}

	/// <summary>
	/// Top speed as a multiple of the karts' base speed (30 m/s).
	/// </summary>
	public float GetTotalMaxSpeedQuotiety()
	{
		return getCurrentAttributesShow()[CarData.ATTRIBUTE_SPEED] / CarData.KMH_PER_SPEEDQUOTIETY;
	}

	/// <summary>
	/// Acceleration in each of the five gears. The kart adds 0.04 of it per update (at 40 updates
	/// a second) while in a gear, and each gear spans a fifth of top speed; the gear profile is
	/// scaled so that the kart reaches top speed in the shown acceleration time.
	/// </summary>
	public float[] GetTotalCarAcceleration()
	{
		float[] attributes = getCurrentAttributesShow();
		float gearSpeed = attributes[CarData.ATTRIBUTE_SPEED] / 3.6f / GEARACCELERATION.Length;
		float profileTime = 0;
		for (int i = 0; i < GEARACCELERATION.Length; i++)
		{
			profileTime += gearSpeed / (GEARACCELERATION[i] * 0.04f) / 40f;
		}
		float[] acceleration = new float[GEARACCELERATION.Length];
		for (int i = 0; i < GEARACCELERATION.Length; i++)
		{
			acceleration[i] = GEARACCELERATION[i] * profileTime / attributes[CarData.ATTRIBUTE_ACCELERATION];
		}
		return acceleration;
	}

	/// <summary>
	/// The nitro force, of which the kart's nitro adds 22.5 times to its speed (m/s).
	/// </summary>
	public float GetTotalfNitroMxSpeed()
	{
		return getCurrentAttributesShow()[CarData.ATTRIBUTE_NITRO] / 3.6f / 22.5f;
	}

	public float GetTotalSteerControl()
	{
		return getCurrentAttributesShow()[CarData.ATTRIBUTE_CONTROL];
	}

	public float GetTotalDriftQuotiety()
	{
		return carData.driftQuotiety;
	}

	public float GetTotalCarNitrogen()
	{
		return carData.nitroCapacity;
	}

	public float GetTotalfDirftNitroAccl()
	{
		return carData.driftNitroAccl;
	}

	public float accelerationConsumeNitrogen()
	{
		return carData.nitroConsume;
	}

	public float getTotalHealth()
	{
		return carData.health;
	}

	public float getDamageHealth()
	{
		return carData.damageHealth;
	}

	/// <summary>
	/// Greatest steering angles under tilt steering, normal and drifting.
	/// </summary>
	public void getGravityAngle(out float normalAngle, out float driftAngle)
	{
		normalAngle = carData.gravityAngle[0];
		driftAngle = carData.gravityAngle[1];
	}

	/// <summary>
	/// Greatest steering angles under button steering, normal and drifting.
	/// </summary>
	public void getButtonAngle(out float normalAngle, out float driftAngle)
	{
		normalAngle = carData.buttonAngle[0];
		driftAngle = carData.buttonAngle[1];
	}
}

/// <summary>
/// A base car at one grade (database.db 新车, one row per car and grade; id is the car's id).
/// </summary>
public class CarData
{
	// The shown attributes' places in the arrays, also the ids a component's componentAttributeID
	// names (engine speed, gearbox acceleration, tyre control, nitro).
	public const int ATTRIBUTE_SPEED = 0;
	public const int ATTRIBUTE_ACCELERATION = 1;
	public const int ATTRIBUTE_CONTROL = 2;
	public const int ATTRIBUTE_NITRO = 3;

	/// <summary>
	/// km/h of a top speed quotiety of 1: the karts' base speed, 30 m/s.
	/// </summary>
	public const float KMH_PER_SPEEDQUOTIETY = 30f * 3.6f;

	public int id;

	public int grade;

	public string carName;  // 车模型名，AllCars下的子物体

	public string carShowName;

	public string carType;  // D, D+, C ... A+

	public float carStarLevel;

	public int buyTokenId;

	public int buyPrice;

	public int stoneTokenId;

	public int stoneTotalNumber;

	/// <summary>
	/// The price of each strengthening, indexed by the stones done (stoneTotalNumber + 1 entries).
	/// </summary>
	public int[] stoneTokenNumber;

	/// <summary>
	/// What going up to the next grade costs: token or part ids (100003 coin, 100002 diamond,
	/// then the special and the common blueprint part), with gradeTokenNumber the amounts.
	/// </summary>
	public int[] gradeTokenId;

	public int[] gradeTokenNumber;

	/// <summary>
	/// The shown attributes (speed km/h, acceleration s, control, nitro km/h) with no stone.
	/// </summary>
	public float[] carAttribute;

	/// <summary>
	/// What each stone adds to carAttribute (for acceleration, the seconds it takes off).
	/// </summary>
	public float[] stoneAttribute;

	public float carPower;

	public float stonePower;

	public float driftQuotiety;

	public float nitroCapacity;

	public float nitroConsume;

	public float driftNitroAccl;

	public float health;

	public float damageHealth;

	public float[] gravityAngle;  // 重力操控最大转角：普通,漂移

	public float[] buttonAngle;  // 按键操控最大转角：普通,漂移

	/// <summary>
	/// Whether the car has a next grade; set when the table is read.
	/// </summary>
	public bool isCanGrade;

	public int stoneNumber;  // 玩家这辆车的强化次数

	public CarData Clone()
	{
		return (CarData)this.MemberwiseClone();
	}

	/// <summary>
	/// The shown attributes with the given number of stones (each stone's acceleration gain takes
	/// seconds off).
	/// </summary>
	public float[] getAttributes(int stones)
	{
		float[] attributes = (float[])carAttribute.Clone();
		for (int i = 0; i < stoneAttribute.Length; i++)
		{
			if (i == ATTRIBUTE_ACCELERATION)
				attributes[i] -= stoneAttribute[i] * stones;
			else
				attributes[i] += stoneAttribute[i] * stones;
		}
		return attributes;
	}

	/// <summary>
	/// The shown attributes this grade reaches when fully strengthened.
	/// </summary>
	public float[] getMaxAttrubuteValues()
	{
		return getAttributes(stoneTotalNumber);
	}

	private static List<CarData> baseCarDataList;

	/**
	 * 获取基础车辆列表
	 * */
	public static List<CarData> getBaseCarDataList()
	{
		if (baseCarDataList == null)
		{
			SQLiteHelper sqliteHelper = new SQLiteHelper(ToolsUtil.DATABASE_COMMON);
			List<CarData> carDataList = ToolsUtil.parseDataTableToList(new CarData(), ToolsUtil.paresSqliteDataReaderToDataTable(sqliteHelper.ReadFullTable(ToolsUtil.TABLE_NAME_CAR)));
			sqliteHelper.CloseConnection();

			for (int i = 0; i < carDataList.Count; i++)
			{
				for (int j = 0; j < carDataList.Count; j++)
				{
					if (carDataList[j].id == carDataList[i].id && carDataList[j].grade == carDataList[i].grade + 1)
						carDataList[i].isCanGrade = true;
				}
			}
			baseCarDataList = carDataList;
		}
		return baseCarDataList;
	}

	/**
	 * 通过车id和阶获取基础车辆（副本）
	 * */
	public static CarData getBaseCarData(int carId, int carGrade)
	{
		List<CarData> carDataList = getBaseCarDataList();
		for (int i = 0; i < carDataList.Count; i++)
		{
			if (carDataList[i].id == carId && carDataList[i].grade == carGrade)
				return carDataList[i].Clone();
		}
		return null;
	}
}
