-- 002 DBService: the collaboration database (DbName in Data/Config.xml), its app user (Uid/Pwd there),
-- the rights and roles that DlgPM enables its menus by, and the first administrator admin/admin.
-- Re-runnable: nothing is dropped.
CREATE DATABASE IF NOT EXISTS LorneRo CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'sa'@'localhost';
CREATE USER IF NOT EXISTS 'sa'@'127.0.0.1';
GRANT ALL PRIVILEGES ON LorneRo.* TO 'sa'@'localhost', 'sa'@'127.0.0.1';
USE LorneRo;

CREATE TABLE IF NOT EXISTS tbuser (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(50) NOT NULL UNIQUE,
  Password VARCHAR(32) NOT NULL, Status INT NOT NULL DEFAULT 2, LoginCount INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tbRole (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(50) NOT NULL,
  Description VARCHAR(255) NOT NULL DEFAULT '', RoleGroup VARCHAR(20) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS tbright (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(50) NOT NULL,
  Description VARCHAR(255) NOT NULL DEFAULT '', RightGroup VARCHAR(20) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS tbRoleRightRelation (RoleId INT NOT NULL, RightId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tbUserRoleRelation (UserId INT NOT NULL, RoleId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tbUserMessage (Id INT AUTO_INCREMENT PRIMARY KEY, SenderUid VARCHAR(50) NOT NULL,
  ReceiverUid VARCHAR(50) NOT NULL, Message TEXT NOT NULL, Status INT NOT NULL DEFAULT 0, Date DATETIME NOT NULL);
CREATE TABLE IF NOT EXISTS tbDepartment (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(50) NOT NULL,
  Description VARCHAR(255) NOT NULL DEFAULT '', ParentId INT NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tbDepartmentUserRelation (DepartmentId INT NOT NULL, UserId INT NOT NULL);

CREATE TABLE IF NOT EXISTS tbproject (Id INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(100) NOT NULL DEFAULT '',
  Infomation VARCHAR(500) NOT NULL DEFAULT '', RacPath VARCHAR(500) NOT NULL DEFAULT '',
  RstPath VARCHAR(500) NOT NULL DEFAULT '', RmePath VARCHAR(500) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS tbProjectUserRelation (UserId INT NOT NULL, ProjectId INT NOT NULL,
  UserType INT NOT NULL DEFAULT 0, Valid TINYINT(1) NOT NULL DEFAULT 0);
CREATE TABLE IF NOT EXISTS tbelementforremove (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT NOT NULL,
  RacId INT NOT NULL DEFAULT 0, RstId INT NOT NULL DEFAULT 0);

CREATE TABLE IF NOT EXISTS tbedge (Id INT AUTO_INCREMENT PRIMARY KEY, StartPtX DOUBLE, StartPtY DOUBLE, StartPtZ DOUBLE,
  EndPtX DOUBLE, EndPtY DOUBLE, EndPtZ DOUBLE, Bulge DOUBLE);
CREATE TABLE IF NOT EXISTS tbedgeloop (EdgeId INT NOT NULL, LoopId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tbslab (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RacId INT, RstId INT, Thick DOUBLE);
CREATE TABLE IF NOT EXISTS tbedgeloopofslab (SlabId INT NOT NULL, EdgeLoopId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tbopening (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RacId INT, ModelId INT,
  EdgeLoopId INT, OpeningType INT);
CREATE TABLE IF NOT EXISTS tbopeningofslab (SlabId INT NOT NULL, OpeningId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tbfloor (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RacId INT, RmeId INT);
CREATE TABLE IF NOT EXISTS tbopeningoffloor (FloorId INT NOT NULL, OpeningId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tbwall (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RacID INT, RstID INT,
  StartPtX DOUBLE, StartPtY DOUBLE, StartPtZ DOUBLE, EndPtX DOUBLE, EndPtY DOUBLE, EndPtZ DOUBLE, Bulge DOUBLE,
  Thickness DOUBLE, Height DOUBLE);
CREATE TABLE IF NOT EXISTS tbopeningofwall (WallId INT NOT NULL, OpeningId INT NOT NULL);
CREATE TABLE IF NOT EXISTS tbbeam (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RacID INT, RstID INT,
  StartPtX DOUBLE, StartPtY DOUBLE, StartPtZ DOUBLE, EndPtX DOUBLE, EndPtY DOUBLE, EndPtZ DOUBLE, Bulge DOUBLE,
  SectionType INT, Parameter1 DOUBLE, Parameter2 DOUBLE);
CREATE TABLE IF NOT EXISTS tbcolumn (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RacID INT, RstID INT,
  PtX DOUBLE, PtY DOUBLE, PtZ DOUBLE, Angle DOUBLE, Height DOUBLE, SectionType INT, Parameter1 DOUBLE, Parameter2 DOUBLE);
CREATE TABLE IF NOT EXISTS tbditch (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, RoomId INT,
  StartPtX DOUBLE, StartPtY DOUBLE, StartPtZ DOUBLE, EndPtX DOUBLE, EndPtY DOUBLE, EndPtZ DOUBLE,
  SectionType INT, Parameter1 DOUBLE, Parameter2 DOUBLE);
CREATE TABLE IF NOT EXISTS tbroominfo (Id INT AUTO_INCREMENT PRIMARY KEY, ProjectId INT, Name VARCHAR(100),
  Number VARCHAR(50), Height DOUBLE, `Function` VARCHAR(100), Material VARCHAR(100), RoomId INT, Guid CHAR(36));

-- The code also spells two tables TBSLAB and tbusermessage: on a server with case-sensitive table
-- names (lower_case_table_names=0, the Linux default) these views give them those names too.
SET @sql = IF(@@lower_case_table_names = 0, 'CREATE OR REPLACE VIEW TBSLAB AS SELECT * FROM tbslab', 'DO 0');
PREPARE stmt FROM @sql;
EXECUTE stmt;
SET @sql = IF(@@lower_case_table_names = 0, 'CREATE OR REPLACE VIEW tbusermessage AS SELECT * FROM tbUserMessage', 'DO 0');
PREPARE stmt FROM @sql;
EXECUTE stmt;
DEALLOCATE PREPARE stmt;

-- Rights by the names DlgPM.initPermission checks (group PM), two roles and the first administrator.
INSERT IGNORE INTO tbright (Id, Name, Description, RightGroup) VALUES
  (1, '创建项目', '创建协同项目', 'PM'), (2, '删除项目', '删除协同项目', 'PM'), (3, '修改项目', '修改并保存项目', 'PM'),
  (4, '加入项目', '申请加入项目', 'PM'), (5, '项目管理', '项目用户审批', 'PM');
INSERT IGNORE INTO tbRole (Id, Name, Description, RoleGroup) VALUES (1, '管理员', '全部项目权限', 'PM'), (2, '设计师', '加入项目', 'PM');
INSERT INTO tbRoleRightRelation (RoleId, RightId)
  SELECT 1, Id FROM tbright WHERE Id <= 5 AND NOT EXISTS (SELECT * FROM tbRoleRightRelation WHERE RoleId = 1);
INSERT INTO tbRoleRightRelation (RoleId, RightId)
  SELECT 2, 4 FROM DUAL WHERE NOT EXISTS (SELECT * FROM tbRoleRightRelation WHERE RoleId = 2);
INSERT IGNORE INTO tbuser (Id, Name, Password, Status, LoginCount) VALUES (1, 'admin', MD5('admin'), 1, 0);
INSERT INTO tbUserRoleRelation (UserId, RoleId)
  SELECT 1, 1 FROM DUAL WHERE NOT EXISTS (SELECT * FROM tbUserRoleRelation WHERE UserId = 1);
