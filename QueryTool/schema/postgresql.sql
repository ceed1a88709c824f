-- QueryTool database schema for PostgreSQL.
-- Load into a new, empty database: psql -d DATABASE -f postgresql.sql

-- NHibernate takes new ids for every table from this one sequence.
CREATE SEQUENCE hibernate_sequence;

CREATE TABLE AndroidDevice (
    Id INTEGER PRIMARY KEY,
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
    Id INTEGER PRIMARY KEY,
    StartTime TIMESTAMP,
    EndTime TIMESTAMP,
    WipePasses TEXT,
    WipeType TEXT,
    InternalMemoryWiped TEXT,
    ExternalMemoryWiped TEXT,
    DeviceInfoVersion TEXT,
    DeviceWipeVersion TEXT,
    DataWipeVersion TEXT,
    Username TEXT,
    AndroidDeviceId INTEGER,
    WipeID TEXT,
    LicenseId TEXT,
    LicenseName TEXT,
    Result TEXT
);

CREATE TABLE AuditLog (
    Id INTEGER PRIMARY KEY,
    UUID TEXT,
    OperationUUID TEXT,
    HardDiskSerial TEXT,
    Success BOOLEAN,
    AuditLogResultsId INTEGER,
    AuditDateTime TIMESTAMP,
    Username TEXT
);

CREATE TABLE AuditLogResults (
    Id INTEGER PRIMARY KEY,
    Result TEXT
);

CREATE TABLE Battery (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    Slot INTEGER,
    CurrentCapacity INTEGER,
    DesignCapacity INTEGER,
    FullCapacity INTEGER,
    Vendor TEXT,
    Product TEXT,
    SerialNumber TEXT,
    Type TEXT,
    Capacity BIGINT,
    CycleCount INTEGER,
    ManufactureDate TEXT,
    VoltageNow BIGINT,
    VoltageMaxDesign BIGINT,
    VoltageMinDesign BIGINT
);

CREATE TABLE Bios (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    Manufacturer TEXT,
    Version TEXT,
    Date TEXT,
    RomSize TEXT,
    Revision TEXT,
    FirmwareRevision TEXT,
    Characteristics TEXT
);

CREATE TABLE Computer (
    Id INTEGER PRIMARY KEY,
    MotherboardVendor TEXT,
    MotherboardModel TEXT,
    MacAddress TEXT,
    ComputerSerial TEXT,
    Memory TEXT,
    Vendor TEXT,
    Model TEXT,
    UsbPorts INTEGER,
    Usb2Ports INTEGER,
    Usb3Ports INTEGER,
    FirewirePorts INTEGER,
    ThunderboltPorts INTEGER,
    Thunderbolt2Ports INTEGER,
    Thunderbolt3Ports INTEGER,
    MotherboardTotalRamSlots INTEGER,
    Tpm INTEGER,
    AssetTag TEXT,
    Chassis TEXT,
    MotherboardAssetTag TEXT,
    MotherboardSerial TEXT,
    MotherboardVersion TEXT,
    PCIExpressSlots INTEGER
);

CREATE TABLE Cpu (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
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
    Id INTEGER PRIMARY KEY,
    DiskOperationLogId INTEGER,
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
    Id INTEGER PRIMARY KEY,
    StartTime TIMESTAMP,
    EndTime TIMESTAMP,
    CustomComputerId TEXT,
    CustomField TEXT,
    DiskOperationTypeId INTEGER,
    NistMethodTypeReason TEXT,
    FailureReason TEXT,
    Username TEXT,
    PatternName TEXT,
    NumPasses SMALLINT,
    Tool TEXT,
    Kernel TEXT,
    Success BOOLEAN,
    SmartOverallPre TEXT,
    SSDSuportLevel TEXT,
    SmartOverallPost TEXT,
    HardDiskId INTEGER,
    Errors INTEGER,
    DirtySectors INTEGER,
    UUID TEXT,
    JobUUID TEXT,
    GroupUUID TEXT,
    Verification TEXT,
    TpmAction INTEGER,
    HpaFound BOOLEAN,
    HpaRemoved BOOLEAN,
    SecureErasePasses SMALLINT,
    DcoFound BOOLEAN,
    DcoRemoved BOOLEAN,
    DcoLocked BOOLEAN,
    DcoLockRemoved BOOLEAN,
    AmaxFound BOOLEAN,
    AmaxRemoved BOOLEAN,
    SectorsVerified BIGINT,
    SanitizeDeviceCryptoErasePasses SMALLINT,
    SanitizeDeviceBlockErasePasses SMALLINT,
    SanitizeDeviceOverwritePasses SMALLINT,
    OpalCryptoErasePasses SMALLINT,
    TrimPasses SMALLINT,
    SecurityCode TEXT,
    NISTMethodTypeId INTEGER,
    NISTRequiredMethodTypeId INTEGER,
    SecurityLocked BOOLEAN,
    SecurityFrozen BOOLEAN,
    SecurityFrozenRemoved BOOLEAN,
    SectorsOverwritten BIGINT,
    SectorsNotOverwritten BIGINT,
    SSDPercentageOfLifeUsed SMALLINT,
    Options TEXT,
    PatternIndex SMALLINT,
    PatternShortName TEXT,
    LifeRemainingEstimation TEXT,
    LifeRemainingEstimationExplanation TEXT
);

CREATE TABLE DiskOperationType (
    Id INTEGER PRIMARY KEY,
    Name TEXT
);

CREATE TABLE HardDisk (
    Id INTEGER PRIMARY KEY,
    Gigabytes REAL,
    Vendor TEXT,
    Product TEXT,
    Serial TEXT,
    Interface TEXT,
    Firmware TEXT,
    SystemIndex SMALLINT,
    DriveMediaType TEXT,
    IsSSD BOOLEAN,
    ComputerId INTEGER,
    TrimType TEXT,
    SectorSize INTEGER,
    LogicalSectorSize INTEGER,
    Bytes BIGINT,
    PSID TEXT,
    EUI64 TEXT,
    WWID TEXT
);

CREATE TABLE HardwareSubTest (
    Id INTEGER PRIMARY KEY,
    Type TEXT,
    Name TEXT,
    Notes TEXT,
    Result TEXT,
    HardwareTestId INTEGER
);

CREATE TABLE HardwareTest (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    TestTime TIMESTAMP,
    TestCompleteTime TIMESTAMP
);

CREATE TABLE JobUserFields (
    Id INTEGER PRIMARY KEY,
    JobUUID TEXT,
    FieldIndex INTEGER,
    FieldName TEXT,
    FieldValue TEXT
);

CREATE TABLE Keyboard (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    Product TEXT
);

CREATE TABLE MemoryDetails (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    Capacity TEXT,
    MemoryBanks INTEGER,
    Description TEXT
);

CREATE TABLE MemorySticks (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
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
    Id INTEGER PRIMARY KEY,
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
    Id INTEGER PRIMARY KEY,
    StartTime TIMESTAMP,
    EndTime TIMESTAMP,
    PatternName TEXT,
    WipeResult TEXT,
    Success BOOLEAN,
    OverWriteFails INTEGER,
    VerifyFails INTEGER,
    OverwritePasses INTEGER,
    VerifyPasses INTEGER,
    UUID TEXT,
    MobileIOSDeviceId INTEGER
);

CREATE TABLE Mouse (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    Product TEXT
);

CREATE TABLE MultimediaCard (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    Vendor TEXT,
    Product TEXT,
    PciId TEXT
);

CREATE TABLE Nic (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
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
    Id INTEGER PRIMARY KEY,
    Method TEXT
);

CREATE TABLE OperationStatus (
    Id INTEGER PRIMARY KEY,
    Name TEXT
);

CREATE TABLE OpticalDrive (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    Description TEXT,
    Product TEXT,
    Vendor TEXT,
    Capabilities TEXT
);

CREATE TABLE PreTestLog (
    Id INTEGER PRIMARY KEY,
    DurationSeconds INTEGER,
    SectorsRead BIGINT,
    DiskOperationId INTEGER,
    Result INTEGER
);

CREATE TABLE ps_custom_field (
    id INTEGER PRIMARY KEY,
    "key" TEXT,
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
    memory_size INTEGER,
    color TEXT,
    product_code TEXT,
    region_code TEXT
);

CREATE TABLE ps_disk_info (
    id INTEGER PRIMARY KEY,
    operation_id TEXT,
    erasure_type INTEGER,
    disk_name TEXT,
    disk_size INTEGER,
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
    id INTEGER PRIMARY KEY,
    uid TEXT,
    type INTEGER,
    license_id VARCHAR(255),
    user_id VARCHAR(255),
    device_id VARCHAR(255),
    timestamp TIMESTAMPTZ,
    utc_offset INTEGER,
    duration INTEGER,
    status INTEGER,
    error_code INTEGER,
    failure_rate INTEGER,
    operation_details TEXT
);

CREATE TABLE ps_property (
    id INTEGER PRIMARY KEY,
    operation_rowid INTEGER,
    prop_id TEXT,
    name TEXT,
    value TEXT
);

CREATE TABLE ps_schema_info (
    id INTEGER PRIMARY KEY,
    version INTEGER,
    info TEXT,
    createdAt TIMESTAMPTZ,
    updatedAt TIMESTAMPTZ
);

CREATE TABLE ps_test_case (
    id INTEGER PRIMARY KEY,
    operation_id VARCHAR(255),
    test_case_id INTEGER,
    status INTEGER,
    error_code INTEGER,
    result_msg TEXT,
    data TEXT
);

CREATE TABLE ps_test_case_issue (
    id INTEGER PRIMARY KEY,
    test_case_rowid INTEGER,
    issue_id INTEGER,
    severity INTEGER,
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
    id INTEGER PRIMARY KEY,
    operation_id VARCHAR(255),
    check_id INTEGER,
    status INTEGER,
    error_code INTEGER
);

CREATE TABLE ps_volume_operation (
    id INTEGER PRIMARY KEY,
    uid TEXT,
    license_id VARCHAR(255),
    user_id VARCHAR(255),
    device_id VARCHAR(255),
    timestamp TIMESTAMPTZ,
    utc_offset INTEGER,
    duration INTEGER,
    status INTEGER,
    error_code INTEGER,
    operator_name TEXT,
    operation_conf TEXT,
    verify_operation_uid VARCHAR(255),
    diagnostics_operation_uid VARCHAR(255),
    erasure_operation_uid VARCHAR(255)
);

CREATE TABLE RaidDisk (
    Id INTEGER PRIMARY KEY,
    Vendor TEXT,
    Product TEXT,
    Serial TEXT,
    Gigabytes REAL,
    Location TEXT,
    ParentId INTEGER
);

CREATE TABLE SchemaInfo (
    Version INTEGER PRIMARY KEY
);

CREATE TABLE SmartInfo (
    Id INTEGER PRIMARY KEY,
    DiskOpId INTEGER,
    PreWipe BOOLEAN,
    SmartId INTEGER,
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
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
    Description TEXT,
    Product TEXT,
    Vendor TEXT,
    PciId TEXT
);

CREATE TABLE TpmActionType (
    Id INTEGER PRIMARY KEY,
    Name TEXT
);

CREATE TABLE TpmType (
    Id INTEGER PRIMARY KEY,
    Name TEXT
);

CREATE TABLE VeriDriveJobInfo (
    Id INTEGER PRIMARY KEY,
    VeriDriveSelectionMethodId INTEGER,
    UUID TEXT,
    NumberOfDrivesSelected SMALLINT,
    TotalNumberOfDrivesAvailable SMALLINT
);

CREATE TABLE VeriDriveOperationLog (
    Id INTEGER PRIMARY KEY,
    Method TEXT,
    UUID TEXT,
    ExpectedRepeatedByte TEXT,
    ExpectedPercentToVerify TEXT,
    ActualCandidatePercentVerified TEXT,
    UserAccessibleSectorsOnDrive BIGINT,
    NumSectorsCheckedDuringVerification BIGINT,
    SkippedSectorsAtBeginning INTEGER,
    SkippedSectorsAtEnd INTEGER,
    DriveByteErrorsDetected BIGINT
);

CREATE TABLE VeriDriveSelectionMethod (
    Id INTEGER PRIMARY KEY,
    Name TEXT
);

CREATE TABLE VideoCard (
    Id INTEGER PRIMARY KEY,
    ComputerId INTEGER,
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
