-- 车队等级 (database.db): the team levels; needGrade is the total experience that reaches the level
-- (0 for level 1), rewardGold and rewardDiamond are given on reaching it.
CREATE TABLE 车队等级 (
	id INTEGER,
	level INTEGER,
	needGrade INTEGER,
	rewardGold INTEGER,
	rewardDiamond INTEGER
);
INSERT INTO 车队等级 VALUES
(1, 1, 0, 0, 0),
(2, 2, 100, 1000, 5),
(3, 3, 300, 1500, 5),
(4, 4, 600, 2000, 10),
(5, 5, 1000, 2500, 10),
(6, 6, 1500, 3000, 15),
(7, 7, 2100, 3500, 15),
(8, 8, 2800, 4000, 20),
(9, 9, 3600, 4500, 20),
(10, 10, 4500, 5000, 30);
