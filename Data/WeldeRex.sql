-- 007 WeldeRex: the server family libraries of Revit 2016, one database per subject as
-- FamilyLibDatabase.GetMySqlDB names them, for the user of Data/Config.xml. Each is made like the
-- tables of WeldeRexLib (dropped at the end) and gets its subject row; re-runnable.
CREATE DATABASE IF NOT EXISTS WeldeRexLib CHARACTER SET utf8mb4;
USE WeldeRexLib;
CREATE TABLE IF NOT EXISTS SubjectTable (SubjectName VARCHAR(50) NOT NULL, `Version` VARCHAR(50) DEFAULT '', GUID VARCHAR(36) PRIMARY KEY);
CREATE TABLE IF NOT EXISTS CategoryTable (CategoryName VARCHAR(255) NOT NULL, ParentId VARCHAR(36) NOT NULL, `Limit` TINYINT(1) NOT NULL DEFAULT 0,
  GUID VARCHAR(36) PRIMARY KEY, KeyName VARCHAR(255), IMG LONGBLOB, `Version` VARCHAR(50) DEFAULT '', Description TEXT, UNIQUE (CategoryName, ParentId));
CREATE TABLE IF NOT EXISTS CategoryParamTable (ParamName VARCHAR(255) NOT NULL, CategoryGUID VARCHAR(36) NOT NULL, Unit VARCHAR(50), Description TEXT);
CREATE TABLE IF NOT EXISTS FamilyTable (FamilyName VARCHAR(255) NOT NULL UNIQUE, FamilyImg LONGBLOB, ParentId VARCHAR(36) NOT NULL,
  `Limit` TINYINT(1) NOT NULL DEFAULT 0, `Version` VARCHAR(50), Description TEXT, GUID VARCHAR(36) PRIMARY KEY, `Date` DATETIME, KeyName VARCHAR(255),
  eID1 INT, eID2 INT, tag1 VARCHAR(255), tag2 VARCHAR(255), `Check` TINYINT(1) NOT NULL DEFAULT 0, `Count` INT NOT NULL DEFAULT 0, UseDate DATETIME);
CREATE TABLE IF NOT EXISTS FamilyParamTable (FamilyGUID VARCHAR(36) NOT NULL, ParamName VARCHAR(255) NOT NULL, ParamId INT NOT NULL, CustomName VARCHAR(255),
  ParamOrder INT NOT NULL DEFAULT 0, Unit VARCHAR(50), `Limit` TINYINT(1) NOT NULL DEFAULT 0, ParamType VARCHAR(100) NOT NULL DEFAULT 'Invalid',
  BuiltInParameterGroup VARCHAR(100) NOT NULL DEFAULT 'INVALID', DisplayUnitType VARCHAR(100) NOT NULL DEFAULT 'DUT_UNDEFINED', Description TEXT);
CREATE TABLE IF NOT EXISTS FamilyFileTable (FamilyGUID VARCHAR(36) PRIMARY KEY, FamilyFile LONGBLOB);
CREATE TABLE IF NOT EXISTS FamilyImgTable (FamilyGUID VARCHAR(36) NOT NULL, LargeImg LONGBLOB, SmallImg LONGBLOB, TwoDImg LONGBLOB);
CREATE USER IF NOT EXISTS 'sa'@'localhost';
CREATE USER IF NOT EXISTS 'sa'@'127.0.0.1';
DELIMITER //
CREATE OR REPLACE PROCEDURE FamilyLib(db VARCHAR(64), subject VARCHAR(50), id VARCHAR(36))
BEGIN
  EXECUTE IMMEDIATE CONCAT('CREATE DATABASE IF NOT EXISTS `', db, '` CHARACTER SET utf8mb4');
  FOR t IN (SELECT TABLE_NAME FROM information_schema.TABLES WHERE TABLE_SCHEMA = 'WeldeRexLib') DO
    EXECUTE IMMEDIATE CONCAT('CREATE TABLE IF NOT EXISTS `', db, '`.', t.TABLE_NAME, ' LIKE WeldeRexLib.', t.TABLE_NAME);
  END FOR;
  EXECUTE IMMEDIATE CONCAT('INSERT IGNORE INTO `', db, '`.SubjectTable (SubjectName, GUID) VALUES (?, ?)') USING subject, id;
  EXECUTE IMMEDIATE CONCAT('GRANT ALL PRIVILEGES ON `', db, '`.* TO ''sa''@''localhost'', ''sa''@''127.0.0.1''');
END //
DELIMITER ;
CALL FamilyLib('Architecture2016', '建筑', 'd27c7e1b-40cd-4b2f-83e2-c5c14b98a80a');
CALL FamilyLib('Electric2016', '电气', 'be10f82f-915a-4e0f-99d0-8f35b568e7aa');
CALL FamilyLib('HVAC2016', '暖通', '28bd20ce-8cc7-474c-a21b-db084ad93f77');
CALL FamilyLib('Plumbing2016', '给排水', 'cc9eeaee-4273-4406-a35b-7903804829ad');
CALL FamilyLib('System2016', '系统', '1c7d0e47-274a-4aee-9827-866f6c62719a');
CALL FamilyLib('Company2016', '企业', '8b212901-9f74-43a0-8cee-3ceae00ef944');
DROP DATABASE WeldeRexLib;
