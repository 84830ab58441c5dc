-- The empty subject library (SQLite) that a new local family library is seeded from (Resource1,
-- FamilyLibDatabase.GetSqliteDB/Export): the build makes one file per subject, adding its
-- SubjectTable row and 013's lamp tables. A family's types live in a table named by its Guid.
CREATE TABLE SubjectTable (SubjectName TEXT NOT NULL, Version TEXT DEFAULT '', GUID TEXT PRIMARY KEY);
CREATE TABLE CategoryTable (CategoryName TEXT NOT NULL, ParentId TEXT NOT NULL, `Limit` BOOLEAN NOT NULL DEFAULT 0,
  GUID TEXT PRIMARY KEY, KeyName TEXT, IMG BLOB, Version TEXT DEFAULT '', Description TEXT DEFAULT '', UNIQUE (CategoryName, ParentId));
CREATE TABLE CategoryParamTable (ParamName TEXT NOT NULL, CategoryGUID TEXT NOT NULL, Unit TEXT, Description TEXT);
CREATE TABLE FamilyTable (FamilyName TEXT NOT NULL UNIQUE, FamilyImg BLOB, ParentId TEXT NOT NULL, `Limit` BOOLEAN NOT NULL DEFAULT 0,
  Version TEXT, Description TEXT, GUID TEXT PRIMARY KEY, Date DATETIME, KeyName TEXT, eID1 INTEGER, eID2 INTEGER, tag1 TEXT, tag2 TEXT,
  `Check` BOOLEAN NOT NULL DEFAULT 0, Count INTEGER NOT NULL DEFAULT 0, UseDate DATETIME);
CREATE TABLE FamilyParamTable (FamilyGUID TEXT NOT NULL, ParamName TEXT NOT NULL, ParamId INTEGER NOT NULL, CustomName TEXT,
  ParamOrder INTEGER NOT NULL DEFAULT 0, Unit TEXT, `Limit` BOOLEAN NOT NULL DEFAULT 0, ParamType TEXT NOT NULL DEFAULT 'Invalid',
  BuiltInParameterGroup TEXT NOT NULL DEFAULT 'INVALID', DisplayUnitType TEXT NOT NULL DEFAULT 'DUT_UNDEFINED', Description TEXT);
CREATE TABLE FamilyFileTable (FamilyGUID TEXT PRIMARY KEY, FamilyFile BLOB);
CREATE TABLE FamilyImgTable (FamilyGUID TEXT NOT NULL, LargeImg BLOB, SmallImg BLOB, TwoDImg BLOB);
