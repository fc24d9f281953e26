/*
 * Garage tests drive the main screen as a player would. Each starts from Game.MainScreen, clicks
 * UI paths built from the constants below, and checks both the labels shown and the stored player
 * data read back through the data classes. The helpers put parts and components straight into the
 * database, so a test can set up stock without earning it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 10: the garage (car port → refit page): the part house, equipping and strengthening a
// component, its advance, and the blueprints' "where to get" jump, played as a player clicks them.
public class GarageTests
{
	/// <summary>
	/// Grid plus an index gives the path of the cloned slot at that position in the component grid.
	/// </summary>
	const string C = "UI Root/Container/", R = C + "Refit/", House = R + "PartHouse/", Grid = House + "ComponentGrid/componentSlotClon";

	static string Label(string path) { return Program.Find(path).GetComponent<UILabel>().text; }
	static UserHelper User() { UserHelper u = new UserHelper(); u.initUserMessage(); return u; }
	static ComponentData[] Components() { return ComponentData.getAllUserComponentDataList().ToArray(); }
	static int Parts(int baseId) { return PartData.getAllUserPartDataByBaseId(baseId).Count; }
	static void AddParts(int baseId, int n) { PartData.addPartDataMessage(PartData.getBasePartDataById(baseId), n, true); }
	static void AddComponent(int baseId) { ComponentData.addComponentMessage(ComponentData.getBaseComponentDataById(baseId), 1, true); }

	/// <summary>
	/// Reads the notice frame's text and then confirms it, so the frame is gone before the next
	/// step.
	/// </summary>
	static string Notice()
	{
		string text = Label("GeneralNoticeFrame(Clone)/noticeLabel");
		Game.Click("GeneralNoticeFrame(Clone)/EnsureButton");
		return text;
	}

	[Fact]
	public void ThePartHouseListsAndSellsSinglyAndByBatchInTheSaleTokenAndKeepsBoughtBagSlots()
	{
		Game.MainScreen();
		AddComponent(200402);
		AddComponent(200402);
		Game.Click(C + "Top/CarPortButton");
		Game.Click(R + "RefitFirst/PartHouseButton");
		// The house lists four components: the two starting ones and the two added above.
		Assert.Equal(new[] { "普通引擎", "普通变速箱", "高级氮气瓶", "高级氮气瓶" }, Enumerable.Range(0, 4).Select(i => Label(Grid + i + "/componentName")));
		Headless.BillingAnswersPaid = true;
		Game.Click(House + "AddPackButton");
		Game.Click("UI Root/GeneralButton(Clone)/EnsureButton");
		// Four items are held, and the bought pack has raised the capacity to 40.
		Assert.Equal("4/40", Label(House + "totalNumLabel"));

		Game.Click(Grid + "3");
		Game.Click(R + "Sale/SaleButton");
		Game.Click("UI Root/GeneralButton(Clone)/EnsureButton");
		// Selling the component in slot 3 pays 5 diamonds and no coins (50 to 55).
		Assert.Equal(new[] { 5000, 55 }, new[] { User().goldNumber, User().diamondsNumber });
		Game.Click(Grid + "0/SelectButton");
		Game.Click(Grid + "2/SelectButton");
		Game.Click(House + "BatchSaleButton");
		Game.Click(House + "BatchSale/EnsureButton");
		// The batch of two pays 200 coins and 5 diamonds. The capacity stays at 40 after the
		// sales.
		Assert.Equal(new[] { 5200, 60, 40 }, new[] { User().goldNumber, User().diamondsNumber, User().packCapacity });
		Assert.Equal(new[] { "普通变速箱" }, Components().Select(c => c.componentName));
		Assert.Equal("1/40", Label(House + "totalNumLabel"));
	}

	[Fact]
	public void EquippingFillsTheCarsSlotAndStrengtheningPaysEachLevelUpToTheTop()
	{
		Game.MainScreen();
		Game.Click(C + "Top/CarPortButton");
		Game.Click(R + "RefitFirst/PartRefitButton");
		Game.Click(R + "PartRefit/EngineSlot");
		Game.Click(Grid + "0");
		Game.Click(R + "Sale/EquipButton");
		Game.Click(R + "Sale/StrongButton");
		Game.Click(R + "Sale/StrongButton");
		Game.Click(R + "Sale/StrongButton");
		// Three strengthenings cost 1500 coins in all (5000 to 3500) and leave the engine at level
		// 3, where the notice reports the top level.
		Assert.Equal("已达到最高等级", Notice());
		Assert.Equal(3500, User().goldNumber);
		ComponentData engine = Components()[0];
		// The car's first slot now holds the engine's component id, 1.
		Assert.Equal(new[] { 3, 1 }, new[] { engine.componentStrongLevel, UserCarData.getUserCarDataList()[0].componetIds[0] });
		Assert.True(engine.isUsed);
		AddComponent(200102);
		Game.Click(R + "Sale/CloseButton");
		// Runs 1.5 seconds of clock time after closing the sale panel, before the refit page's
		// slot label and score are read.
		Headless.Run(1.5f);
		Assert.Equal("Lv.3", Label(R + "PartRefit/EngineSlot/Filled/strongLevelLabel"));
		Assert.Contains(R + "PartRefit/Score/Digit1 [car_youxinei_zi_shu2]", Program.Show());

		// A second engine takes the slot; the first is free again.
		Game.Click(Grid + "2");
		Game.Click(R + "Sale/EquipButton");
		Assert.Equal(new[] { false, true }, new[] { Components()[0].isUsed, Components()[2].isUsed });
		Assert.Equal(3, UserCarData.getUserCarDataList()[0].componetIds[0]);
	}

	[Fact]
	public void ForgingAComponentOpensItsAdvanceWhichTakesTheMaterials()
	{
		Game.MainScreen();
		Game.Click(C + "Top/CarPortButton");
		Game.Click(R + "RefitFirst/PartHouseButton");
		Game.Click(Grid + "0");
		Game.Click(R + "Sale/StrikeButton");
		Game.Click(R + "Sale/StrikeButton");
		// Two strike clicks open the advance panel, and its grid holds five material slots.
		Assert.Equal(5, Program.Find(R + "Advance/Grid").transform.childCount);
		Game.Click(R + "Advance/AdvanceButton");
		Assert.Equal("材料不足", Notice());
		AddParts(300101, 2);
		AddParts(300102, 1);
		AddParts(300103, 1);
		AddParts(300106, 2);
		Game.Click(R + "Advance/AdvanceButton");
		// The advance takes one of each material the player holds (2 to 1, 1 to 0, 2 to 1) and
		// renames the component.
		Assert.Equal(new[] { 1, 0, 0, 0, 1 }, new[] { 300101, 300102, 300103, 300105, 300106 }.Select(Parts));
		Assert.Equal("高级引擎", Components()[0].componentName);
		Assert.Equal("高级引擎", Label(Grid + "0/componentName"));
	}

	[Fact]
	public void TheBlueprintsAreCountedAndWhereToGetMarksTheLevelAfterTheCareerWasOpened()
	{
		Game.MainScreen();
		// Two of one blueprint and one of the other are added; these counts then appear on the
		// refit page.
		AddParts(300105, 2);
		AddParts(300104, 1);
		LevelDataHelper.updateLevelChapterState(1, null);
		Game.Click(C + "SelectCar/StartButton");
		Game.Click(C + "GameLevelSelect/ModeSelect/CareerButton");
		// The career is opened once and left, which is the state in which where-to-get marks the
		// level.
		Game.Click(C + "GameLevelSelect/BackButton");
		Game.Click(C + "GameLevelSelect/BackButton");
		Game.Click(C + "Top/CarPortButton");
		Assert.Equal(new[] { "2", "1" }, new[] { Label(R + "RefitFirst/usualSpriteNum"), Label(R + "RefitFirst/specialSpriteNum") });
		Game.Click(R + "RefitFirst/GeneralTextureButton");
		Assert.Equal("1-5", Label(R + "BlueTexture/getWayGrid/BlueTextureGetWaySlot0/getWayLabel"));
		Game.Click(R + "BlueTexture/getWayGrid/BlueTextureGetWaySlot0");
		Game.Click("UI Root/GeneralButton(Clone)/EnsureButton");
		// Following the way to get the blueprint lands on the career list with a sign on the level
		// and sets the isSign preference to 1.
		Assert.NotNull(Program.Find(C + "GameLevelSelect/Career/CareerList/Panel/Signs/Sign0"));
		Assert.Equal(1, PlayerPrefs.GetInt("isSign"));
	}
}
