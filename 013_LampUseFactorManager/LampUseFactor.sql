-- Lamp utilization-factor tables; SqLiteHelper gives them to a new, empty SQLite database.
CREATE TABLE Lamp (ID INTEGER, LampName TEXT, UseFactorType TEXT);
CREATE TABLE UseFactor (CeilingRef TEXT, WallRef TEXT, FloorRef TEXT, LampID INTEGER, RCR_RI TEXT, UseFactor TEXT);
