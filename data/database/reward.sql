-- 奖励 (database.db): the reward tokens by id (LevelRewardData).
CREATE TABLE 奖励 (
	id INTEGER,
	rewardID INTEGER,
	rewardName TEXT
);
INSERT INTO 奖励 VALUES
(1, 100003, '金币'),
(2, 100002, '钻石');
