-- 版本 (userdatabase.db): row id 0 holds the app version that the data belongs to (the device's
-- version name and code); a launch with another version merges the shipped data in again.
CREATE TABLE 版本 (id TEXT, version TEXT, versioncode TEXT);
INSERT INTO 版本 VALUES ('0', '1.0', '1');
