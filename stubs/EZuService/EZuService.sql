-- stubs/EZuService: the database of the 云族360 server that ElvaNixWebServiceSoapClient stands in for
-- (database EZu; the connection is [WebService] Connection in Data/HYEZuClient.ini). Re-runnable.
-- A user: INSERT INTO EZu.t_User (Name, PWD) VALUES ('name', SHA2('password', 256)); no wealth, no VIP.
CREATE DATABASE IF NOT EXISTS EZu CHARACTER SET utf8mb4;
USE EZu;

CREATE TABLE IF NOT EXISTS t_User (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100) NOT NULL UNIQUE,
  PWD CHAR(64) NOT NULL, Wealth INT NOT NULL DEFAULT 0, Vip TINYINT(1) NOT NULL DEFAULT 0);
-- One session per client ticket: the RSA key pair handed out for its login, and the user logged in.
CREATE TABLE IF NOT EXISTS t_Session (Ticket VARCHAR(255) PRIMARY KEY, PrivateKey TEXT NOT NULL, UserId INT NULL);

-- The library, with the columns of the local library (004_WelviVioEZuClient/HYEZu.sql).
CREATE TABLE IF NOT EXISTS t_FamilyCategory (Id INT PRIMARY KEY, Name VARCHAR(100), LevelCode VARCHAR(200), Serial INT,
  QueryTable VARCHAR(100), FieldsDefinition TEXT, ExtendData TEXT);
CREATE TABLE IF NOT EXISTS t_Family (Id INT AUTO_INCREMENT PRIMARY KEY, CategoryId INT NOT NULL, Stage INT NOT NULL DEFAULT 0,
  Name VARCHAR(200) NOT NULL, Version INT NOT NULL DEFAULT 1, ComponentName VARCHAR(200), GBClassNo VARCHAR(50),
  GBClassTitle VARCHAR(200), Manufacturer VARCHAR(200), Brand VARCHAR(200), Descreption TEXT, ImgFileName VARCHAR(200),
  ParamsDescription TEXT, CreateTime DATETIME NOT NULL, LastModifyTime DATETIME NOT NULL, ExtendData TEXT,
  DownloadValue INT NOT NULL DEFAULT 0, DownloadNumber INT NOT NULL DEFAULT 0, ViewCount INT NOT NULL DEFAULT 0,
  UserId INT NOT NULL, UserName VARCHAR(100), ExamUserId INT NOT NULL DEFAULT 0, ExamUserName VARCHAR(100) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS t_FamilyType (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(200), Descreption TEXT,
  Version INT NOT NULL DEFAULT 1, FamilyId INT NOT NULL, FamilyParams TEXT, Manufacturer VARCHAR(200), FamilyCode VARCHAR(100));
-- Files (FileType: t_DataDict group 2). An upload waits under its session's Ticket, with no FamilyId,
-- until AddUnPublishFamily gives it the new family.
CREATE TABLE IF NOT EXISTS t_File (Id INT AUTO_INCREMENT PRIMARY KEY, FileName VARCHAR(200), FileType INT, Version VARCHAR(20),
  FamilyId INT NULL, CategoryId INT NULL, FileSize INT, OriName VARCHAR(200), Ticket VARCHAR(255) NULL, Data LONGBLOB);
-- Families a user has been handed (bought, free, or as VIP): never charged twice.
CREATE TABLE IF NOT EXISTS t_Download (UserId INT NOT NULL, FamilyId INT NOT NULL, PRIMARY KEY (UserId, FamilyId));

CREATE TABLE IF NOT EXISTS t_DataDict (Id INT PRIMARY KEY, Name VARCHAR(100), Serial INT, GroupId INT);
CREATE TABLE IF NOT EXISTS t_FamilyParamGroup (Id INT PRIMARY KEY, Name VARCHAR(100), Display VARCHAR(100));
CREATE TABLE IF NOT EXISTS t_FamilyParamTypeTranslation (Id INT PRIMARY KEY, RevitType VARCHAR(100), FieldType VARCHAR(100));
CREATE TABLE IF NOT EXISTS t_FamilyUnitTranslation (Id INT PRIMARY KEY, Name VARCHAR(100), Display VARCHAR(100));

INSERT IGNORE INTO t_FamilyCategory (Id, Name, LevelCode, Serial) VALUES (1, '族库', 'TOPL', 1),
  (2, '建筑', 'TOPL0001', 1), (3, '结构', 'TOPL0001', 2), (4, '给排水', 'TOPL0001', 3), (5, '暖通', 'TOPL0001', 4),
  (6, '电气', 'TOPL0001', 5), (7, '门', 'TOPL00010002', 1), (8, '窗', 'TOPL00010002', 2), (9, '灯具', 'TOPL00010006', 1);
-- Group 1: design stages; group 2: file types (1 = rfa, as in the local library).
INSERT IGNORE INTO t_DataDict (Id, Name, Serial, GroupId) VALUES (1, 'rfa', 1, 2), (2, '缩略图', 2, 2), (3, '效果图', 3, 2),
  (4, '其他', 4, 2), (5, '方案设计', 1, 1), (6, '初步设计', 2, 1), (7, '施工图设计', 3, 1);
INSERT IGNORE INTO t_FamilyParamGroup (Id, Name, Display) VALUES (1, 'PG_CONSTRAINTS', '约束'), (2, 'PG_GEOMETRY', '尺寸标注'),
  (3, 'PG_MATERIALS', '材质和装饰'), (4, 'PG_IDENTITY_DATA', '标识数据'), (5, 'PG_DATA', '数据'), (6, 'PG_TEXT', '文字'),
  (7, 'PG_GENERAL', '常规'), (8, 'PG_MECHANICAL', '机械'), (9, 'PG_ELECTRICAL', '电气'), (10, 'PG_PLUMBING', '管道'), (11, 'INVALID', '其他');
INSERT IGNORE INTO t_FamilyParamTypeTranslation (Id, RevitType, FieldType) VALUES (1, 'Length', 'double'), (2, 'Area', 'double'),
  (3, 'Volume', 'double'), (4, 'Angle', 'double'), (5, 'Number', 'double'), (6, 'Integer', 'int'), (7, 'YesNo', 'bool'), (8, 'Text', 'string');
INSERT IGNORE INTO t_FamilyUnitTranslation (Id, Name, Display) VALUES (1, 'DUT_MILLIMETERS', 'mm'), (2, 'DUT_METERS', 'm'),
  (3, 'DUT_SQUARE_METERS', 'm²'), (4, 'DUT_CUBIC_METERS', 'm³'), (5, 'DUT_DECIMAL_DEGREES', '°');
