-- 部件 (userdatabase.db): the player's components; id is a plain auto id, baseId the component of
-- database.db 部件. Values are plain here; the build encrypts every TEXT value.
CREATE TABLE 部件 (id INTEGER PRIMARY KEY, baseId TEXT, componentStrongLevel TEXT, isUsed TEXT);
INSERT INTO 部件 VALUES
(1, '200101', '1', 'False'),
(2, '200201', '1', 'False');
