-- 运货码头 (database.db): the three wharf crates, in the order the wharf screen uses them: normal,
-- high, timed. containerIds are part and component ids drawn by the weights containerPows, each at
-- most containerRewardTotalNum times in one opening. Prices are in containerPriceToken (100003 coins,
-- 100002 diamonds), containerMorePrice for ten; containerFreeTime is in seconds.
CREATE TABLE 运货码头 (
	id INTEGER,
	containerType INTEGER,
	containerName TEXT,
	containerDescription TEXT,
	containerIds TEXT,
	containerPows TEXT,
	containerRewardTotalNum TEXT,
	containerPrice INTEGER,
	containerMorePrice INTEGER,
	containerPriceToken INTEGER,
	containerFreeTime INTEGER
);
INSERT INTO 运货码头 VALUES
(1, 0, '普通货箱', '有机会获得零件和普通部件', '300101,300102,300103,300105,200101,200201', '30,30,15,10,8,7', '10,10,5,5,3,3', 2000, 18000, 100003, 600),
(2, 1, '高级货箱', '有机会获得图纸和高级部件', '300103,300104,300106,200301,200401,200102', '25,20,20,15,12,8', '5,5,5,3,3,2', 30, 270, 100002, 3000),
(3, 2, '限时货箱', '限时开放的特惠货箱', '300101,300104,300105,200202,200302,200402', '35,15,20,10,10,10', '10,5,5,2,2,2', 20, 180, 100002, 300);
