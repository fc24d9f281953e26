-- 新车 (database.db): the base cars, one row per car and grade (grade counted from 0); id is the
-- car's id, the same as the player's row in userdatabase.db 新车, and carName its model under
-- AllCars. carAttribute is the shown speed (km/h), acceleration (seconds to top speed), control
-- and nitro (km/h) with no stone; stoneAttribute what each strengthening stone adds (for
-- acceleration the seconds it takes off). stoneTokenNumber prices each stone by the stones done
-- (stoneTotalNumber+1 entries); gradeTokenId/gradeTokenNumber the next grade's cost: coins, the
-- special blueprint 300104 and the common blueprint 300105 of 零件. nitroCapacity, nitroConsume
-- (per update) and driftNitroAccl (per drifting update) are the nitro tank; gravityAngle and
-- buttonAngle the greatest steering angles (normal, drift).
CREATE TABLE 新车 (
	id INTEGER,
	grade INTEGER,
	carName TEXT,
	carShowName TEXT,
	carType TEXT,
	carStarLevel REAL,
	buyTokenId INTEGER,
	buyPrice INTEGER,
	stoneTokenId INTEGER,
	stoneTotalNumber INTEGER,
	stoneTokenNumber TEXT,
	gradeTokenId TEXT,
	gradeTokenNumber TEXT,
	carAttribute TEXT,
	stoneAttribute TEXT,
	carPower REAL,
	stonePower REAL,
	driftQuotiety REAL,
	nitroCapacity REAL,
	nitroConsume REAL,
	driftNitroAccl REAL,
	health REAL,
	damageHealth REAL,
	gravityAngle TEXT,
	buttonAngle TEXT
);
INSERT INTO 新车 VALUES
(0, 0, 'HOTWHEELS', '风火轮', 'D', 1, 100003, 0, 100003, 5, '200,400,600,800,1000,0', '100003,300104,300105', '3000,1,2', '150,9,1,36', '3,0.2,0.02,1', 100, 10, 1.2, 120, 1, 0.4, 100, 20, '18,28', '20,30'),
(0, 1, 'HOTWHEELS', '风火轮', 'D+', 2, 100003, 0, 100003, 5, '400,700,1000,1300,1600,0', '100003,300104,300105', '3000,1,2', '165,8,1.1,40', '3,0.2,0.02,1', 160, 12, 1.25, 130, 1, 0.45, 110, 20, '19,29', '21,31'),
(1, 0, 'BMWi8', '宝马i8', 'C', 2, 100003, 20000, 100003, 5, '500,800,1100,1400,1700,0', '100003,300104,300105', '6000,2,3', '170,8,1.1,42', '3,0.2,0.02,1', 200, 15, 1.3, 130, 1, 0.45, 110, 18, '19,29', '21,31'),
(1, 1, 'BMWi8', '宝马i8', 'C+', 3, 100003, 20000, 100003, 5, '800,1200,1600,2000,2400,0', '100003,300104,300105', '6000,2,3', '185,7,1.2,46', '3,0.2,0.02,1', 280, 18, 1.35, 140, 1, 0.5, 120, 18, '20,30', '22,32'),
(2, 0, 'Vulcano', '火神', 'B', 3, 100002, 300, 100002, 5, '10,15,20,25,30,0', '100003,300104,300105', '10000,3,4', '195,7,1.2,50', '3,0.2,0.02,1', 320, 20, 1.4, 140, 1, 0.5, 120, 16, '20,30', '22,32');
