-- QueryTool database schema for MySQL and MariaDB.
-- Load into a new, empty database: mysql DATABASE < mysql.sql

CREATE TABLE AndroidDevice (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    SerialNumber TEXT,
    Model TEXT,
    OperatingSystem TEXT,
    BuildVersion TEXT,
    DeviceID TEXT,
    ProductType TEXT,
    ProductVersion TEXT,
    IMEI TEXT,
    IMSI TEXT,
    ECID TEXT,
    HandsetMemorySize TEXT,
    MemoryCardSize TEXT,
    MemoryCardSerial TEXT,
    Manufacturer TEXT,
    WifiAddress TEXT
);

CREATE TABLE AndroidOperationLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    StartTime DATETIME,
    EndTime DATETIME,
    WipePasses TEXT,
    WipeType TEXT,
    InternalMemoryWiped TEXT,
    ExternalMemoryWiped TEXT,
    DeviceInfoVersion TEXT,
    DeviceWipeVersion TEXT,
    DataWipeVersion TEXT,
    Username TEXT,
    AndroidDeviceId INT,
    WipeID TEXT,
    LicenseId TEXT,
    LicenseName TEXT,
    Result TEXT
);

CREATE TABLE AuditLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    UUID TEXT,
    OperationUUID TEXT,
    HardDiskSerial TEXT,
    Success TINYINT(1),
    AuditLogResultsId INT,
    AuditDateTime DATETIME,
    Username TEXT
);

CREATE TABLE AuditLogResults (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Result TEXT
);

CREATE TABLE Battery (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Slot INT,
    CurrentCapacity INT,
    DesignCapacity INT,
    FullCapacity INT,
    Vendor TEXT,
    Product TEXT,
    SerialNumber TEXT,
    Type TEXT,
    Capacity BIGINT,
    CycleCount INT,
    ManufactureDate TEXT,
    VoltageNow BIGINT,
    VoltageMaxDesign BIGINT,
    VoltageMinDesign BIGINT
);

CREATE TABLE Bios (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Manufacturer TEXT,
    Version TEXT,
    Date TEXT,
    RomSize TEXT,
    Revision TEXT,
    FirmwareRevision TEXT,
    Characteristics TEXT
);

CREATE TABLE Computer (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    MotherboardVendor TEXT,
    MotherboardModel TEXT,
    MacAddress TEXT,
    ComputerSerial TEXT,
    Memory TEXT,
    Vendor TEXT,
    Model TEXT,
    UsbPorts INT,
    Usb2Ports INT,
    Usb3Ports INT,
    FirewirePorts INT,
    ThunderboltPorts INT,
    Thunderbolt2Ports INT,
    Thunderbolt3Ports INT,
    MotherboardTotalRamSlots INT,
    Tpm INT,
    AssetTag TEXT,
    Chassis TEXT,
    MotherboardAssetTag TEXT,
    MotherboardSerial TEXT,
    MotherboardVersion TEXT,
    PCIExpressSlots INT
);

CREATE TABLE Cpu (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Name TEXT,
    Speed TEXT,
    NumCores SMALLINT,
    NumThreads SMALLINT,
    L1Cache TEXT,
    L2Cache TEXT,
    L3Cache TEXT,
    CPUIdent TEXT,
    Vendor TEXT,
    Family TEXT,
    Serial TEXT,
    AssetTag TEXT,
    MaxSpeed TEXT,
    Voltage TEXT,
    Signature TEXT,
    Characteristics TEXT,
    Flags TEXT
);

CREATE TABLE CustomFields (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    DiskOperationLogId INT,
    User1 TEXT,
    UserName1 TEXT,
    User2 TEXT,
    UserName2 TEXT,
    User3 TEXT,
    UserName3 TEXT,
    User4 TEXT,
    UserName4 TEXT,
    User5 TEXT,
    UserName5 TEXT,
    User6 TEXT,
    UserName6 TEXT,
    User7 TEXT,
    UserName7 TEXT,
    User8 TEXT,
    UserName8 TEXT,
    User9 TEXT,
    UserName9 TEXT,
    User10 TEXT,
    UserName10 TEXT
);

CREATE TABLE DiskOperationLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    StartTime DATETIME,
    EndTime DATETIME,
    CustomComputerId TEXT,
    CustomField TEXT,
    DiskOperationTypeId INT,
    NistMethodTypeReason TEXT,
    FailureReason TEXT,
    Username TEXT,
    PatternName TEXT,
    NumPasses TINYINT UNSIGNED,
    Tool TEXT,
    Kernel TEXT,
    Success TINYINT(1),
    SmartOverallPre TEXT,
    SSDSuportLevel TEXT,
    SmartOverallPost TEXT,
    HardDiskId INT,
    Errors INT,
    DirtySectors INT,
    UUID TEXT,
    JobUUID TEXT,
    GroupUUID TEXT,
    Verification TEXT,
    TpmAction INT,
    HpaFound TINYINT(1),
    HpaRemoved TINYINT(1),
    SecureErasePasses SMALLINT,
    DcoFound TINYINT(1),
    DcoRemoved TINYINT(1),
    DcoLocked TINYINT(1),
    DcoLockRemoved TINYINT(1),
    AmaxFound TINYINT(1),
    AmaxRemoved TINYINT(1),
    SectorsVerified BIGINT,
    SanitizeDeviceCryptoErasePasses SMALLINT,
    SanitizeDeviceBlockErasePasses SMALLINT,
    SanitizeDeviceOverwritePasses SMALLINT,
    OpalCryptoErasePasses SMALLINT,
    TrimPasses SMALLINT,
    SecurityCode TEXT,
    NISTMethodTypeId INT,
    NISTRequiredMethodTypeId INT,
    SecurityLocked TINYINT(1),
    SecurityFrozen TINYINT(1),
    SecurityFrozenRemoved TINYINT(1),
    SectorsOverwritten BIGINT,
    SectorsNotOverwritten BIGINT,
    SSDPercentageOfLifeUsed SMALLINT,
    Options TEXT,
    PatternIndex TINYINT UNSIGNED,
    PatternShortName TEXT,
    LifeRemainingEstimation TEXT,
    LifeRemainingEstimationExplanation TEXT
);

CREATE TABLE DiskOperationType (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name TEXT
);

CREATE TABLE HardDisk (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Gigabytes FLOAT,
    Vendor TEXT,
    Product TEXT,
    Serial TEXT,
    Interface TEXT,
    Firmware TEXT,
    SystemIndex SMALLINT,
    DriveMediaType TEXT,
    IsSSD TINYINT(1),
    ComputerId INT,
    TrimType TEXT,
    SectorSize INT,
    LogicalSectorSize INT,
    Bytes BIGINT,
    PSID TEXT,
    EUI64 TEXT,
    WWID TEXT
);

CREATE TABLE HardwareSubTest (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Type TEXT,
    Name TEXT,
    Notes TEXT,
    Result TEXT,
    HardwareTestId INT
);

CREATE TABLE HardwareTest (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    TestTime DATETIME,
    TestCompleteTime DATETIME
);

CREATE TABLE JobUserFields (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    JobUUID TEXT,
    FieldIndex INT,
    FieldName TEXT,
    FieldValue TEXT
);

CREATE TABLE Keyboard (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Product TEXT
);

CREATE TABLE MemoryDetails (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Capacity TEXT,
    MemoryBanks INT,
    Description TEXT
);

CREATE TABLE MemorySticks (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Vendor TEXT,
    Capacity TEXT,
    Speed TEXT,
    FormFactor TEXT,
    Type TEXT,
    TypeDetail TEXT,
    SerialNumber TEXT,
    AssetTag TEXT,
    PartNumber TEXT
);

CREATE TABLE MobileIOSDevice (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Serial TEXT,
    Model TEXT,
    Product TEXT,
    Vendor TEXT,
    Generation TEXT,
    Color TEXT,
    Memory TEXT,
    Radio TEXT,
    ConsumerModel TEXT,
    OSVersion TEXT,
    WifiMAC TEXT,
    BluetoothMAC TEXT,
    IMEI TEXT
);

CREATE TABLE MobileIOSOperationLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    StartTime DATETIME,
    EndTime DATETIME,
    PatternName TEXT,
    WipeResult TEXT,
    Success TINYINT(1),
    OverWriteFails INT,
    VerifyFails INT,
    OverwritePasses INT,
    VerifyPasses INT,
    UUID TEXT,
    MobileIOSDeviceId INT
);

CREATE TABLE Mouse (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Product TEXT
);

CREATE TABLE MultimediaCard (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Vendor TEXT,
    Product TEXT,
    PciId TEXT
);

CREATE TABLE Nic (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Vendor TEXT,
    Product TEXT,
    Serial TEXT,
    Speed TEXT,
    PciId TEXT,
    Interface TEXT,
    Capabilities TEXT,
    Configuration TEXT
);

CREATE TABLE NISTMethodType (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Method TEXT
);

CREATE TABLE OperationStatus (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name TEXT
);

CREATE TABLE OpticalDrive (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Description TEXT,
    Product TEXT,
    Vendor TEXT,
    Capabilities TEXT
);

CREATE TABLE PreTestLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    DurationSeconds INT,
    SectorsRead BIGINT,
    DiskOperationId INT,
    Result INT
);

CREATE TABLE ps_custom_field (
    id INT AUTO_INCREMENT PRIMARY KEY,
    `key` TEXT,
    value TEXT,
    operation_uid TEXT
);

CREATE TABLE ps_device (
    device_id VARCHAR(255) PRIMARY KEY,
    format_id TEXT,
    manufacturer TEXT,
    model TEXT,
    model_code TEXT,
    version TEXT,
    serial_number TEXT,
    usb_serial TEXT,
    imei TEXT,
    imei2 TEXT,
    meid TEXT,
    unique_id TEXT,
    memory_size INT,
    color TEXT,
    product_code TEXT,
    region_code TEXT
);

CREATE TABLE ps_disk_info (
    id INT AUTO_INCREMENT PRIMARY KEY,
    operation_id TEXT,
    erasure_type INT,
    disk_name TEXT,
    disk_size INT,
    disk_type TEXT
);

CREATE TABLE ps_license (
    license_id VARCHAR(255) PRIMARY KEY,
    product_id TEXT,
    product_name TEXT,
    customer_id TEXT,
    customer_name TEXT,
    license_type TEXT
);

CREATE TABLE ps_operation (
    id INT AUTO_INCREMENT PRIMARY KEY,
    uid TEXT,
    type INT,
    license_id VARCHAR(255),
    user_id VARCHAR(255),
    device_id VARCHAR(255),
    timestamp DATETIME,
    utc_offset INT,
    duration INT,
    status INT,
    error_code INT,
    failure_rate INT,
    operation_details TEXT
);

CREATE TABLE ps_property (
    id INT AUTO_INCREMENT PRIMARY KEY,
    operation_rowid INT,
    prop_id TEXT,
    name TEXT,
    value TEXT
);

CREATE TABLE ps_schema_info (
    id INT AUTO_INCREMENT PRIMARY KEY,
    version INT,
    info TEXT,
    createdAt DATETIME,
    updatedAt DATETIME
);

CREATE TABLE ps_test_case (
    id INT AUTO_INCREMENT PRIMARY KEY,
    operation_id VARCHAR(255),
    test_case_id INT,
    status INT,
    error_code INT,
    result_msg TEXT,
    data TEXT
);

CREATE TABLE ps_test_case_issue (
    id INT AUTO_INCREMENT PRIMARY KEY,
    test_case_rowid INT,
    issue_id INT,
    severity INT,
    description TEXT,
    data TEXT
);

CREATE TABLE ps_user (
    user_id VARCHAR(255) PRIMARY KEY,
    user_name TEXT,
    user_address TEXT,
    user_region TEXT,
    user_group TEXT,
    application_name TEXT,
    application_version TEXT,
    os TEXT,
    os_version TEXT
);

CREATE TABLE ps_verify_check (
    id INT AUTO_INCREMENT PRIMARY KEY,
    operation_id VARCHAR(255),
    check_id INT,
    status INT,
    error_code INT
);

CREATE TABLE ps_volume_operation (
    id INT AUTO_INCREMENT PRIMARY KEY,
    uid TEXT,
    license_id VARCHAR(255),
    user_id VARCHAR(255),
    device_id VARCHAR(255),
    timestamp DATETIME,
    utc_offset INT,
    duration INT,
    status INT,
    error_code INT,
    operator_name TEXT,
    operation_conf TEXT,
    verify_operation_uid VARCHAR(255),
    diagnostics_operation_uid VARCHAR(255),
    erasure_operation_uid VARCHAR(255)
);

CREATE TABLE RaidDisk (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Vendor TEXT,
    Product TEXT,
    Serial TEXT,
    Gigabytes FLOAT,
    Location TEXT,
    ParentId INT
);

CREATE TABLE SchemaInfo (
    Version INT AUTO_INCREMENT PRIMARY KEY
);

CREATE TABLE SmartInfo (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    DiskOpId INT,
    PreWipe TINYINT(1),
    SmartId INT,
    Name TEXT,
    Flags TEXT,
    Value TEXT,
    Worst TEXT,
    Threshold TEXT,
    Type TEXT,
    Updated TEXT,
    WhenFailed TEXT,
    RawValue TEXT
);

CREATE TABLE StorageController (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Description TEXT,
    Product TEXT,
    Vendor TEXT,
    PciId TEXT
);

CREATE TABLE TpmActionType (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name TEXT
);

CREATE TABLE TpmType (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name TEXT
);

CREATE TABLE VeriDriveJobInfo (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    VeriDriveSelectionMethodId INT,
    UUID TEXT,
    NumberOfDrivesSelected SMALLINT,
    TotalNumberOfDrivesAvailable SMALLINT
);

CREATE TABLE VeriDriveOperationLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Method TEXT,
    UUID TEXT,
    ExpectedRepeatedByte TEXT,
    ExpectedPercentToVerify TEXT,
    ActualCandidatePercentVerified TEXT,
    UserAccessibleSectorsOnDrive BIGINT,
    NumSectorsCheckedDuringVerification BIGINT,
    SkippedSectorsAtBeginning INT,
    SkippedSectorsAtEnd INT,
    DriveByteErrorsDetected BIGINT
);

CREATE TABLE VeriDriveSelectionMethod (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name TEXT
);

CREATE TABLE VideoCard (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ComputerId INT,
    Vendor TEXT,
    Product TEXT,
    PciId TEXT
);

-- The fixed rows that the program relies on.
INSERT INTO SchemaInfo (Version) VALUES (41);
INSERT INTO ps_schema_info (id, version, info, createdAt, updatedAt) VALUES (1, 4, 'QueryTool schema', CURRENT_TIMESTAMP, CURRENT_TIMESTAMP);
INSERT INTO DiskOperationType (Id, Name) VALUES (1, 'Wipe'), (2, 'Quick Verify'), (3, 'VeriDrive'), (4, 'Verify'), (5, 'Detalys'), (6, 'Hardware');
INSERT INTO NISTMethodType (Id, Method) VALUES (1, 'Unknown'), (2, 'Clear'), (3, 'Purge');
INSERT INTO TpmActionType (Id, Name) VALUES (1, 'No Action');
INSERT INTO TpmType (Id, Name) VALUES (1, 'None');
INSERT INTO OperationStatus (Id, Name) VALUES (1, 'Success'), (2, 'Failure');
INSERT INTO VeriDriveSelectionMethod (Id, Name) VALUES (1, 'All');
INSERT INTO AuditLogResults (Id, Result) VALUES (1, 'Success'), (2, 'Failed'), (3, 'Incomplete'), (4, 'NotFound');
