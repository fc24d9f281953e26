-- 零件 (database.db): the parts. partType 1..3 materials, 4 special blueprint, 5 common blueprint,
-- 6 engine module. baseId equals id (the player's rows copy it). partGetChapterLevels lists
-- "chapter,level" (level counted from 1) of the career levels whose cards drop the part.
CREATE TABLE 零件 (
	id INTEGER,
	baseId INTEGER,
	partName TEXT,
	partType INTEGER,
	partGetChapterLevels TEXT,
	partStarLevel INTEGER,
	partSaleTokenID INTEGER,
	partSalePrice INTEGER
);
INSERT INTO 零件 VALUES
(300101, 300101, '弹簧', 1, '1,1|2,1', 1, 100003, 100),
(300102, 300102, '齿轮', 2, '1,2|2,2', 1, 100003, 120),
(300103, 300103, '芯片', 3, '1,3|2,3', 2, 100003, 200),
(300104, 300104, '特殊图纸', 4, '1,4|2,4', 3, 100003, 500),
(300105, 300105, '通用图纸', 5, '1,5|2,5', 2, 100003, 300),
(300106, 300106, '引擎模块', 6, '1,6|2,6', 2, 100003, 400);
