-- The empty SQLite library (Resource1.BaseDb, built from this file): one subject, the root of the
-- category tree, with the same GUID as the server libraries (Data/StandardRoom.sql).
CREATE TABLE SubjectTable (GUID TEXT PRIMARY KEY, Name TEXT NOT NULL, Version TEXT);
CREATE TABLE CategoryTable (GUID TEXT PRIMARY KEY, Name TEXT NOT NULL, ParentId TEXT NOT NULL, [Limit] BIT NOT NULL DEFAULT 0,
  IMG BLOB, Description TEXT, Version TEXT);
CREATE TABLE ObjectTable (GUID TEXT PRIMARY KEY, Name TEXT NOT NULL, Img BLOB, ParentId TEXT NOT NULL, [Limit] BIT NOT NULL DEFAULT 0,
  Version TEXT, Description TEXT, Date DATETIME, KeyName TEXT, eID1 INTEGER, eID2 INTEGER, tag1 TEXT, tag2 TEXT);
CREATE TABLE ObjectFileTable (ObjectGUID TEXT PRIMARY KEY, ObjectFile BLOB);
INSERT INTO SubjectTable (GUID, Name, Version) VALUES ('cff8eb70-2d29-4fdf-be51-b4dd4c2a7a90', '标准房间', '');
