-- 赛道 (database.db): one track per race map (trackId 1..6 = GameIn_Map1..6). The index columns are
-- waypoint indices on road 0, branch 0; unUseAreaPointArray holds one "a,b" row per unusable area.
CREATE TABLE 赛道 (
	id INTEGER,
	trackName TEXT,
	checkPointNumber INTEGER,
	checkPointIndexArray TEXT,
	unUseAreaNumber INTEGER,
	unUseAreaPointArray TEXT,
	checkPointAddTime TEXT,
	beginPointIndex INTEGER,
	springboardIndexArray TEXT,
	acceleratingZoneIndexArray TEXT,
	coinIndexArray TEXT,
	coinStyle TEXT,
	nitroIndexArray TEXT,
	nitroStyle TEXT,
	bigCoinIndexArray TEXT,
	bigCoinStyle TEXT
);
INSERT INTO 赛道 VALUES
(1, '炼油厂', 3, '20,40,60', 1, '50,52', '20,20,20', 0, '15', '10,30', '5,25,45', '1,2,1', '7,35', '1,1', '8,28', '1,2'),
(2, '荒原', 3, '20,40,60', 1, '48,50', '20,20,20', 0, '18', '10,32', '6,26,46', '2,1,2', '14,36', '1,1', '9,29', '2,1'),
(3, '矿业都市', 3, '20,40,60', 1, '46,48', '22,22,22', 0, '16', '12,30', '5,27,47', '1,1,2', '13,37', '1,1', '7,31', '1,1'),
(4, '巴厘', 3, '20,40,60', 1, '50,52', '22,22,22', 0, '17', '11,33', '4,24,44', '2,2,1', '15,38', '1,1', '8,30', '2,2'),
(5, '中国风', 3, '20,40,60', 1, '47,49', '24,24,24', 0, '19', '13,31', '6,28,48', '1,2,2', '12,34', '1,1', '10,32', '1,2'),
(6, '太湖', 3, '20,40,60', 1, '45,47', '24,24,24', 0, '14', '9,29', '5,25,43', '2,1,1', '11,39', '1,1', '7,27', '2,1');
