-- 部件 (database.db): the components. componentType 0 engine, 1 gearbox, 2 tire, 3 nitro; each type
-- has a 1-star component that upgrades (componentGradeToId) to a 2-star top one. baseId equals id.
-- componentAttribute has componentStrongTotalLevel+1 rows ("a|b|c"), one value per attribute id (0 speed, 1 acceleration, 2 control, 3 nitro);
-- the five componentLevelUpID parts and their counts are what an upgrade needs.
CREATE TABLE 部件 (
	id INTEGER,
	componentName TEXT,
	componentType INTEGER,
	componentIsTop TEXT,
	componentGradeToId INTEGER,
	componentStrongLevel INTEGER,
	componentStrongTotalLevel INTEGER,
	componentAttributeID TEXT,
	componentAttribute TEXT,
	componentStrongTokenID TEXT,
	componentStrongConsume TEXT,
	componentLevelUpID TEXT,
	componentLevelUpConsume TEXT,
	getedComponentLevelUpConsume TEXT,
	componentSaleTokenID INTEGER,
	componentSalePrice INTEGER,
	starLevel REAL,
	levelNumber REAL,
	componentDescript TEXT,
	isUsed TEXT,
	baseId INTEGER
);
INSERT INTO 部件 VALUES
(200101, '普通引擎', 0, 'False', 200102, 1, 2, '0', '10|12|14', '100003,100003', '500,1000', '300101,300102,300103,300106,300105', '2,2,1,1,0', '0,0,0,0,0', 100003, 200, 1, 1, '提升赛车的最高速度', 'False', 200101),
(200102, '高级引擎', 0, 'True', 200102, 1, 2, '0', '20|24|28', '100003,100003', '1000,2000', '300101,300102,300103,300106,300105', '4,4,2,2,1', '0,0,0,0,0', 100002, 5, 2, 2, '大幅提升赛车的最高速度', 'False', 200102),
(200201, '普通变速箱', 1, 'False', 200202, 1, 2, '1', '8|10|12', '100003,100003', '500,1000', '300101,300102,300103,300106,300105', '2,2,1,1,0', '0,0,0,0,0', 100003, 200, 1, 1, '提升赛车的加速性能', 'False', 200201),
(200202, '高级变速箱', 1, 'True', 200202, 1, 2, '1', '16|20|24', '100003,100003', '1000,2000', '300101,300102,300103,300106,300105', '4,4,2,2,1', '0,0,0,0,0', 100002, 5, 2, 2, '大幅提升赛车的加速性能', 'False', 200202),
(200301, '普通轮胎', 2, 'False', 200302, 1, 2, '2', '6|8|10', '100003,100003', '500,1000', '300101,300102,300103,300106,300105', '2,2,1,1,0', '0,0,0,0,0', 100003, 200, 1, 1, '提升赛车的操控性能', 'False', 200301),
(200302, '高级轮胎', 2, 'True', 200302, 1, 2, '2', '12|16|20', '100003,100003', '1000,2000', '300101,300102,300103,300106,300105', '4,4,2,2,1', '0,0,0,0,0', 100002, 5, 2, 2, '大幅提升赛车的操控性能', 'False', 200302),
(200401, '普通氮气瓶', 3, 'False', 200402, 1, 2, '3', '5|6|7', '100003,100003', '500,1000', '300101,300102,300103,300106,300105', '2,2,1,1,0', '0,0,0,0,0', 100003, 200, 1, 1, '提升氮气的容量', 'False', 200401),
(200402, '高级氮气瓶', 3, 'True', 200402, 1, 2, '3', '10|12|14', '100003,100003', '1000,2000', '300101,300102,300103,300106,300105', '4,4,2,2,1', '0,0,0,0,0', 100002, 5, 2, 2, '大幅提升氮气的容量', 'False', 200402);
