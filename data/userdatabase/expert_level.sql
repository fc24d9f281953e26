-- 专家关卡 (userdatabase.db): the new player's progress on each expert level (the first is open).
-- Values are plain here; the build encrypts every TEXT value.
CREATE TABLE 专家关卡 (id TEXT, LevelChapter TEXT, levelSmallNum TEXT, getStarNum TEXT, LevelState TEXT, ExpertLevelState TEXT, PassLevelNum TEXT, canUseNum TEXT, canUseDay TEXT, currentChampionDan TEXT, currentWinPoint TEXT);
INSERT INTO 专家关卡 VALUES
('1000', '1', '0', '0', '0', '2', '0', '5', '', '0', '0'),
('1001', '1', '1', '0', '0', '0', '0', '5', '', '0', '0'),
('1002', '1', '2', '0', '0', '0', '0', '5', '', '0', '0'),
('1003', '1', '3', '0', '0', '0', '0', '5', '', '0', '0'),
('1004', '1', '4', '0', '0', '0', '0', '5', '', '0', '0'),
('1005', '1', '5', '0', '0', '0', '0', '5', '', '0', '0'),
('1006', '2', '0', '0', '0', '0', '0', '5', '', '0', '0'),
('1007', '2', '1', '0', '0', '0', '0', '5', '', '0', '0'),
('1008', '2', '2', '0', '0', '0', '0', '5', '', '0', '0'),
('1009', '2', '3', '0', '0', '0', '0', '5', '', '0', '0'),
('1010', '2', '4', '0', '0', '0', '0', '5', '', '0', '0'),
('1011', '2', '5', '0', '0', '0', '0', '5', '', '0', '0');
