-- The local family library (Data\HYEZu.db), built with: sqlite3 Data/HYEZu.db < 004_WelviVioEZuClient/HYEZu.sql
PRAGMA page_size = 1024;

-- Categories and favourite folders form trees: top level LevelCode 'TOPL', a child has its
-- parent's LevelCode plus the parent Id padded to 4 digits.
CREATE TABLE t_FamilyCategory (Id INTEGER PRIMARY KEY, Name VARCHAR(100), LevelCode VARCHAR(200), Serial INTEGER,
    QueryTable VARCHAR(100), FieldsDefinition TEXT, ExtendData TEXT);
CREATE TABLE t_FavCat (Id INTEGER PRIMARY KEY, Name VARCHAR(100), LevelCode VARCHAR(200), Serial INTEGER);

-- Families; FavId is the favourite folder (null: not a favourite).
CREATE TABLE t_Family (Id INTEGER PRIMARY KEY, CategoryId INTEGER, Stage INTEGER, Name VARCHAR(200), Version INTEGER,
    ComponentName VARCHAR(200), GBClassNo VARCHAR(50), GBClassTitle VARCHAR(200), Manufacturer VARCHAR(200),
    Brand VARCHAR(200), Descreption TEXT, ImgFileName VARCHAR(200), ParamsDescription TEXT, CreateTime DATETIME,
    LastModifyTime DATETIME, ExtendData TEXT, DownloadValue INTEGER DEFAULT 0, DownloadNumber INTEGER DEFAULT 0,
    ViewCount INTEGER DEFAULT 0, UserId INTEGER, UserName VARCHAR(100), ExamUserId INTEGER, ExamUserName VARCHAR(100),
    FavId INTEGER);
CREATE TABLE t_FamilyType (Id INTEGER PRIMARY KEY, Name VARCHAR(200), Descreption TEXT, Version INTEGER,
    FamilyId INTEGER, FamilyParams TEXT, Manufacturer VARCHAR(200), FamilyCode VARCHAR(100));
-- Files of a family (FileType from t_DataDict group 2; 1 = rfa), stored under
-- <working location>\Local\Publish\<CategoryId>\<FamilyId>\<FileName>.
CREATE TABLE t_File (Id INTEGER PRIMARY KEY, FileName VARCHAR(200), FileType INTEGER, Version VARCHAR(20),
    FamilyId INTEGER, CategoryId INTEGER, FileSize INTEGER, OriName VARCHAR(200));

CREATE TABLE t_DataDict (Id INTEGER PRIMARY KEY, Name VARCHAR(100), Serial INTEGER, GroupId INTEGER);
CREATE TABLE t_FamilyParamGroup (Id INTEGER PRIMARY KEY, Name VARCHAR(100), Display VARCHAR(100));
CREATE TABLE t_FamilyParamTypeTranslation (Id INTEGER PRIMARY KEY, RevitType VARCHAR(100), FieldType VARCHAR(100));
CREATE TABLE t_FamilyUnitTranslation (Id INTEGER PRIMARY KEY, Name VARCHAR(100), Display VARCHAR(100));

INSERT INTO t_FamilyCategory (Id, Name, LevelCode, Serial) VALUES (1, '族库', 'TOPL', 1);
INSERT INTO t_FavCat (Id, Name, LevelCode, Serial) VALUES (1, '收藏夹', 'TOPL', 1);
INSERT INTO t_DataDict (Id, Name, Serial, GroupId) VALUES (1, 'rfa', 1, 2);
INSERT INTO t_FamilyParamGroup (Name, Display) VALUES ('PG_CONSTRAINTS', '约束'), ('PG_GEOMETRY', '尺寸标注'),
    ('PG_MATERIALS', '材质和装饰'), ('PG_IDENTITY_DATA', '标识数据'), ('PG_DATA', '数据'), ('PG_TEXT', '文字'),
    ('PG_GENERAL', '常规'), ('PG_MECHANICAL', '机械'), ('PG_ELECTRICAL', '电气'), ('PG_PLUMBING', '管道'), ('INVALID', '其他');
INSERT INTO t_FamilyUnitTranslation (Name, Display) VALUES ('DUT_MILLIMETERS', 'mm'), ('DUT_METERS', 'm'),
    ('DUT_SQUARE_METERS', 'm²'), ('DUT_CUBIC_METERS', 'm³'), ('DUT_DECIMAL_DEGREES', '°');
