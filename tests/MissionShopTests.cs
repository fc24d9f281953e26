/*
 * Mission, VIP, shop, dialogue, marquee and banner tests. Each starts from Game.MainScreen,
 * changes stored data or clicks UI paths, and then reads Program.Show, whose lines give an
 * object's path with its label text in quotes or its sprite in brackets. Device calls such as
 * toasts and web views are checked in the text that Stderr captures from Console.Error.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionShopTests
{
	const string Ui = "UI Root/Container/";

	static UserHelper User()
	{
		UserHelper user = new UserHelper();
		user.initUserMessage();
		return user;
	}

	static MissionData Mission(int id)
	{
		// Returns null once a mission has been claimed and taken out of the list.
		return MissionHelper.getMissionDataList().FirstOrDefault(m => m.id == id);
	}

	static string[] Missions()
	{
		// Keeps the grid's description lines and takes the text between the first pair of quotes.
		return Program.Show().Where(s => s.Contains("Mission/Grid/MissionPrefab(Clone)/missionDescript")).Select(s => s.Split('"')[1]).ToArray();
	}

	/// <summary>
	/// Sends Console.Error to a buffer while act runs and restores the old writer in finally, even
	/// if act throws.
	/// </summary>
	internal static string Stderr(Action act)
	{
		TextWriter old = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try {
			act();
		} finally {
			Console.SetError(old);
		}
		return log.ToString();
	}

	[Fact]
	public void MissionTabsShowRedDotsAndListClaimableMissionsFirst()
	{
		Game.MainScreen();
		// Sets attributes 8 and 10 to 2. This makes missions on the day and active tabs claimable
		// but none on the achievement tab.
		MissionHelper.UpdateMissionDataByMissionAttribute(new[] { 8, 10 }, new[] { 2, 2 });
		Game.Click(Ui + "Top/MissionButton");
		Assert.Contains(Ui + "Mission/DayToggle/RedDot []", Program.Show());
		Assert.Contains(Ui + "Mission/ActiveToggle/RedDot []", Program.Show());
		Assert.DoesNotContain(Ui + "Mission/AchieveToggle/RedDot []", Program.Show());
		// The mission whose target has been reached is listed before the one still in progress.
		Assert.Equal(new[] { "赢得2场比赛", "完成3场比赛" }, Missions());

		Game.Click(Ui + "Mission/ActiveToggle");
		// The tab being viewed loses its red dot.
		Assert.DoesNotContain(Ui + "Mission/ActiveToggle/RedDot []", Program.Show());
		Assert.Equal(new[] { "强化赛车2次", "游戏时间达到10分钟", "购买2辆赛车" }, Missions());
		Game.Click(Ui + "Mission/AchieveToggle");
		Assert.Equal(new[] { "累计漂移1公里", "累计撞毁10辆对手赛车" }, Missions());
	}

	[Fact]
	public void ClaimingAMissionPaysItsOwnRewardAndMovesTheChainOn()
	{
		Game.MainScreen();
		// Attribute 7 at 3 completes mission 1, a target of 3. Its successor, mission 2, carries
		// the progress of 3 toward a target of 5.
		MissionHelper.UpdateMissionDataByMissionAttribute(new[] { 7 }, new[] { 3 });
		Game.Click(Ui + "Top/MissionButton");
		Game.Click(Ui + "Mission/Grid/MissionPrefab(Clone)/GetButton");
		// Mission 1 pays 500 coins and no diamonds; the next one (2) would pay 800 and 5.
		Assert.Equal(5500, User().goldNumber);
		Assert.Equal(50, User().diamondsNumber);
		Assert.Contains(Ui + "Top/coinLabel = \"5500\"", Program.Show());
		// The claimed mission leaves the list, and mission 2 starts unclaimed (state 0) with the
		// progress carried over.
		Assert.Null(Mission(1));
		Assert.Equal(0, Mission(2).missionState);
		Assert.Equal(3, Mission(2).currentTargetNum);
		Assert.Equal("完成5场比赛", Missions()[0]);
		Assert.Contains(Ui + "Mission/Grid/MissionPrefab(Clone)/missionLengthLabel = \"3/5\"", Program.Show());
	}

	[Fact]
	public void AClaimedMissionsNextOneShowsAllTheDigitsOfItsReward()
	{
		Game.MainScreen();
		MissionHelper.UpdateMissionDataByMissionAttribute(new[] { 14 }, new[] { 1 });
		Game.Click(Ui + "Top/MissionButton");
		Game.Click(Ui + "Mission/AchieveToggle");
		Game.Click(Ui + "Mission/Grid/MissionPrefab(Clone)/GetButton");
		// Mission 11 pays 5 diamonds; the next one (12) pays 10, two digits, as mission 13 beside it.
		Assert.Equal(55, User().diamondsNumber);
		Assert.Equal(new[] { "累计漂移5公里", "累计撞毁10辆对手赛车" }, Missions());
		Assert.Equal(2, Program.Show().Count(s => s == Ui + "Mission/Grid/MissionPrefab(Clone)/DiamondReward/Digit1 [car_tanchuang_shu0]"));
	}

	[Fact]
	public void MissionProgressStopsAtTheTargetAndAChainsLastMissionStaysClaimedAtTheBottom()
	{
		Game.MainScreen();
		MissionHelper.UpdateMissionDataByMissionAttribute(new[] { 8 }, new[] { 5 });
		// A value of 5 is capped at mission 3's target of 2, and the mission becomes claimable
		// (state 1).
		Assert.Equal(2, Mission(3).currentTargetNum);
		Assert.Equal(1, Mission(3).missionState);
		Game.Click(Ui + "Top/MissionButton");
		Game.Click(Ui + "Mission/Grid/MissionPrefab(Clone)/GetButton");
		// The claim pays 600 coins and 3 diamonds (5000 to 5600, 50 to 53) and sets state 2. No
		// get button is left.
		Assert.Equal(5600, User().goldNumber);
		Assert.Equal(53, User().diamondsNumber);
		Assert.Equal(2, Mission(3).missionState);
		Assert.Null(Program.Find(Ui + "Mission/Grid/MissionPrefab(Clone)/GetButton"));

		// Further progress leaves a claimed last mission unchanged.
		MissionHelper.UpdateMissionDataByMissionAttribute(new[] { 8 }, new[] { 1 });
		Assert.Equal(2, Mission(3).currentTargetNum);
		Assert.Equal(2, Mission(3).missionState);
		Game.Click(Ui + "Mission/DayToggle");
		// The claimed mission now sorts after the one in progress.
		Assert.Equal(new[] { "完成3场比赛", "赢得2场比赛" }, Missions());
	}

	[Fact]
	public void VipPanelShowsTheTierFromTheMoneyPaidItsPerksPackAndTheNextTier()
	{
		// A tier starts exactly at its threshold; 1000 paid is shown in full below.
		int[] paid = { 599, 600, 9999, 10000, 1000 }, tiers = { 0, 1, 2, 3, 1 };
		// Thresholds follow from the labels: VIP1 at 600, VIP2 at 3000 (600 + 2400) and VIP3 at
		// 10000. 1000 paid is tier 1 and is 2000 short of VIP2.
		string[] label = { "再充值1分即可成为VIP1", "再充值2400分即可成为VIP2", "再充值1分即可成为VIP3", "已达到最高VIP等级", "再充值2000分即可成为VIP2" };
		string[] shown = null;
		for (int i = 0; i < paid.Length; i++) {
			Game.MainScreen();
			// The top bar's own helper is changed and saved, so the panel opened next reads the
			// new amount.
			UserHelper user = MainScreenTopDataManager.instance.userHelper;
			user.rechargeMoney = paid[i];
			user.saveUserMessage(false);
			Game.Click(Ui + "Top/VipButton");
			shown = Program.Show();
			Assert.Contains(Ui + "Vip/vipLevelLabel = \"" + label[i] + "\"", shown);
			Assert.Contains(Ui + "Vip/VipLevel0 [car_vip_shu" + tiers[i] + "]", shown);
			// Tier 0 shows an empty current pack, and each higher tier checked here shows two pack
			// items.
			Assert.Equal(tiers[i] == 0 ? 0 : 2, GameObject.Find(Ui + "Vip/CurrentPack/Grid").transform.childCount);
			Assert.Equal(tiers[i], User().vipLevel);
		}
		Assert.Contains(Ui + "Vip/VipAdd0 = \"金币奖励加成25%\"", shown);
		Assert.Contains(Ui + "Vip/VipAdd2 = \"翻牌次数+1\"", shown);
		Assert.Equal(2, shown.Count(s => s.StartsWith(Ui + "Vip/CurrentPack/Grid/VipPackSlot(Clone)/getedSprite")));
		// For the last case, 1000 paid: (1000 − 600) / (3000 − 600) = 400 / 2400 of the way to
		// VIP2.
		Assert.Equal(400f / 2400f, GameObject.Find(Ui + "Vip/vipSlider").GetComponent<UISlider>().value, 4);
		Assert.Contains(Ui + "Vip/NextVipLevel0 [car_vip_shu2]", shown);
		Assert.Contains(Ui + "Vip/NextVipAdd3 = \"翻牌奖励+1倍\"", shown);
		Assert.Equal(2, shown.Count(s => s.StartsWith(Ui + "Vip/NextPack/Grid/VipPackSlot(Clone)/rewardType")));
	}

	[Fact]
	public void BuyingCoinsWithDiamondsTakesThePriceAndAddsTheCoins()
	{
		Game.MainScreen();
		Game.Click(Ui + "Top/ShopButton");
		Game.Click(Ui + "Shop/Grid/shopSlot1");
		Assert.Contains("UI Root/GeneralButton(Clone)/descriptLabel = \"是否花费50钻石购买5000金币？\"", Program.Show());
		Game.Click("UI Root/GeneralButton(Clone)/EnsureButton");
		// 50 diamonds buy 5000 coins: coins go from 5000 to 10000 and diamonds from 50 to 0, and
		// the dialog closes.
		Assert.Equal(10000, User().goldNumber);
		Assert.Equal(0, User().diamondsNumber);
		Assert.Contains(Ui + "Top/diamonLabel = \"0\"", Program.Show());
		Assert.Null(Program.Find("UI Root/GeneralButton(Clone)"));
	}

	[Fact]
	public void ShopRefusesCoinsWithoutEnoughDiamondsAndCancelChargesNothing()
	{
		Game.MainScreen();
		Game.Click(Ui + "Top/ShopButton");
		Game.Click(Ui + "Shop/Grid/shopSlot2");
		// Slot 2 costs more than the 50 diamonds held, so only a notice appears and no dialog
		// opens.
		Assert.Contains("GeneralNoticeFrame(Clone)/noticeLabel = \"钻石不足\"", Program.Show());
		Assert.Null(Program.Find("UI Root/GeneralButton(Clone)"));
		Game.Click("GeneralNoticeFrame(Clone)/EnsureButton");
		Game.Click(Ui + "Shop/Grid/shopSlot1");
		// Closing the dialog instead of confirming charges nothing.
		Game.Click("UI Root/GeneralButton(Clone)/CloseButton");
		Assert.Null(Program.Find("UI Root/GeneralButton(Clone)"));
		Assert.Equal(5000, User().goldNumber);
		Assert.Equal(50, User().diamondsNumber);
	}

	[Fact]
	public void BuyingDiamondsOrTheGiftPackUnpaidShowsPayFailedAndCreditsNothing()
	{
		Game.MainScreen();
		Game.Click(Ui + "Top/DiamondButton");
		Game.Click(Ui + "Shop/Grid/shopSlot3");
		Assert.Contains("UI Root/GeneralButton(Clone)/descriptLabel = \"是否花费2元购买20钻石？\"", Program.Show());
		// The purchase result arrives on the next frame, so the frame is stepped inside the
		// capture.
		string log = Stderr(() => { Game.Click("UI Root/GeneralButton(Clone)/EnsureButton"); Headless.Frame(); });
		Assert.Contains("[device] pushToast 支付失败", log);
		Assert.Equal(50, User().diamondsNumber);
		Assert.Equal(0, User().rechargeMoney);
		Assert.Contains(Ui + "Top/diamonLabel = \"50\"", Program.Show());
		// The gift pack, listed with the diamonds, is paid for the same way.
		Game.Click(Ui + "Shop/Grid/shopSlot6");
		Assert.Contains("UI Root/GeneralButton(Clone)/descriptLabel = \"是否花费10元购买新手礼包？\"", Program.Show());
		Assert.Contains("[device] pushToast 支付失败", Stderr(() => { Game.Click("UI Root/GeneralButton(Clone)/EnsureButton"); Headless.Frame(); }));
		Assert.Equal(new[] { 5000, 50, 0 }, new[] { User().goldNumber, User().diamondsNumber, User().rechargeMoney });
	}

	[Fact]
	public void BuyingDiamondsAndTheGiftPackPaidCreditsThemAndTheMoneyPaidRaisesTheVipTier()
	{
		Game.MainScreen();
		Headless.BillingAnswersPaid = true;
		Game.Click(Ui + "Top/DiamondButton");
		Game.Click(Ui + "Shop/Grid/shopSlot4");
		string log = Stderr(() => { Game.Click("UI Root/GeneralButton(Clone)/EnsureButton"); Headless.Frame(); });
		Assert.Contains("[device] pushToast 支付成功", log);
		// A paid purchase adds 66 diamonds (50 to 116) and records 600 as money paid.
		Assert.Equal(116, User().diamondsNumber);
		Assert.Equal(600, User().rechargeMoney);
		Assert.Contains(Ui + "Top/diamonLabel = \"116\"", Program.Show());
		// A paid gift pack credits each of its goods.
		Game.Click(Ui + "Shop/Grid/shopSlot6");
		Game.Click("UI Root/GeneralButton(Clone)/EnsureButton");
		Headless.Frame();
		// The gift pack adds 10000 coins, 50 diamonds and 1000 paid. 1600 paid lies between 600
		// and 3000, which is VIP1.
		Assert.Equal(new[] { 15000, 166, 1600 }, new[] { User().goldNumber, User().diamondsNumber, User().rechargeMoney });
		Game.Click(Ui + "Shop/CloseButton");
		Game.Click(Ui + "Top/VipButton");
		Assert.Contains(Ui + "Vip/VipLevel0 [car_vip_shu1]", Program.Show());
	}

	[Fact]
	public void StoryDialogueShowsLineByLineWithAlternatingSpeakersAndClosesAfterTheLast()
	{
		Game.MainScreen();
		string[] lines = {
			"新人，欢迎加入车队！第一章的比赛马上就要开始了。", "终于轮到我上场了，这条赛道我早就想跑一跑。",
			"别大意，弯道很多，记得在出弯的时候用氮气加速。", "放心吧，漂移过弯可是我的拿手好戏。",
			"赢下比赛能拿到金币和零件，回来就能改装你的赛车。", "那就出发吧，终点见！" };
		for (int i = 0; i < lines.Length; i++) {
			// Even lines speak from the left with icon 0, and odd lines from the right with icon
			// 1.
			string side = i % 2 == 0 ? "left" : "right", other = i % 2 == 0 ? "right" : "left";
			string[] shown = Program.Show();
			Assert.Contains(Ui + "Chat/chatLabel = \"" + lines[i] + "\"", shown);
			Assert.Contains(Ui + "Chat/" + side + "Icon [car_juqing_touxiang" + i % 2 + "]", shown);
			Assert.Contains(Ui + "Chat/" + side + "PeopleName = \"" + (i % 2 == 0 ? "终 极" : "狂 飙") + "\"", shown);
			if (i > 0)
				Assert.DoesNotContain(shown, s => s.StartsWith(Ui + "Chat/" + other + "Icon "));
			Game.Click(Ui + "Chat/NextButton");
		}
		// The click after the last line closes the chat.
		Assert.Null(Program.Find(Ui + "Chat"));
	}

	[Fact]
	public void MarqueeCyclesItsLinesOverTime()
	{
		Game.MainScreen();
		string notice = Ui + "SelectCar/Bottom/noticeLabel = \"";
		Headless.Run(50f);
		Assert.Contains(notice + "每日任务和成就奖励丰厚，完成后记得领取哦！\"", Program.Show());
		Headless.Run(48f);
		Assert.Contains(notice + "充值成为VIP，比赛奖励、经验和翻牌次数都有加成！\"", Program.Show());
		Headless.Run(48f);
		Assert.Contains(notice + "欢迎来到赛车世界，选择你的赛车开始比赛吧！\"", Program.Show());
	}

	[Fact]
	public void PromoBannerOpensTheWebViewAndShowsTheNextPicture()
	{
		Game.MainScreen();
		// Each click opens the web view and moves the banner picture on, from 1 to 2 and then
		// wrapping to 0.
		foreach (int next in new[] { 1, 2, 0 }) {
			string log = Stderr(() => Game.Click(Ui + "SelectCar/Bottom/AdButton"));
			Assert.Contains("[device] showWebView http://203.0.113.10:1286/GameServer/car5Huodong/index.jsp?mac=860000000000000&cid=1000&vid=1", log);
			Assert.Contains(Ui + "SelectCar/Bottom/AdButton [car_xuanche_tuiguang" + next + "]", Program.Show());
		}
	}
}
