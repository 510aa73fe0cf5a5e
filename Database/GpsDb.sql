-- GpsDb for MariaDB: the tables, the stored procedures the portal, its services and the client
-- call (through the SQL Server stand-in, stubs/SqlServer), and the seed data.
-- A procedure's parameters carry the prefix p_ before the name the callers send (@Login -> p_Login);
-- one the caller leaves out arrives as NULL.

CREATE TABLE App_Tab (
  TabID INT NOT NULL PRIMARY KEY,
  Type VARCHAR(20) NOT NULL,
  Section VARCHAR(50) NOT NULL,
  Title VARCHAR(100) NOT NULL,
  URL VARCHAR(255) NOT NULL,
  Width INT NOT NULL,
  FunctionID VARCHAR(100) NOT NULL,
  Sequence INT NOT NULL
);

CREATE TABLE App_Function (
  FunctionID VARCHAR(100) NOT NULL PRIMARY KEY,
  Section VARCHAR(50) NOT NULL,
  Description VARCHAR(255) NULL,
  URL VARCHAR(255) NULL,
  Name VARCHAR(100) NULL,
  TabID INT NULL,
  Sequence INT NOT NULL DEFAULT 1,
  Active INT NOT NULL DEFAULT 1
);

CREATE TABLE App_User (
  UserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Login VARCHAR(50) NOT NULL UNIQUE,
  Password CHAR(64) NOT NULL,
  UserType CHAR(1) NOT NULL,
  FirstName VARCHAR(50) NULL,
  LastName VARCHAR(50) NULL,
  Email VARCHAR(100) NULL,
  DefaultTabID INT NULL,
  CreatedBy INT NULL,
  ModifiedBy INT NULL
);

CREATE TABLE App_UserRight (
  UserID INT NOT NULL,
  FunctionID VARCHAR(100) NOT NULL,
  PRIMARY KEY (UserID, FunctionID)
);

CREATE TABLE App_UserLog (
  LogID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  Login VARCHAR(50) NULL,
  Result VARCHAR(20) NULL,
  Created DATETIME NOT NULL
);

CREATE TABLE Com_Log (
  LogID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Message TEXT NULL,
  Created DATETIME NOT NULL
);

CREATE TABLE Position (
  PositionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Position VARCHAR(100) NOT NULL,
  Date DATETIME NOT NULL,
  UserID INT NOT NULL,
  RoadID INT NOT NULL
);

CREATE TABLE Road (
  RoadID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  Cil VARCHAR(255) NULL,
  Created DATETIME NOT NULL
);

DELIMITER //

CREATE PROCEDURE uspApp_Tabs(IN p_Type VARCHAR(20))
BEGIN
  SELECT TabID, Section, Title, URL, Width, FunctionID FROM App_Tab WHERE Type = p_Type ORDER BY Sequence;
  SELECT f.TabID, f.URL, f.Name, f.FunctionID
    FROM App_Function f JOIN App_Tab t ON t.TabID = f.TabID
    WHERE t.Type = p_Type AND f.Active = 1 AND f.URL IS NOT NULL AND f.Name IS NOT NULL
    ORDER BY t.Sequence, f.Sequence;
END //

CREATE PROCEDURE uspApp_Login(IN p_Login VARCHAR(50), IN p_Password VARCHAR(100), IN p_UserType CHAR(1))
BEGIN
  SELECT u.UserID, u.FirstName, u.LastName, t.URL
    FROM App_User u LEFT JOIN App_Tab t ON t.TabID = u.DefaultTabID
    WHERE u.Login = p_Login AND u.Password = SHA2(p_Password, 256) AND u.UserType = p_UserType;
END //

CREATE PROCEDURE uspApp_UserRights(IN p_UserID INT)
BEGIN
  SELECT FunctionID FROM App_UserRight WHERE UserID = p_UserID ORDER BY FunctionID;
END //

CREATE PROCEDURE uspApp_UserLogAdd(IN p_UserID INT, IN p_Login VARCHAR(50), IN p_Result VARCHAR(20))
BEGIN
  INSERT INTO App_UserLog (UserID, Login, Result, Created) VALUES (p_UserID, p_Login, p_Result, NOW());
END //

CREATE PROCEDURE uspApp_UserLog()
BEGIN
  SELECT Created, UserID, Login, Result FROM App_UserLog ORDER BY Created DESC, LogID DESC;
END //

CREATE PROCEDURE uspApp_Users(IN p_UserType CHAR(1))
BEGIN
  SELECT UserID, Login, FirstName, LastName, Email FROM App_User
    WHERE p_UserType IS NULL OR UserType = p_UserType ORDER BY LastName, FirstName, UserID;
END //

CREATE PROCEDURE uspApp_UserDetail(IN p_UserID INT)
BEGIN
  SELECT Login, FirstName, LastName, Email, DefaultTabID FROM App_User WHERE UserID = p_UserID;
END //

-- Replaces a user's rights with the comma-separated list of function IDs.
CREATE PROCEDURE uspApp_UserRights_Set(IN p_UserID INT, IN p_Rights TEXT)
BEGIN
  DECLARE v_Rest TEXT DEFAULT p_Rights;
  DECLARE v_Right VARCHAR(100);
  DELETE FROM App_UserRight WHERE UserID = p_UserID;
  WHILE v_Rest IS NOT NULL AND v_Rest <> '' DO
    SET v_Right = TRIM(SUBSTRING_INDEX(v_Rest, ',', 1));
    SET v_Rest = IF(LOCATE(',', v_Rest) > 0, SUBSTRING(v_Rest, LOCATE(',', v_Rest) + 1), '');
    IF v_Right <> '' THEN
      INSERT IGNORE INTO App_UserRight (UserID, FunctionID) VALUES (p_UserID, v_Right);
    END IF;
  END WHILE;
END //

CREATE PROCEDURE uspApp_UserAdd(IN p_Login VARCHAR(50), IN p_Password VARCHAR(100), IN p_UserType CHAR(1),
  IN p_FirstName VARCHAR(50), IN p_LastName VARCHAR(50), IN p_Rights TEXT, IN p_Email VARCHAR(100),
  IN p_DefaultTabID INT, IN p_UID INT)
BEGIN
  INSERT INTO App_User (Login, Password, UserType, FirstName, LastName, Email, DefaultTabID, CreatedBy)
    VALUES (p_Login, SHA2(p_Password, 256), p_UserType, p_FirstName, p_LastName, p_Email, p_DefaultTabID, p_UID);
  CALL uspApp_UserRights_Set(LAST_INSERT_ID(), p_Rights);
END //

-- An empty password keeps the old one; rights are replaced when a list is sent.
CREATE PROCEDURE uspApp_UserUpdate(IN p_UserType CHAR(1), IN p_Email VARCHAR(100), IN p_DefaultTabID INT,
  IN p_Login VARCHAR(50), IN p_Password VARCHAR(100), IN p_FirstName VARCHAR(50), IN p_LastName VARCHAR(50),
  IN p_UserRights TEXT, IN p_UserID INT, IN p_UID INT)
BEGIN
  UPDATE App_User SET
      Login = p_Login,
      Password = IF(p_Password IS NULL OR p_Password = '', Password, SHA2(p_Password, 256)),
      FirstName = p_FirstName,
      LastName = p_LastName,
      UserType = COALESCE(p_UserType, UserType),
      Email = COALESCE(p_Email, Email),
      DefaultTabID = COALESCE(p_DefaultTabID, DefaultTabID),
      ModifiedBy = p_UID
    WHERE UserID = p_UserID;
  IF p_UserRights IS NOT NULL THEN
    CALL uspApp_UserRights_Set(p_UserID, p_UserRights);
  END IF;
END //

CREATE PROCEDURE uspApp_UserDelete(IN p_UserID INT)
BEGIN
  DELETE FROM App_UserRight WHERE UserID = p_UserID;
  DELETE FROM App_User WHERE UserID = p_UserID;
END //

CREATE PROCEDURE uspApp_Functions()
BEGIN
  SELECT FunctionID, Section, Description, URL, Name, TabID, Sequence, Active FROM App_Function ORDER BY FunctionID;
END //

CREATE PROCEDURE uspApp_Function(IN p_FunctionID VARCHAR(100))
BEGIN
  SELECT FunctionID, Section, Description, URL, Name, TabID, Sequence, Active FROM App_Function
    WHERE FunctionID = p_FunctionID;
END //

CREATE PROCEDURE uspApp_Function_Insert(IN p_FunctionID VARCHAR(100), IN p_Section VARCHAR(50),
  IN p_Description VARCHAR(255), IN p_Url VARCHAR(255), IN p_Name VARCHAR(100), IN p_TabID INT,
  IN p_Sequence INT, IN p_Active INT)
BEGIN
  INSERT INTO App_Function (FunctionID, Section, Description, URL, Name, TabID, Sequence, Active)
    VALUES (p_FunctionID, p_Section, p_Description, p_Url, p_Name, p_TabID, COALESCE(p_Sequence, 1), COALESCE(p_Active, 1));
END //

CREATE PROCEDURE uspApp_Function_Update(IN p_OldFunctionID VARCHAR(100), IN p_NewFunctionID VARCHAR(100),
  IN p_Section VARCHAR(50), IN p_Description VARCHAR(255), IN p_Url VARCHAR(255), IN p_Name VARCHAR(100),
  IN p_TabID INT, IN p_Sequence INT, IN p_Active INT)
BEGIN
  UPDATE App_Function SET FunctionID = p_NewFunctionID, Section = p_Section, Description = p_Description,
      URL = p_Url, Name = p_Name, TabID = p_TabID, Sequence = COALESCE(p_Sequence, 1), Active = COALESCE(p_Active, 1)
    WHERE FunctionID = p_OldFunctionID;
  UPDATE App_UserRight SET FunctionID = p_NewFunctionID WHERE FunctionID = p_OldFunctionID;
  UPDATE App_Tab SET FunctionID = p_NewFunctionID WHERE FunctionID = p_OldFunctionID;
END //

CREATE PROCEDURE uspCom_Log_Insert(IN p_Message TEXT)
BEGIN
  INSERT INTO Com_Log (Message, Created) VALUES (p_Message, NOW());
END //

CREATE PROCEDURE uspCom_Log()
BEGIN
  SELECT Created, Message FROM Com_Log ORDER BY Created DESC, LogID DESC;
END //

CREATE PROCEDURE uspPosition_Insert(IN p_position VARCHAR(100), IN p_date DATETIME, IN p_UserID INT, IN p_RoadID INT)
BEGIN
  INSERT INTO Position (Position, Date, UserID, RoadID) VALUES (p_position, p_date, p_UserID, p_RoadID);
END //

CREATE PROCEDURE uspPosition_Actual()
BEGIN
  SELECT Position, Date, UserID FROM Position ORDER BY Date DESC, PositionID DESC;
END //

CREATE PROCEDURE uspPositions_Load(IN p_UserID INT, IN p_RoadID INT)
BEGIN
  SELECT Position, Date FROM Position WHERE UserID = p_UserID AND RoadID = p_RoadID ORDER BY Date, PositionID;
END //

CREATE PROCEDURE uspPositions_Del()
BEGIN
  DELETE FROM Position;
END //

CREATE PROCEDURE uspLogin(IN p_Login VARCHAR(50), IN p_Pass VARCHAR(100))
BEGIN
  SELECT UserID FROM App_User WHERE Login = p_Login AND Password = SHA2(p_Pass, 256);
END //

CREATE PROCEDURE uspRoads_Get(IN p_UserID INT)
BEGIN
  SELECT RoadID, Cil, Created FROM Road WHERE UserID = p_UserID ORDER BY RoadID;
END //

CREATE PROCEDURE uspRoad_Insert(IN p_UserID INT, IN p_Cil VARCHAR(255))
BEGIN
  INSERT INTO Road (UserID, Cil, Created) VALUES (p_UserID, p_Cil, NOW());
END //

DELIMITER ;

-- Seed: the menu tabs, one for each Section a page sets, with its page and the right it checks.
INSERT INTO App_Tab (TabID, Type, Section, Title, URL, Width, FunctionID, Sequence) VALUES
  (1, 'Menu', 'Portal', 'Portal', 'Portal/Default.aspx', 60, 'Admin.Portal', 1),
  (2, 'Menu', 'GpsTrack', 'GpsTrack', 'GpsTrack/Default.aspx', 70, 'Portal.GpsTrack', 2),
  (3, 'Menu', 'Ukázky', 'Ukázky', 'Ukazky/Default.aspx', 60, 'Portal.Examples', 3),
  (4, 'Menu', 'Admin', 'Admin', 'App/App.aspx', 60, 'Admin.App', 4),
  (5, 'Menu', 'News', 'News', 'News/Default.aspx', 50, 'Admin.App.Users', 5),
  (6, 'Menu', 'Stats', 'Stats', 'Stats/Default.aspx', 50, 'Admin.App.Users', 6),
  (7, 'Menu', 'Dokumentace', 'Dokumentace', 'Doc/Default.aspx', 90, 'Portal.Doc', 7),
  (8, 'Menu', 'Download', 'Download', 'Download/Default.aspx', 70, 'Portal.Download', 8),
  (9, 'Menu', 'BUG Report', 'BUG Report', 'Bug/Default.aspx', 80, 'Portal.Bug', 9);

-- Seed: a function (right) for every right a page checks; those with a URL and a Name are the
-- links inside their tab.
INSERT INTO App_Function (FunctionID, Section, Description, URL, Name, TabID, Sequence, Active) VALUES
  ('Admin', 'Admin', 'Logs', 'App/AppLog.aspx', 'Log aplikace', 4, 5, 1),
  ('Admin.App', 'Admin', 'Application admin', 'App/App.aspx', 'Aplikace', 4, 1, 1),
  ('Admin.App.Users', 'Admin', 'Users, news and stats', 'App/Users.aspx', 'Uživatelé', 4, 2, 1),
  ('Admin.App.Functions', 'Admin', 'List of functions', 'App/Functions.aspx', 'Funkce', 4, 3, 1),
  ('Admin.App.Function', 'Admin', 'Function editing', 'App/Function.aspx', 'Nová funkce', 4, 4, 1),
  ('Admin.App.UserLog', 'Admin', 'Sign-in log link', 'App/UserLog.aspx', 'Log přihlášení', 4, 6, 1),
  ('Admin.News.Articles', 'Admin', 'News articles', 'News/Articles.aspx', 'Články', 5, 1, 1),
  ('Admin.Portal', 'Admin', 'Portal home', NULL, NULL, 1, 1, 1),
  ('Portal.GpsTrack', 'Portal', 'Tracked positions', 'GpsTrack/gpstrack.aspx', 'Trasa', 2, 1, 1),
  ('Portal.Examples', 'Portal', 'Examples', 'Ukazky/Map.aspx', 'Mapa', 3, 1, 1),
  ('Portal.Doc', 'Portal', 'Documentation', NULL, NULL, 7, 1, 1),
  ('Portal.Download', 'Portal', 'Downloads', NULL, NULL, 8, 1, 1),
  ('Portal.Bug', 'Portal', 'Bug report', NULL, NULL, 9, 1, 1);

-- Seed: the administrator (login admin, password admin) with every right, and user 2
-- (login tracker, password tracker), whose track the Ukazky map shows.
INSERT INTO App_User (UserID, Login, Password, UserType, FirstName, LastName, Email, DefaultTabID) VALUES
  (1, 'admin', SHA2('admin', 256), 'A', 'Admin', 'Administrator', 'admin@localhost', 1),
  (2, 'tracker', SHA2('tracker', 256), 'A', 'Tracker', 'Demo', NULL, NULL);
INSERT INTO App_UserRight (UserID, FunctionID) SELECT 1, FunctionID FROM App_Function;
INSERT INTO App_UserRight (UserID, FunctionID) VALUES (2, 'Portal.GpsTrack'), (2, 'Portal.Examples');
INSERT INTO Position (Position, Date, UserID, RoadID) VALUES
  ('50.0755 14.4378', '2026-01-01 10:00:00', 2, 0),
  ('50.0761 14.4392', '2026-01-01 10:00:10', 2, 0),
  ('50.0770 14.4405', '2026-01-01 10:00:20', 2, 0);
