-- 道具 (database.db): the items; the player's count of each is in userdatabase.db 道具.
CREATE TABLE 道具 (
	id INTEGER,
	name TEXT,
	description TEXT,
	number INTEGER,
	price INTEGER
);
INSERT INTO 道具 VALUES
(1, '翻牌券', '比赛胜利后多翻一张奖励卡牌', 0, 10),
(2, '氮气瓶', '比赛开始时氮气充满', 0, 5);
