-- 商城 (database.db): the shop goods, shown by orderSortValue. goodsType 100003 (coins) are bought
-- with goodsPrice diamonds; goodsType 100002 (diamonds) with money, goodsPrice in fen, goodsKey being
-- the product for the payment; a package (isActivePackage) holds several goods and is bought with
-- money, so its first goods are diamonds (the first goods type picks the tab and the payment).
CREATE TABLE 商城 (
	id INTEGER,
	goodsKey TEXT,
	goodsName TEXT,
	goodsNums TEXT,
	goodsType TEXT,
	isActivePackage TEXT,
	orderSortValue INTEGER,
	goodsPrice INTEGER,
	goodsPriceTokenId INTEGER
);
INSERT INTO 商城 VALUES
(1, 'coin_5000', '5000金币', '5000', '100003', 'False', 1, 50, 100002),
(2, 'coin_22000', '22000金币', '22000', '100003', 'False', 2, 200, 100002),
(3, 'diamond_20', '20钻石', '20', '100002', 'False', 3, 200, 100001),
(4, 'diamond_66', '66钻石', '66', '100002', 'False', 4, 600, 100001),
(5, 'diamond_120', '120钻石', '120', '100002', 'False', 5, 1000, 100001),
(6, 'package_newplayer', '新手礼包', '50,10000', '100002,100003', 'True', 6, 1000, 100001);
