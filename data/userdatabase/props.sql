-- 道具 (userdatabase.db): the new player's count of each item of database.db 道具. Values are plain
-- here; the build encrypts every TEXT value.
CREATE TABLE 道具 (id TEXT, number TEXT);
INSERT INTO 道具 VALUES
('1', '1'),
('2', '0');
