-- 赛道警车 (database.db): the police cars of the tracks that police levels use (tracks 2 and 5).
-- parameter_1: road, branch, waypoint; parameter_2: position; parameter_3: rotation (euler angles).
CREATE TABLE 赛道警车 (
	id INTEGER,
	map_id INTEGER,
	police_1 TEXT,
	parameter_1 TEXT,
	parameter_2 TEXT,
	parameter_3 TEXT
);
INSERT INTO 赛道警车 VALUES
(1, 2, '警车1', '0,0,25', '0,0,250', '0,0,0'),
(2, 2, '警车2', '0,0,45', '3,0,450', '0,0,0'),
(3, 5, '警车1', '0,0,22', '0,0,220', '0,0,0'),
(4, 5, '警车2', '0,0,42', '-3,0,420', '0,0,0');
