-- 任务 (userdatabase.db): the new player's missions, one row per chain of database.db 任务 (its first
-- mission). Values are plain here; the build encrypts every TEXT value.
CREATE TABLE 任务 (id TEXT, missionState TEXT, currentTargetNum TEXT);
INSERT INTO 任务 VALUES
('1', '0', '0'),
('3', '0', '0'),
('11', '0', '0'),
('13', '0', '0'),
('21', '0', '0'),
('22', '0', '0'),
('23', '0', '0');
