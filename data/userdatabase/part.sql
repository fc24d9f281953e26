-- 零件 (userdatabase.db): the player's parts; id is a plain auto id, baseId the part of database.db
-- 零件. Values are plain here; the build encrypts every TEXT value.
CREATE TABLE 零件 (id INTEGER PRIMARY KEY, baseId TEXT);
INSERT INTO 零件 VALUES
(1, '300101'),
(2, '300102');
