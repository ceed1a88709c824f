using System.ComponentModel;

namespace QueryToolModels
{
    /// <summary>
    /// Elvivex error codes
    /// </summary>
    public enum ElvivexErrorCode
    {
        /// <summary>
        /// Success code
        /// </summary>
        Success = 0,

        /// <summary>
        /// Success with notifications
        /// </summary>
        [Description("Success with notification")]
        SucceedWithNotification = 1,

        /// <summary>
        /// Success with no successful items
        /// </summary>
        [Description("Succeeded, but no succeeded items")]
        SuccessWithNoSuccessfulItems = 2,

        /// <summary>
        /// Success with reboot required
        /// </summary>
        [Description("Succeeded, but reboot is required")]
        SuccessWithRebootRequired = 3,

        /// <summary>
        /// Success with exceptions
        /// </summary>
        [Description("Succeeded, but with exceptions")]
        SuccessWithExceptions = 4,

        /// <summary>
        /// General error, describes not known error 
        /// </summary>
        [Description("Unknown Error")]
        UnknownError = -2146435071,

        /// <summary>
        /// General exception
        /// </summary>
        [Description("Unknown exception")]
        UnknownException = -2146435070,

        /// <summary>
        /// Invalid pointer. on unmanaged library side 
        /// </summary>
        [Description("Invalid pointer")]
        InvalidPointer = -2146435069,

        /// <summary>
        /// Invalid parameter. on unmanaged library side 
        /// </summary>
        [Description("Invalid parameter")]
        InvalidParameter = -2146435068,

        /// <summary>
        /// Invalid handle. on unmanaged library side 
        /// </summary>
        [Description("Invalid handle")]
        InvalidHandle = -2146435067,

        /// <summary>
        /// Invalid value 
        /// </summary>
        [Description("Invalid value")]
        InvalidValue = -2146435066,

        /// <summary>
        /// Memory full 
        /// </summary>
        [Description("Not enough memory")]
        NotEnoughMemory = -2146435065,

        // System error codes - start
        /// <summary>
        /// Not initialized
        /// </summary>
        [Description("Not initialized")]
        NotInitialized = -2146435064,

        /// <summary>
        /// Initialization failed
        /// </summary>
        [Description("Initialization failed")]
        InitFailed = -2146435063,

        /// <summary>
        /// Not supported version
        /// </summary>
        [Description("Version is not supported")]
        NotSupportedVersion = -2146435062,

        /// <summary>
        /// Canceled
        /// </summary>
        [Description("Operation canceled")]
        Canceled = -2146435061,

        /// <summary>
        /// Timeout
        /// </summary>
        [Description("Timeout")]
        FailedTimeout = -2146435060,

        /// <summary>
        /// Not found
        /// </summary>
        [Description("Not found")]
        NotFound = -2146435059,

        /// <summary>
        /// Already exists
        /// </summary>
        [Description("Item already exists")]
        AlreadyExists = -2146435058,

        /// <summary>
        /// All listed, generally what next query step will do
        /// </summary>
        [Description("All listed")]
        AllListed = -2146435057,

        /// <summary>
        /// Generic failed step
        /// </summary>
        [Description("Operation failed")]
        Failed = -2146435056,

        /// <summary>
        /// Currently busy
        /// </summary>
        [Description("System is currently busy")]
        Busy = -2146435055,

        /// <summary>
        /// In case is not allowed
        /// </summary>
        [Description("Operation is not allowed")]
        NotAllowed = -2146435054,

        /// <summary>
        /// Not implemented
        /// </summary>
        [Description("Not implemented")]
        NotImplemented = -2146435053,

        /// <summary>
        /// Not supported
        /// </summary>
        [Description("Operation is not supported")]
        NotSupported = -2146435052,

        /// <summary>
        /// Interface not supported
        /// </summary>
        [Description("Interface is not supported")]
        NotSupportedInterface = -2146435051,

        /// <summary>
        /// Device not supported
        /// </summary>
        [Description("Device is not supporting this")]
        NotSupportedDevice = -2146435050,

        /// <summary>
        /// Type not supported
        /// </summary>
        [Description("Object type is not supported")]
        NotSupportedType = -2146435049,

        /// <summary>
        /// Format not supported
        /// </summary>
        [Description("Object format is not supported")]
        NotSupportedFormat = -2146435048,

        /// <summary>
        /// No permissions
        /// </summary>
        [Description("No permission")]
        NoPermissions = -2146435047,

        /// <summary>
        /// ClientId not found
        /// </summary>
        [Description("Client id was not found")]
        ClientIdNotFound = -2146435046,

        /// <summary>
        /// Failure in case of connection to the engine failed
        /// </summary>
        [Description("Connection to engine failed")]
        ConnectionToServerFailed = -2146435045,

        /// <summary>
        /// Out of range
        /// </summary>
        [Description("Out of range")]
        OutOfRange = -2146435044,

        /// <summary>
        /// No data exists
        /// </summary>
        [Description("No data")]
        NoData = -2146435043,

        /// <summary>
        /// No more data exists
        /// </summary>
        [Description("No more data")]
        NoMoreData = -2146435042,

        /// <summary>
        /// Different variant type
        /// </summary>
        [Description("Different variant type")]
        DifferentVariantType = -2146435041,

        /// <summary>
        /// Wrong variant type
        /// </summary>
        [Description("Invalid variant type")]
        InvalidVariantType = -2146435040,

        /// <summary>
        /// Wrong variant data
        /// </summary>
        [Description("Invalid variant data")]
        InvalidVariantData = -2146435039,

        /// <summary>
        /// Buffer too small
        /// </summary>
        [Description("Buffer too small")]
        BufferTooSmall = -2146435038,

        /// <summary>
        /// No available
        /// </summary>
        [Description("Not available")]
        NotAvailable = -2146435037,

        /// <summary>
        /// Command not supported
        /// </summary>
        [Description("Command is not supported")]
        NotSupportedCommandId = -2146435036,

        /// <summary>
        /// Session not found
        /// </summary>
        [Description("Session is not found")]
        SessionNotFound = -2146435035,

        /// <summary>
        /// Interface not suported
        /// </summary>
        [Description("No interface")]
        NoInterface = -2146435034,

        /// <summary>
        /// Transcoder media type pin not found
        /// </summary>
        [Description("Transcoder media type pin not found")]
        TranscoderMediaTypePinNotFound = -2146435033,

        /// <summary>
        /// Transcoder pin not found
        /// </summary>
        [Description("Transcoder pin not found")]
        TranscoderPinNotFound = -2146435032,

        /// <summary>
        /// Transcoder not supported
        /// </summary>
        [Description("Transcoder not supported")]
        TranscoderNotSupported = -2146435031,

        /// <summary>
        /// Output format not supported
        /// </summary>
        [Description("Not supported output format")]
        NotSupportedOutputFormat = -2146435030,

        /// <summary>
        /// Transcoder invalid file format
        /// </summary>
        [Description("Transcoder invalid file format")]
        TranscodeInvalidFileFormat = -2146435029,

        /// <summary>
        /// Inout format not supported
        /// </summary>
        [Description("Not supported input format")]
        NotSupportedInputFormat = -2146435028,

        /// <summary>
        /// RM protected input file
        /// </summary>
        [Description("Transcoder DRM protected input file")]
        TranscoderDrmProtectedInputFile = -2146435027,

        /// <summary>
        /// Size too big
        /// </summary>
        [Description("Size too big")]
        SizeIsTooBig = -2146435026,

        /// <summary>
        /// Application is running
        /// </summary>
        [Description("Application is running")]
        ApplicationRunning = -2146435025,

        /// <summary>
        /// Storage not found
        /// </summary>
        [Description("Storage not found")]
        StorageNotFound = -2146435024,

        /// <summary>
        /// No connected clients
        /// </summary>
        [Description("No clients")]
        NoClients = -2146435023,

        /// <summary>
        /// Missing parameter
        /// </summary>
        [Description("Parameter is missing")]
        MissingParameter = -2146435022,

        /// <summary>
        /// Service not found
        /// </summary>
        [Description("Service not found")]
        ServiceNotFound = -2146435021,

        /// <summary>
        /// Library not found
        /// </summary>
        [Description("Library not found")]
        LibraryNotFound = -2146435020,

        /// <summary>
        /// Case was skipped
        /// </summary>
        [Description("Case was skipped")]
        ItemExecSkpped = -2146435019,

        /// <summary>
        /// User failed the case
        /// </summary>
        [Description("User failed the case")]
        ItemExecUserFail = -2146435018,

        /// <summary>
        /// The case is not executed
        /// </summary>
        [Description("Case not executed")]
        ItemExecNotExecuted = -2146435017,

        /// <summary>
        /// Software version too old
        /// </summary>
        [Description("Software version too only")]
        SoftwareVersionTooOld = -2146435016,

        /// <summary>
        /// Protocol not found
        /// </summary>
        [Description("Protocol not found")]
        ProtocolNotFound = -2146435015,

        // System error codes - end

        // Device informaion error codes - start
        /// <summary>
        /// Invalid data 
        /// </summary>
        [Description("Invalid data")]
        InvalidData = -2146435008,

        /// <summary>
        /// Not supported FID
        /// </summary>
        [Description("Not supported FID")]
        NotSupportedFid = -2146435007,

        /// <summary>
        /// Not supported manufacturer 
        /// </summary>
        [Description("Not supported manufacturer")]
        NotSupportedManufacturer = -2146435006,

        /// <summary>
        /// Not supported model 
        /// </summary>
        [Description("Not supported model")]
        NotSupportedModel = -2146435005,

        /// <summary>
        /// Driver missing 
        /// </summary>
        [Description("Driver missing")]
        DriverMissing = -2146435004,

        /// <summary>
        /// Driver is not functional
        /// </summary>
        [Description("Driver not functional")]
        DriverNotFunctional = -2146435003,

        /// <summary>
        /// During install driver update is needed 
        /// </summary>
        [Description("Driver update needed")]
        DriverUpdateNeeded = -2146435002,

        /// <summary>
        /// Bus is not functional
        /// </summary>
        [Description("Bus is not functional")]
        BusNotFunctional = -2146434944,

        /// <summary>
        /// No license
        /// </summary>
        [Description("No license")]
        LicenseMissing = -2146434928,

        /// <summary>
        /// Product expired
        /// </summary>
        [Description("Product expired")]
        ProductExpired = -2146434927,

        /// <summary>
        /// License expired
        /// </summary>
        [Description("License expired")]
        LicenseExpired = -2146434926,

        /// <summary>
        /// Invalid product  id
        /// </summary>
        [Description("Invalid product id")]
        InvalidProductId = -2146434925,

        /// <summary>
        /// Failed to activate
        /// </summary>
        [Description("Activation failed")]
        ActivationFailed = -2146434924,

        /// <summary>
        /// Invalid license 
        /// </summary>
        [Description("Activation failed, invalid license")]
        ActivationFailedInvalidLicense = -2146434923,

        /// <summary>
        /// No free licenses
        /// </summary>
        [Description("Activation failed, no free licenses")]
        ActivationFailedNoFreeLicenses = -2146434922,

        /// <summary>
        /// Already used
        /// </summary>
        [Description("Activation failed, already used")]
        ActivationFailedAlreadyUsed = -2146434921,

        /// <summary>
        /// Activation needed
        /// </summary>
        [Description("Activation required")]
        ActivationRequired = -2146434920,

        /// <summary>
        /// Product is not supported.
        /// </summary>
        [Description("Product is not supported")]
        ProductNotSupported = -2146434919,

        /// <summary>
        /// Product is too old.
        /// </summary>
        [Description("Product is too old")]
        ProductTooOld = -2146434918,

        /// <summary>
        /// Bucket not found.
        /// </summary>
        [Description("No bucket found")]
        BucketNotFound = -2146434917,

        /// <summary>
        /// Bucket is expired.
        /// </summary>
        [Description("Bucket is expired")]
        BucketExpired = -2146434916,

        /// <summary>
        /// Bucket is empty.
        /// </summary>
        [Description("Bucket is empty")]
        BucketEmpty = -2146434915,

        /// <summary>
        /// Bucket ID lookup failed. No match in global sections.
        /// </summary>
        [Description("Bucket allocation not found")]
        BucketAllocationNotFound = -2146434914,

        /// <summary>
        /// Code not found.
        /// </summary>
        [Description("Code not found")]
        CodeNotFound = -2146434913,

        /// <summary>
        /// Code already used.
        /// </summary>
        [Description("Code already used")]
        CodeUsed = -2146434912,

        /// <summary>
        /// Code expired.
        /// </summary>
        [Description("Code expired")]
        CodeExpired = -2146434911,

        /// <summary>
        /// Code not supported.
        /// </summary>
        [Description("Code is not supported")]
        CodeNotSupported = -2146434910,

        /// <summary>
        /// Stolen check bucket is empty.
        /// </summary>
        [Description("Stolen check bucket is empty")]
        StolenCheckBucketEmpty = -2146434909,

        /// <summary>
        /// General database error
        /// </summary>
        [Description("Generic database error")]
        DatabaseError = -2146434816,

        /// <summary>
        /// Database internal error
        /// </summary>
        [Description("Internal database error")]
        DatabaseInternal = -2146434815,

        /// <summary>
        /// Database no permissions error
        /// </summary>
        [Description("Database permissions error")]
        DatabasePerm = -2146434814,

        /// <summary>
        /// Database opperation aborted
        /// </summary>
        [Description("Database aborted")]
        DatabaseAbort = -2146434813,

        /// <summary>
        /// Database operation is done on a busy database
        /// </summary>
        [Description("Database busy")]
        DatabaseBusy = -2146434812,

        /// <summary>
        /// Database locked
        /// </summary>
        [Description("Database locked")]
        DatabaseLocked = -2146434811,

        /// <summary>
        /// Datbase failed to allocate memory, most likelly extending the size of database does not fit in hard drive
        /// </summary>
        [Description("Database has no available memory")]
        DatabaseNoMemory = -2146434810,

        /// <summary>
        /// Database is read-only
        /// </summary>
        [Description("Database is read-only")]
        DatabaseReadOnly = -2146434809,

        /// <summary>
        /// Database interrupted by user
        /// </summary>
        [Description("Database interrupt error")]
        DatabaseInterrupt = -2146434808,

        /// <summary>
        /// Database I/O error
        /// </summary>
        [Description("Database IO error")]
        DatabaseIoError = -2146434807,

        /// <summary>
        /// Database file is corrupted 
        /// </summary>
        [Description("Database corrupt")]
        DatabaseCorrupt = -2146434806,

        /// <summary>
        /// Database is full
        /// </summary>
        [Description("Database full")]
        DatabaseFull = -2146434805,

        /// <summary>
        /// Database cannot be opened
        /// </summary>
        [Description("Cannot open database")]
        DatabaseCantOpen = -2146434804,

        /// <summary>
        /// Delete from buffer aborted because the database is empty. This error code was not used. Table widget is using instead CountAll() function
        /// </summary>
        [Description("Database empty")]
        DatabaseEmpty = -2146434803,

        /// <summary>
        /// Wrong format, database tables are not recognized. Used when open database from one version with another
        /// </summary>
        [Description("Database schema error")]
        DatabaseSchema = -2146434802,

        /// <summary>
        /// Database too big to fit in hard drive
        /// </summary>
        [Description("Database too big")]
        DatabaseTooBig = -2146434801,

        /// <summary>
        /// Database constraint error
        /// </summary>
        [Description("Database constraint error")]
        DatabaseConstraint = -2146434800,

        /// <summary>
        /// Database mixmatch
        /// </summary>
        [Description("Database mismatch")]
        DatabaseMismatch = -2146434799,

        /// <summary>
        /// Database lib is missused, wrong arguments, internal error of library
        /// </summary>
        [Description("Database misuse")]
        DatabaseMisuse = -2146434798,

        /// <summary>
        /// Database does not consider LFS (Large file support), Linux only, kernel without LFS support
        /// </summary>
        [Description("Database no LFS")]
        DatabaseNoLFS = -2146434797,

        /// <summary>
        /// Datbase authentication error, trial to encrypted database
        /// </summary>
        [Description("Database authentication error")]
        DatabaseAuth = -2146434796,

        /// <summary>
        /// Database format error, not used
        /// </summary>
        [Description("Database wrong format")]
        DatabaseFormat = -2146434795,

        /// <summary>
        /// Database value out of range
        /// </summary>
        [Description("Database value out of range")]
        DatabaseRange = -2146434794,

        /// <summary>
        /// Database is not a database, plain text or corrupted
        /// </summary>
        [Description("Database is not a database")]
        DatabaseNotADatabase = -2146434793,

        /// <summary>
        /// Property ID not supported
        /// </summary>
        [Description("Property ID not supported")]
        PropertyIdNotSupported = -2146434560,

        /// <summary>
        /// Property value out of range
        /// </summary>
        [Description("Property ID out of range")]
        PropertyIdOutOfRange = -2146434559,

        /// <summary>
        /// Property not found
        /// </summary>
        [Description("Property ID not found")]
        PropertyIdNotFound = -2146434558,

        /// <summary>
        /// Invalid data
        /// </summary>
        [Description("Invalid property data")]
        InvalidPropertyData = -2146434557,

        /// <summary>
        /// API not found
        /// </summary>
        [Description("API not found")]
        ApiNotFound = -2146434556,

        /// <summary>
        /// API function not found
        /// </summary>
        [Description("API function not found")]
        ApiFunctionNotFound = -2146434555,

        /// <summary>
        /// Function not found
        /// </summary>
        [Description("Function not found")]
        FunctionNotFound = -2146434554,

        /// <summary>
        /// Device not found
        /// </summary>
        [Description("Device not found")]
        DeviceNotFound = -2146434304,

        /// <summary>
        /// Connection not supported connection_line
        /// </summary>
        [Description("Connection type is not supported")]
        NotSupportedConnectionType = -2146434303,

        /// <summary>
        /// Connection busy
        /// </summary>
        [Description("Connection is busy")]
        ConnectionBusy = -2146434302,

        /// <summary>
        /// Connection lost 
        /// </summary>
        [Description("Connection to device lost")]
        ConnectionLost = -2146434301,

        /// <summary>
        /// Connection failed 
        /// </summary>
        [Description("Connection to device failed")]
        ConnectionFailed = -2146434300,

        /// <summary>
        /// Device is locked
        /// </summary>
        [Description("Device is locked")]
        DeviceLocked = -2146434299,

        /// <summary>
        /// Device returned unknown error
        /// </summary>
        [Description("Device returned unknown error")]
        DeviceUnknownError = -2146434298,

        /// <summary>
        /// Device is not responding or does not respond in time
        /// </summary>
        [Description("Device is not responding")]
        DeviceNotResponding = -2146434297,

        /// <summary>
        /// No SIM card
        /// </summary>
        [Description("No SIM card")]
        DeviceNoSimCard = -2146434296,

        /// <summary>
        /// No permissions
        /// </summary>
        [Description("No permission")]
        DeviceNoPermissions = -2146434295,

        /// <summary>
        /// Failed to confirm UI dialogue on device 
        /// </summary>
        [Description("Device UI confirmation failed")]
        DeviceUiActionFailed = -2146434294,

        /// <summary>
        /// Neet to confirm on device to trust
        /// </summary>
        [Description("Device trust confirm needed")]
        DeviceTrustConfirmNeeded = -2146434293,

        /// <summary>
        /// Device not ready
        /// </summary>
        [Description("Device not ready")]
        DeviceNotReady = -2146434292,

        /// <summary>
        /// Device not activated
        /// </summary>
        [Description("Device is not activated")]
        DeviceNotActivated = -2146434291,

        /// <summary>
        /// Device setup is not completed
        /// </summary>
        [Description("Unable to backup until setup is finished")]
        DeviceSetupNotFinished = -2146434290,

        /// <summary>
        /// Device is reserved by other process on device side.
        /// </summary>
        [Description("Device is reserved")]
        DeviceReserved = -2146434289,

        /// <summary>
        /// Battery level is too low.
        /// </summary>
        [Description("Battery Level too low")]
        DeviceBatteryLevelTooLow = -2146434288,

        /// <summary>
        /// Device has already been activated.
        /// </summary>
        [Description("Device is already activated")]
        DeviceAlreadyActivated = -2146434287,

        /// <summary>
        /// SIM card is pin locked.
        /// </summary>
        [Description("SIM card is pin locked")]
        DeviceSimPinLocked = -2146434286,

        /// <summary>
        /// Adb install was rejected, need to check "install via usb" option on device.
        /// </summary>
        [Description("Adb install rejected, check 'Install via USB' option")]
        DeviceAdbInstallRejected = -2146434285,

        /// <summary>
        /// Device does not have GSM feature and stolen check cannot be done.
        /// </summary>
        [Description("Device is missing GSM feature, stolen check can not be done")]
        DeviceStolenCheckNotSupported = -2146434284,

        /// <summary>
        /// Storage full.
        /// </summary>
        [Description("Storage full")]
        StorageFull = -2146434048,

        /// <summary>
        /// Memory full.
        /// </summary>
        [Description("Memory full")]
        MemoryFull = -2146434047,

        /// <summary>
        /// Opening file failed.
        /// </summary>
        [Description("File opening failed")]
        FileOpeningFailed = -2146434046,

        /// <summary>
        /// No permisson to open file.
        /// </summary>
        [Description("No permission to open file")]
        FileNoPermissions = -2146434045,

        /// <summary>
        /// File not found.
        /// </summary>
        [Description("File not found")]
        FileNotFound = -2146434044,

        /// <summary>
        /// Folder not found.
        /// </summary>
        [Description("Folder not found")]
        FolderNotFound = -2146434043,

        /// <summary>
        /// Path too long.
        /// </summary>
        [Description("Path too long")]
        FolderPathTooLong = -2146434042,

        /// <summary>
        /// File name too long.
        /// </summary>
        [Description("File name too long")]
        FileNameTooLong = -2146434041,

        /// <summary>
        /// Invalid file name.
        /// </summary>
        [Description("Invalid file name")]
        InvalidFileName = -2146434040,

        /// <summary>
        /// Invalid folder name.
        /// </summary>
        [Description("Invalid folder name")]
        InvalidFolderName = -2146434039,

        /// <summary>
        /// Writing to file failed.
        /// </summary>
        [Description("Writing to file failed")]
        FileWritingFailed = -2146434038,

        /// <summary>
        /// Folder is not empty.
        /// </summary>
        [Description("Folder is not empty")]
        FolderNotEmpty = -2146434037,

        /// <summary>
        /// File is busy.
        /// </summary>
        [Description("File is busy")]
        FileBusy = -2146434036,

        /// <summary>
        /// Storage is read-only.
        /// </summary>
        [Description("Storage is read only")]
        StorageReadOnly = -2146434035,

        /// <summary>
        /// Folder creation failed.
        /// </summary>
        [Description("Folder creation failed")]
        FolderCreationFailed = -2146434034,

        /// <summary>
        /// File deletion failed.
        /// </summary>
        [Description("File deletion failed")]
        FileDeletionFailed = -2146434033,

        /// <summary>
        /// File renaming failed.
        /// </summary>
        [Description("File renaming failed")]
        FileRenamedFailed = -2146434032,

        /// <summary>
        /// PC storage is full (Used by the DI library)
        /// </summary>
        [Description("PC Storage full")]
        PcStorageFull = -2146434031,

        /// <summary>
        /// Invalid file data
        /// </summary>
        [Description("Invalid file data")]
        InvalidFileData = -2146434030,

        /// <summary>
        /// Reading from file failed
        /// </summary>
        [Description("File reading failed")]
        FileReadingFailed = -2146434029,
        // Device informaion error codes - end

        // Device Installer error codes - start
        /// <summary>
        /// Failed to start a device's installer
        /// </summary>
        [Description("Can not start Device's installer")]
        DeviceInstallerBusy = -2146433792,

        /// <summary>
        /// User cancelled the operation
        /// </summary>
        [Description("User cancelled the operation")]
        DeviceInstallerUserCanceled = -2146433791,

        /// <summary>
        /// File is corrupted
        /// </summary>
        [Description("File is corrupted")]
        DeviceInstallerFileCorrupted = -2146433790,

        /// <summary>
        /// Insufficient free memory in the drive to perform the operation
        /// </summary>
        [Description("Insufficient free memory in the drive to perform the operation")]
        DeviceInstallerInsufficientMemory = -2146433789,

        /// <summary>
        /// Installation of the package is not supported
        /// </summary>
        [Description("Installation of the package is not supported")]
        DeviceInstallerPackageNotSupported = -2146433788,

        /// <summary>
        /// Package cannot be installed due to security error
        /// </summary>
        [Description("Package cannot be installed due to security error")]
        DeviceInstallerSecurityError = -2146433787,

        /// <summary>
        /// Package cannot be installed due to missing dependency
        /// </summary>
        [Description("Package cannot be installed due to missing dependency")]
        DeviceInstallerMissingDependency = -2146433786,

        /// <summary>
        /// Mandatory file is in use and prevents the operation
        /// </summary>
        [Description("Mandatory file is in use and prevents the operation")]
        DeviceInstallerFileInUse = -2146433785,

        /// <summary>
        ///  Unknown error 
        /// </summary>
        [Description("Unknown error")]
        DeviceInstallerGeneralError = -2146433784,

        /// <summary>
        /// The package has no rights to perform the operation
        /// </summary>
        [Description("The package has no rights to perform the operation")]
        DeviceInstallerNoRights = -2146433783,

        /// <summary>
        /// Indicates that network failure aborted the operation
        /// </summary>
        [Description("Indicates that network failure aborted the operation")]
        DeviceInstallerNetworkFailure = -2146433782,

        /// <summary>
        /// Target location of package is not accessible
        /// </summary>
        [Description("Target location of package is not accessible")]
        DeviceInstallerAccessDenied = -2146433781,

        /// <summary>
        /// The package is an invalid upgrade
        /// </summary>
        [Description("The package is an invalid upgrade")]
        DeviceInstallerUpgradeError = -2146433780,

        /// <summary>
        /// Application failed to uninstall
        /// </summary>
        [Description("Application failed to uninstall")]
        DeviceInstallerUninstallFailed = -2146433779,

        /// <summary>
        /// ApplicationId in the .sis/.sisx file is wrong
        /// </summary>
        [Description("Invalid Application Uuid")]
        DeviceInstallerInvalidAppId = -2146433778,

        /// <summary>
        /// Application cannot be uninstalled
        /// </summary>
        [Description("Application cannot be uninstalled")]
        DeviceInstallerUninstallableApplication = -2146433777,

        /// <summary>
        /// User action is needed to finish the installation
        /// </summary>
        [Description("User action is needed to finish the installation")]
        DeviceInstallerUserActionNeeded = -2146433776,

        /// <summary>
        /// No SD card inserted without SD card and application tries to install on SD card
        /// </summary>
        [Description("No SD card inserted")]
        DeviceInstallerNoSdCardInserted = -2146433775,

        /// <summary>
        /// Different SD card inserted. Application was installed to SD card that is not inserted to device
        /// </summary>
        [Description("Wrong SD card insterted")]
        DeviceInstallerWrongSdCardInserted = -2146433774,

        /// <summary>
        /// Installing an app that came with a Try/Buy license, the installer could not install the trial license via the LKM service
        /// </summary>
        [Description("While installing an app that came with a Try/Buy license, the installer could not install the license via the LKM service")]
        DeviceInstallerLkmError = -2146433773,

        /// <summary>
        /// No credentials set to WMDRM, use file mode or not supported. 
        /// </summary>
        [Description("No WM DRM credentials set to device")]
        DrmNoCredentialsSet = -2146433536,

        /// <summary>
        /// Mobile forword locked (MFL) content is fired for sending while there is no license on target device.
        /// </summary>
        [Description("No license during DRM-protected file transfer")]
        DrmNoLicense = -2146433535,

        /// <summary>
        /// Cannot send message because device message center settings are not defined
        /// </summary>
        [Description("Cannot send message because device message center settings are not defined")]
        DeviceMessageCenterUndefined = -2146433280,

        /// <summary>
        /// Device UI is not in idle mode (on Android UI screen is active)
        /// </summary>
        [Description("Device UI is not in idle mode")]
        DeviceUiNotIdle = -2146433024,

        /// <summary>
        /// Device could not sync in defined timeout
        /// </summary>
        [Description("Not synchronized")]
        DeviceNotSynchronized = -2146433023,

        /// <summary>
        /// Device rejected an item to be installed (missing dependency or something similar) 
        /// </summary>
        [Description("Device rejected an item")]
        DeviceItemRejected = -2146433022,
        // Device Installer error code - end

        /// <summary>
        /// No network
        /// </summary>
        [Description("No network")]
        NotworkNotAvailable = -2146432256,

        /// <summary>
        /// Invalid network settings
        /// </summary>
        [Description("Invalid network settings")]
        InvalidNetworkSettings = -2146432255,

        /// <summary>
        /// Invalid HTTP request
        /// </summary>
        [Description("Invalid HTTP request")]
        InvalidHttpRequest = -2146432254,

        /// <summary>
        /// HTTP request failed
        /// </summary>
        [Description("HTTP request failed")]
        HttpRequestFailed = -2146432253,

        /// <summary>
        /// Flicker invalid file signature. This value sits one above HttpRequestFailed
        /// (-2146432253), inside the network block. Values stored or received as plain integers map
        /// back to members by number alone, so renumbering any member here changes which name and
        /// description an existing record shows.
        /// </summary>
        [Description("Flicker invalid file signature")]
        FlickerInvalidSignature = -2146432252,

        /// <summary>
        /// Flicker hash procedure failed. It follows the previous member by one (-2146432252 + 1 =
        /// -2146432251). The Description text stays as written, since any lookup that reads the
        /// attribute returns it unchanged.
        /// </summary>
        [Description("Flicker hash proceedure failed")]
        FlickerHashProcFailed = -2146432251,

        /// <summary>
        /// Flicker connection error. This is separate from ConnectionFailed and
        /// NetworkConnectionRefused. A caller that groups connection problems has to list this
        /// value on its own, because the numbers do not share a common prefix that a range check
        /// could use.
        /// </summary>
        [Description("Flicker connection error")]
        FlickerConnectionError = -2146432250,

        /// <summary>
        /// Flicker user authentication failed. This is distinct from NetworkAuthenticationRequired
        /// (-2146432225), which lies later in the same block.
        /// </summary>
        [Description("Flicker user authentication failed")]
        FlickerUserAuthFailed = -2146432249,

        /// <summary>
        /// Flicker invalid user information. It is one step above FlickerUserAuthFailed
        /// (-2146432249 + 1 = -2146432248).
        /// </summary>
        [Description("Flicker invalid user information")]
        FlickerInvalidUserInfo = -2146432248,

        /// <summary>
        /// Flicker unable to get user information.
        /// </summary>
        [Description("Flicker unable to get user information")]
        FlickerGetUserInfoFailed = -2146432247,

        /// <summary>
        /// Flicker token no longer valid. The member name says validity failed, while the
        /// Description reports expiry of the token. Both are kept as they stand, and only the
        /// Description is meant for display.
        /// </summary>
        [Description("Flicker token no longer valid")]
        FlickerTokenValidityFailed = -2146432246,

        /// <summary>
        /// Flicker unable to get media size. The member name is plural (MediaSizes) and the
        /// Description is singular. Code that compares names as strings must use the member name
        /// exactly.
        /// </summary>
        [Description("Flicker unable to get media size")]
        FlickerGetMediaSizesFailed = -2146432245,

        /// <summary>
        /// Flicker invalid media ID.
        /// </summary>
        [Description("Flicker invalid media ID")]
        FlickerInvalidMediaId = -2146432244,

        /// <summary>
        /// Flicker user exceeded video upload limit. This is the last Flicker member (-2146432243).
        /// NetworkConnectionRefused follows directly at -2146432242, so a new Flicker code cannot
        /// be placed here without taking a number already in use. The enum would still compile with
        /// a duplicate value, but two names would then share one number and the lookup would become
        /// ambiguous.
        /// </summary>
        [Description("Flicker user exeeded video upload limit")]
        FlickerUserExceededVideoUploadLimit = -2146432243,

        /// <summary>
        /// Connection refused
        /// </summary>
        [Description("Connection refused")]
        NetworkConnectionRefused = -2146432242,

        /// <summary>
        /// Remote host closed
        /// </summary>
        [Description("Remote host closed")]
        NetworkRemoteHostClosed = -2146432241,

        /// <summary>
        /// Host not found
        /// </summary>
        [Description("Host not found")]
        NetworkHostNotFound = -2146432240,

        /// <summary>
        /// Network time-out
        /// </summary>
        [Description("Network operation timed out ")]
        NetworkTimeout = -2146432239,

        /// <summary>
        /// Network operation aborted
        /// </summary>
        [Description("Network operation cancelled")]
        NetworkOperationCanceled = -2146432238,

        /// <summary>
        /// Network ssl handshake failed
        /// </summary>
        [Description("SSL handshake failed")]
        NetworkSslHandshakeFailed = -2146432237,

        /// <summary>
        /// Network temporay failure
        /// </summary>
        [Description("Temporary network failure")]
        NetworkTemporaryFailure = -2146432236,

        /// <summary>
        /// Network unknown error
        /// </summary>
        [Description("Unknown network error")]
        NetworkUnknown = -2146432235,

        /// <summary>
        /// Proxy connection refused
        /// </summary>
        [Description("Proxy refused connection")]
        NetworkProxyConnectionRefused = -2146432234,

        /// <summary>
        /// Proxy connection closed
        /// </summary>
        [Description("Proxy connection closed")]
        NetworkProxyConnectionClosed = -2146432233,

        /// <summary>
        /// Proxy not found
        /// </summary>
        [Description("Proxy not found")]
        NetworkProxyNotFound = -2146432232,

        /// <summary>
        /// Proxy timeout
        /// </summary>
        [Description("Proxy timeout")]
        NetworkProxyTimeout = -2146432231,

        /// <summary>
        /// Proxy authentication required
        /// </summary>
        [Description("Proxy authentication required")]
        NetworkProxyAuthenticationRequired = -2146432230,

        /// <summary>
        /// Network unknown proxy errors
        /// </summary>
        [Description("Unknown proxy error")]
        NetworkUnknownProxyError = -2146432229,

        /// <summary>
        /// Network content access error
        /// </summary>
        [Description("Network content access")]
        NetworkContentAccess = -2146432228,

        /// <summary>
        /// Network content operation not permitted
        /// </summary>
        [Description("Content operation not permitted")]
        NetworkContentOperationNotPermitted = -2146432227,

        /// <summary>
        /// Network content not found
        /// </summary>
        [Description("Content not found")]
        NetworkContentNotFound = -2146432226,

        /// <summary>
        /// Network authentication required
        /// </summary>
        [Description("Netwokr authentication required")]
        NetworkAuthenticationRequired = -2146432225,

        /// <summary>
        /// Network content resend
        /// </summary>
        [Description("Content resend")]
        NetworkContentResend = -2146432224,

        /// <summary>
        /// Network unknown content
        /// </summary>
        [Description("Unknown content error")]
        NetworkUnknownContentError = -2146432223,

        /// <summary>
        /// Network protocol, unknown
        /// </summary>
        [Description("Network protocol unknown error")]
        NetworkProtocolUnknown = -2146432222,

        /// <summary>
        /// Network protocol, invalid operation
        /// </summary>
        [Description("Network protocol invalid operation")]
        NetworkProtocolInvalidOperation = -2146432221,

        /// <summary>
        /// Network protocol failure
        /// </summary>
        [Description("Network protocol failure")]
        NetworkProtocolFailure = -2146432220,

        /// <summary>
        /// Network operation failured, probable cause network congestion, retry recommended
        /// </summary>
        [Description("Network operation failure, retry recommended")]
        NetworkOperationFailureRetry = -2146432219,

        /// <summary>
        /// Network, 2FA authentication, need to authenticate on other device
        /// </summary>
        [Description("2FA authentication ongoing")]
        Network2FaAuthentication = -2146432218,

        /// <summary>
        /// External component missing
        /// </summary>
        [Description("External application is missing")]
        ExternalApplicationMissing = -2146431232,

        /// <summary>
        /// iOS power on device that has Find My iPhone still on
        /// </summary>
        [Description("Find my iPhone is on")]
        IosFindMyiPhoneWasOn = -2146431231,

        /// <summary>
        /// iOS Apple ID credentials needed
        /// </summary>
        [Description("Apple ID Credentials needed")]
        AppleIdCredentialsNeeded = -2146431230,

        /// <summary>
        /// iOS restore roll back
        /// </summary>
        [Description("Restore rollback")]
        IosRestoreRollback = -2146431229,

        /// <summary>
        /// No backup or restore allowed with MDM
        /// </summary>
        [Description("MDM backup/restore not allowed")]
        IosMdmBackupRestoreNotAllowed = -2146431228,

        /// <summary>
        /// MDM restrictions are presence
        /// </summary>
        [Description("MDM restricted")]
        IosMdmRestricted = -2146431227,

        // Service error code - start
        /// <summary>
        /// Windows, install package failed
        /// </summary>
        [Description("Install package failed")]
        ServiceInstallPackageFailed = -2146430976,

        /// <summary>
        /// Windows, update product failed
        /// </summary>
        [Description("Update product failed")]
        ServiceUpdateProductFailed = -2146430975,

        /// <summary>
        /// Windows, update ImagePath of the service failed
        /// </summary>
        [Description("Image path update failed")]
        ServiceImagePathUpdateFailed = -2146430974,

        /// <summary>
        /// Windows, exception for host and sevice access adding failed
        /// </summary>
        [Description("Firewall exception adding failed")]
        ServiceFileExceptionFailure = -2146430973,
        // Service error code - end

        // Erase error codes - start
        /// <summary>
        /// Generic operation failures. Review logs
        /// </summary>
        [Description("Erasing of device failed")]
        EraserOperationFailure = -2146432768,

        /// <summary>
        /// USB mass storage mounted error. Please try again.
        /// </summary>
        [Description("USB mass storage mount detected")]
        EraserUsbMassStorageMountDetected = -2146432767,

        /// <summary>
        /// Detailed device info is not available. Operation aborted. Please try again
        /// </summary>
        [Description("Eraser was not able to read detailed device info")]
        EraserCannotReadDetailedDeviceInfo = -2146432766,

        /// <summary>
        /// Generic error, but operation aborted so device is not overwritten. Please check logs. If required contact your supervisor
        /// </summary>
        [Description("Eraser was not able to overwrite")]
        EraserOverwriteFailed = -2146432765,

        /// <summary>
        /// Eraser overwrite operation aborted due to stolen check warning. Ensure correct erasing
        /// </summary>
        [Description("Eraser was not able to overwrite, because of stolen check warning")]
        EraserDeviceStolenWarning = -2146432764,

        /// <summary>
        /// Eraser overwrite operation aborted because device was reported stolen
        /// </summary>
        [Description("Eraser was not able to overwrite, because device reported stolen")]
        EraserDeviceStolen = -2146432763,

        // Android 
        /// <summary>
        /// Android eraser initialization failure or device type detection failure
        /// </summary>
        [Description("Android eraser initialization failure or device type detection failure")]
        EraserAndroidNoDeviceTypeAvailable = -2146432717,

        /// <summary>
        /// Processing rooted Android devices is not enabled in EraserConfig.xml
        /// </summary>
        [Description("Processing rooted Android devices is not enabled")]
        EraserAndroidProcessingRootedDevicesNotEnabled = -2146432716,

        /// <summary>
        /// Granting privileged access to Android device failed
        /// </summary>
        [Description("Granting privileged access to Android device failed")]
        EraserAndroidGrantingPrivilegedAccessFailure = -2146432715,

        /// <summary>
        /// Could not clean user data from Android user partition with privileged access
        /// </summary>
        [Description("Cannot clean Android device data before overwrite")]
        EraserAndroidCannotDeleteData = -2146432714,

        /// <summary>
        /// Android erasure script is not finished with privileged access
        /// </summary>
        [Description("Android erasure script is not finished with privileged access")]
        EraserAndroidScriptNotRunWithPrivilegedAccess = -2146432713,

        /// <summary>
        /// Setting Android device administrator activation was failed
        /// </summary>
        [Description("Setting Android device administrator activation was failed")]
        EraserAndroidAdministratorActivationFailed = -2146432712,

        /// <summary>
        /// Android device erasure storage media mount count mismatch
        /// </summary>
        [Description("Android device erasure report has storage count mismatch")]
        EraserAndroidExternalStorageCountMismatch = -2146432711,

        /// <summary>
        /// Android device factory reset has failed
        /// </summary>
        [Description("Android device factory reset has failed")]
        EraserAndroidFactoryResetFailed = -2146432710,

        /// <summary>
        /// Generating Android delete script has failed
        /// </summary>
        [Description("Android device factory reset has failed")]
        EraserAndroidGeneratingDeleteScriptFailed = -2146432709,

        /// <summary>
        /// Android eraser client installation failed because device has no disc space available
        /// </summary>
        [Description("Android eraser client installation failed no disc space available")]
        EraserAndroidInstallFailedInsufficientStorage = -2146432708,

        /// <summary>
        /// Android eraser client installation failed
        /// </summary>
        [Description("Android eraser client installation failed")]
        EraserAndroidInstallFailed = -2146432707,

        /// <summary>
        /// Unable to set device owner for Android eraser client
        /// </summary>
        [Description("Unable to set device owner for Android eraser client")]
        EraserAndroidDeviceOwnerAlreadyProvisioned = -2146432706,

        /// <summary>
        /// ADB cannot access Android device
        /// </summary>
        [Description("ADB cannot access device")]
        EraserAndroidAdbCannotAccessDevice = -2146432705,

        /// <summary>
        ///  iOS errors
        /// </summary>
        [Description("Downloading iOS image failed")]
        EraserIosImageDownloadFailed = -2146432618,

        /// <summary>
        /// iOS restore process has failed
        /// </summary>
        [Description("iOS restore process has failed")]
        EraserIosRestoreProcessFailed = -2146432617,

        /// <summary>
        /// iOS restore process has failed, missing temporary directory
        /// </summary>
        [Description("iOS restore process has failed, missing temporary directory")]
        EraserIosNoTemporaryDirectoryFailed = -2146432616,

        /// <summary>
        /// iOS restore process has failed, connectivity issues during flash
        /// </summary>
        [Description("iOS restore process has failed, connectivity issues during flash")]
        EraserIosUsbConnectivityIssueDuringFlashing = -2146432615,        

        /// <summary>
        /// iOS restore process has failed, itunes restore needed
        /// </summary>
        [Description("iOS restore process has failed, itunes restore needed")]
        EraserIosAsrErrorITunesRestoreNeeded = -2146432608,

        /// <summary>
        /// iOS restore process has failed, itunes restore needed
        /// </summary>
        [Description("iOS restore process has failed, itunes restore needed")]
        EraserIosBasebandErrorITunesRestoreNeeded = -2146432607,

        /// <summary>
        /// iOS restore process has failed, BEC sending error
        /// </summary>
        [Description("iOS restore process has failed, BEC sending error")]
        EraserIosIBecSendingError = -2146432606,

        /// <summary>
        /// iOS restore process has failed, device detection issue
        /// </summary>
        [Description("iOS restore process has failed, device detection issue")]
        EraserIosDeviceDetectionError = -2146432605,

        /// <summary>
        /// iOS restore process has failed, timeout triggered
        /// </summary>
        [Description("iOS restore process has failed, timeout triggered")]
        EraserIosIDeviceRestoreTimeoutTriggered = -2146432604,

        /// <summary>
        /// iOS restore process has failed, device detection issue
        /// </summary>
        [Description("iOS restore process has failed, device detection issue")]
        EraserIosIDeviceRestoreDeviceDetectionError = -2146432603,

        /// <summary>
        /// iOS restore process has failed, TSS error
        /// </summary>
        [Description("iOS restore process has failed, TSS error")]
        EraserIosIDeviceRestoreTssError = -2146432602,

        // Windows specific errors codes 
        /// <summary>
        /// Windows flash process has failed
        /// </summary>
        [Description("WP flash process has failed")]
        EraserWpFlashFailure = -2146432592,

        /// <summary>
        /// Detected normal WP device erasure (blocked by emergency mode)
        /// </summary>
        [Description("Detected WP device erasure blocked by emergency mode")]
        EraserWpUseWdrtTool = -2146432591,
        // Erase error codes - end

        // Software update error codes - start
        /// <summary>
        /// Android UI has been delected to ask user action
        /// </summary>
        [Description("Android System Update UI launched")]
        SwupdateAndroidSystem = -2146432576,

        /// <summary>
        /// Android UI has been delected to ask user action
        /// </summary>
        [Description("Android System Update download started")]
        SwupdateAndroidDownloadStarted = -2146432575,

        /// <summary>
        /// WiFi settings are missing in Android device
        /// </summary>
        [Description("Wi-Fi settings missing")]
        SwupdateAndroidWifiSettingsMissing = -2146432574,

        /// <summary>
        /// WiFi could not be enabled in Android device
        /// </summary>
        [Description("Cannot enable Wi-Fi in Android device")]
        SwupdateAndroidWifiNotEnabled = -2146432573,

        /// <summary>
        /// WiFi could not be connected to Access Point in Android device
        /// </summary>
        [Description("Cannot connect to Wi-Fi access point in Android device")]
        SwupdateAndroidWifiNotConnected = -2146432572,
        
        /// <summary>
        /// WiFi connected, but no internet connection in Android device
        /// </summary>
        [Description("No internet connection through WiFi in Android device")]
        SwupdateAndroidWifiInternetFailed = -2146432571,
        // Software update error codes - end

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = -1,
    }
}
