-- 用户 (userdatabase.db): the new player's single row. Values are plain here; the build encrypts
-- every TEXT value.
CREATE TABLE 用户 (id TEXT, goldNumber TEXT, diamondsNumber TEXT, ticketNumber TEXT, playerLevel TEXT, currentExp TEXT, turnCardNum TEXT, carTeamName TEXT, vipDayCount TEXT, vipLastDayTime TEXT, vipLevel TEXT, rechargeMoney TEXT, packCapacity TEXT, integral TEXT);
INSERT INTO 用户 VALUES ('1', '5000', '50', '0', '1', '0', '0', '新手车队', '0', '', '0', '0', '30', '0');
