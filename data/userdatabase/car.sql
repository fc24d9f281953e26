-- 新车 (userdatabase.db): the player's cars. id is the car's id (0, 1, ... in order: the car screens
-- use it as the car's place in the list), grade its row in database.db 新车, stoneNumber the stones
-- done at that grade, componetIds the user 部件 id in each slot (engine, gearbox, tire, nitro), -1
-- when empty. Values are plain here; the build encrypts every TEXT value.
CREATE TABLE 新车 (id TEXT, grade TEXT, isLocked TEXT, stoneNumber TEXT, componetIds TEXT);
INSERT INTO 新车 VALUES
('0', '0', 'False', '0', '-1,-1,-1,-1'),
('1', '0', 'True', '0', '-1,-1,-1,-1'),
('2', '0', 'True', '0', '-1,-1,-1,-1');
