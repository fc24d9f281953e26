-- 任务 (database.db): the missions. missionType 0 daily, 1 achievement, 2 activity. missionattribute
-- is what counts (0 play minutes, 5 rivals wrecked, 7 races run, 8 races won, 9 cars bought,
-- 10 strengthenings, 14 drift km); "x" in missionDescript shows targetNum. nextMissionId chains a
-- mission to the next one (0 ends the chain). rewardType/rewardNum: 0 coins, 1 diamonds, 2 none.
CREATE TABLE 任务 (
	id INTEGER,
	missionState INTEGER,
	missionDescript TEXT,
	targetNum INTEGER,
	nextMissionId INTEGER,
	currentTargetNum INTEGER,
	rewardType TEXT,
	rewardNum TEXT,
	missionTotalLength INTEGER,
	getMissionLength INTEGER,
	missionattribute INTEGER,
	missionType INTEGER,
	isCompleteed TEXT
);
INSERT INTO 任务 VALUES
(1, 0, '完成x场比赛', 3, 2, 0, '0,2', '500,0', 226, 0, 7, 0, 'False'),
(2, 0, '完成x场比赛', 5, 0, 0, '0,1', '800,5', 226, 0, 7, 0, 'False'),
(3, 0, '赢得x场比赛', 2, 0, 0, '0,1', '600,3', 226, 0, 8, 0, 'False'),
(11, 0, '累计漂移x公里', 1, 12, 0, '0,1', '1000,5', 226, 0, 14, 1, 'False'),
(12, 0, '累计漂移x公里', 5, 0, 0, '0,1', '3000,10', 226, 0, 14, 1, 'False'),
(13, 0, '累计撞毁x辆对手赛车', 10, 0, 0, '0,1', '2000,10', 226, 0, 5, 1, 'False'),
(21, 0, '游戏时间达到x分钟', 10, 24, 0, '0,2', '1000,0', 226, 0, 0, 2, 'False'),
(22, 0, '购买x辆赛车', 2, 0, 0, '0,2', '800,0', 226, 0, 9, 2, 'False'),
(23, 0, '强化赛车x次', 2, 0, 0, '0,1', '500,2', 226, 0, 10, 2, 'False'),
(24, 0, '游戏时间达到x分钟', 30, 0, 0, '0,1', '2000,5', 226, 0, 0, 2, 'False');
