-- WPT database (MariaDB in place of SQL Server). Temperatures are stored in °F.
-- Creates the tables the site reads and the rows it needs to start; safe to run again.

CREATE TABLE IF NOT EXISTS WPT_Nodes (
    ID INT NOT NULL PRIMARY KEY,
    NodeName VARCHAR(100) NOT NULL,
    Location VARCHAR(100) NULL,
    BacnetID VARCHAR(20) NULL,
    OffsetValue INT NOT NULL DEFAULT 0,
    Unit INT NOT NULL DEFAULT 1,
    CreatedBy VARCHAR(50) NULL,
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE IF NOT EXISTS WPT_NodeGroup (
    NodeGroupID INT NOT NULL PRIMARY KEY,
    NodeGroupName VARCHAR(100) NOT NULL,
    Description VARCHAR(255) NULL,
    OccupancyTemp INT NULL,
    UnOccupancyTemp INT NULL,
    IsToDEnabled TINYINT(1) NOT NULL DEFAULT 0,
    UpdatedBy VARCHAR(50) NULL
);

CREATE TABLE IF NOT EXISTS WPT_NodeGroupDetails (
    NodeGroupID INT NOT NULL,
    NodeID INT NOT NULL,
    PRIMARY KEY (NodeGroupID, NodeID)
);

-- Readings, written by the wireless gateway.
CREATE TABLE IF NOT EXISTS WPT_NodeData (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    NodeID INT NOT NULL,
    AmbientTemp DECIMAL(6,2) NOT NULL,
    SetTemp INT NOT NULL,
    CreatedTime DATETIME NOT NULL,
    KEY IX_NodeData_Node (NodeID, CreatedTime)
);

CREATE TABLE IF NOT EXISTS WPT_AlarmTypes (
    AlarmTypeID INT NOT NULL PRIMARY KEY,
    AlarmTypeName VARCHAR(100) NOT NULL
);

-- Alarms, written by the wireless gateway.
CREATE TABLE IF NOT EXISTS WPT_Alarms (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    NodeID INT NOT NULL,
    AlarmTypeID INT NOT NULL,
    AlarmTime DATETIME NOT NULL,
    AlarmValue DECIMAL(6,2) NULL
);

CREATE TABLE IF NOT EXISTS WPT_UserGroups (
    UserGroupID INT NOT NULL PRIMARY KEY,
    UserGroupName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS WPT_AlarmGroup (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    NodeGroupID INT NOT NULL,
    AlarmTypeID INT NOT NULL,
    UserGroupID INT NOT NULL
);

-- ProfileTypeID: 1 week day, 2 week end, 3 holiday, 4 special day.
CREATE TABLE IF NOT EXISTS WPT_Profiles (
    ProfileID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ProfileName VARCHAR(100) NOT NULL,
    ProfileTypeID INT NOT NULL,
    NodeGroupID INT NOT NULL,
    SpecialDay DATE NULL,
    UpdatedBy VARCHAR(50) NULL
);

CREATE TABLE IF NOT EXISTS WPT_ProfileSetPoints (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ProfileID INT NOT NULL,
    SetPointTime DATETIME NOT NULL,
    SetPointTemperature INT NOT NULL
);

CREATE TABLE IF NOT EXISTS WPT_Holidays (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Remarks VARCHAR(255) NOT NULL,
    HolidayDate DATE NOT NULL,
    NodeGroupID INT NOT NULL,
    CreatedBy VARCHAR(50) NULL
);

-- One row. Value3, Value4, Value7 and Value8 keep the four further values UpdateNwSettings is handed.
CREATE TABLE IF NOT EXISTS WPT_NetworkSettings (
    ID INT NOT NULL PRIMARY KEY,
    SetPointMinVal INT NOT NULL,
    SetPointMaxVal INT NOT NULL,
    Value3 INT NOT NULL DEFAULT 2,
    Value4 INT NOT NULL DEFAULT 2,
    AmbLowLimit INT NOT NULL,
    AmbHighLimit INT NOT NULL,
    Value7 INT NOT NULL DEFAULT 0,
    Value8 INT NOT NULL DEFAULT 30,
    BatteryAlarmLimit INT NOT NULL
);

-- One row of demand-response settings.
CREATE TABLE IF NOT EXISTS WPT_PGandESettings (
    ID INT NOT NULL PRIMARY KEY,
    SetTempOption INT NULL,
    Delta1 INT NULL,
    Delta2 INT NULL,
    Price1SetTemp INT NULL,
    Price3SetTemp INT NULL,
    Price5SetTemp INT NULL,
    DRAPWSUsername VARCHAR(100) NULL,
    DRAPWSPassword VARCHAR(100) NULL,
    DRAPHost VARCHAR(255) NULL,
    UserParticipationFlag TINYINT(1) NULL,
    IsAPEEventPending TINYINT(1) NULL,
    APEEventPendingTime DATETIME NULL
);

-- Back-channel commands queued for the gateway to carry to the nodes.
-- CommandTypeID: 1 set point (Value1), 2 set-point limits (Value1 low, Value2 high), 3 temperature offset (Value1).
CREATE TABLE IF NOT EXISTS WPT_BackChannelCommands (
    ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    NodeID INT NOT NULL,
    CommandTypeID INT NOT NULL,
    Value1 INT NULL,
    Value2 INT NULL,
    IsSent TINYINT(1) NOT NULL DEFAULT 0,
    CreatedTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    CreatedBy VARCHAR(50) NULL
);

INSERT IGNORE INTO WPT_NetworkSettings (ID, SetPointMinVal, SetPointMaxVal, AmbLowLimit, AmbHighLimit, BatteryAlarmLimit)
VALUES (1, 55, 85, 2, 2, 25);
INSERT IGNORE INTO WPT_AlarmTypes (AlarmTypeID, AlarmTypeName) VALUES
    (2, 'Temperature'), (4, 'Battery'), (5, 'Defective Node');
INSERT IGNORE INTO WPT_UserGroups (UserGroupID, UserGroupName) VALUES (1, 'Administrators');
INSERT IGNORE INTO WPT_NodeGroup (NodeGroupID, NodeGroupName, Description) VALUES (1, 'Default', 'First node group');
