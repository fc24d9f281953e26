-- VIP (database.db): the VIP tiers in ascending totalMoney (money paid in fen to reach the tier; the
-- first tier is 0); gradeMoney is the step from the tier before. rewardTokenId/rewardNum are the
-- tier's pack, ended by 0. The bonuses rewardAdd, expAdd and scoreAdd are fractions.
CREATE TABLE VIP (
	id INTEGER,
	vipLevel INTEGER,
	gradeMoney INTEGER,
	totalMoney INTEGER,
	rewardTokenId TEXT,
	rewardNum TEXT,
	rewardAdd REAL,
	expAdd REAL,
	cardAdd INTEGER,
	cardDouble INTEGER,
	scoreAdd REAL
);
INSERT INTO VIP VALUES
(1, 0, 0, 0, '0', '0', 0, 0, 0, 0, 0),
(2, 1, 600, 600, '100003,100002,0', '5000,20,0', 0.25, 0.1, 1, 0, 0.05),
(3, 2, 2400, 3000, '100003,100002,0', '20000,60,0', 0.5, 0.2, 1, 1, 0.1),
(4, 3, 7000, 10000, '100003,100002,0', '50000,150,0', 0.75, 0.3, 2, 1, 0.15);
