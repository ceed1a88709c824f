/*
 * Numeric codes for the verify and on-the-fly test features: outcome statuses, kinds of check,
 * verify modes and kinds of test case, each declared over int with explicit values. Many members
 * carry a DescriptionAttribute with short display text. Several of those texts repeat across
 * members, so a text cannot be turned back into a single member. In ElvivexVerifyStatus every
 * failure outcome has the 0x8000 bit set. ElvivexTestCaseType groups tests by hex ranges, followed
 * by a separate decimal block for verify checks.
 */
using Newtonsoft.Json;
using System;

namespace QueryToolModels
{
    /// <summary>
    /// Outcome of a verify check or on-the-fly test. Unknown, Passed and Unexecuted are small
    /// values. Every outcome from NotSupported to DeviceIMEINeeded has the 0x8000 bit set, e.g.
    /// DeviceRooted 0x800A &amp; 0x8000 = 0x8000. The enum has no Flags attribute, so ToString on a
    /// value that matches no member prints the bare number.
    /// </summary>
    public enum ElvivexVerifyStatus : int
    {
        /// <summary>
        /// Zero, so a default or unset field of this type reads as Unknown.
        /// </summary>
        Unknown = 0,
        
        // OTF Tests statuses
        Passed = 1,
        Unexecuted = 3,
        /// <summary>
        /// Lowest code with the 0x8000 bit; its remaining bits give 1, and the following failure
        /// codes count up by one to 0x15 on DeviceIMEINeeded.
        /// </summary>
        [System.ComponentModel.Description("Not supported")]
        NotSupported = 0x8001,

        //Verify checks
        [System.ComponentModel.Description("Enabled")]
        LockCodeEnabled = 0x8002,
        /// <summary>
        /// Same "Inserted" text as SIMCardInserted, and "Enabled" is shared by LockCodeEnabled,
        /// DeviceProtectionEnabled and FindMyiPhoneEnabled, so display text alone does not identify
        /// a status.
        /// </summary>
        [System.ComponentModel.Description("Inserted")]
        MemoryCardInserted = 0x8003,
        [System.ComponentModel.Description("Inserted")]
        SIMCardInserted = 0x8004,
        [System.ComponentModel.Description("Enabled")]
        DeviceProtectionEnabled = 0x8005,
        [System.ComponentModel.Description("Enabled")]
        FindMyiPhoneEnabled = 0x8006,
        [System.ComponentModel.Description("Stolen")]
        DeviceStolen = 0x8007,
        [System.ComponentModel.Description("Accounts found")]
        AccountsFound = 0x8008,
        /// <summary>
        /// Shares the "Stolen" text with DeviceStolen at 0x8007; only the number tells the two
        /// apart.
        /// </summary>
        [System.ComponentModel.Description("Stolen")]
        DeviceStolenWarning = 0x8009,
        [System.ComponentModel.Description("Rooted")]
        DeviceRooted = 0x800A,
        [System.ComponentModel.Description("Xiaomi account")]
        XiaomiMiAccountEnabled = 0x800B,
        [System.ComponentModel.Description("Samsung account")]
        SamsungAccountEnabled = 0x800C,

        /// <summary>
        /// A test value rather than an outcome: and-ing a status with it gives 0x8000 for every
        /// failure code here and 0 for Unknown, Passed and Unexecuted. Because it is itself a
        /// member, Enum.GetValues returns it along with the statuses, and it has no description.
        /// </summary>
        FailedMask = 0x8000,

        /// <summary>
        /// The sequence runs on from 0x800C, so the mask's place in the list changes no value.
        /// </summary>
        [System.ComponentModel.Description("Carrier locked")]
        DeviceCarrierLocked = 0x800D,
        [System.ComponentModel.Description("Not genuine")]
        DeviceIsNotGenuine = 0x800E,
        [System.ComponentModel.Description("eSIM activated")]
        DeviceEsimActivated = 0x800F,
        /// <summary>
        /// Shares the "Not genuine" text with DeviceIsNotGenuine at 0x800E.
        /// </summary>
        [System.ComponentModel.Description("Not genuine")]
        DeviceBatteryNotGenuine = 0x8010,
        [System.ComponentModel.Description("Check failed")]
        StolenCheckFailure = 0x8011,
        [System.ComponentModel.Description("MDM profile needed")]
        MDMProfileInstallNeeded = 0x8012,
        [System.ComponentModel.Description("Expired")]
        WarrantyPeriodOver = 0x8013,

        [System.ComponentModel.Description("DEP enabled")]
        DeviceDepEnabled = 0x8014,
        [System.ComponentModel.Description("IMEI needed")]
        DeviceIMEINeeded = 0x8015
    }

    /// <summary>
    /// Kinds of verify check, paired with a ElvivexVerifyStatus outcome. Values are stored numbers,
    /// so existing members must keep their values.
    /// </summary>
    public enum ElvivexVerifyCheckType : int
    {
        /// <summary>
        /// Zero, so an unset check type reads as Unknown; the numbered kinds run from 1 to 14 with
        /// no gaps.
        /// </summary>
        Unknown = 0,
        [System.ComponentModel.Description("Lock code")]
        LockCode = 1,
        [System.ComponentModel.Description("SD card check")]
        MemoryCard = 2,
        [System.ComponentModel.Description("SIM check")]
        SIMCard = 3,
        [System.ComponentModel.Description("Device protection")]
        DeviceProtection = 4,
        [System.ComponentModel.Description("Find My iPhone")]
        FindMyiPhone = 5,
        [System.ComponentModel.Description("Stolen check")]
        StolenCheck = 6,
        [System.ComponentModel.Description("Accounts")]
        Accounts = 7,
        [System.ComponentModel.Description("Root check")]
        RootedDevice = 8,
        [System.ComponentModel.Description("Carrier Locked")]
        CarrierLocked = 9,
        [System.ComponentModel.Description("Genuine")]
        Genuiness = 10,
        [System.ComponentModel.Description("Battery")]
        BatteryGenuiness = 11,
        [System.ComponentModel.Description("eSIM")]
        eSIM = 12,
        [System.ComponentModel.Description("Warranty")]
        Warranty = 13,
        [System.ComponentModel.Description("DEP")]
        Dep = 14,
    }

    /// <summary>
    /// OTF's description text is "OnTheFly"; Mobile carries no description, only its name.
    /// </summary>
    public enum ElvivexVerifyType : int
    {
        Unknown = 0,
        Mobile = 1,
        [System.ComponentModel.Description("OnTheFly")]
        OTF = 2
    }

    /// <summary>
    /// Zero is General, so an unset field reads as a general test, not an unknown one. Tests are
    /// grouped by the high hex digit, value / 16: audio 0x1, cameras 0x2, display 0x3, buttons 0x4,
    /// communication 0x5, sensors 0x6, ports 0x7, software 0x8, battery 0x9, condition 0xA,
    /// accessories 0xB, speed 0xC, chipsets 0xD. For example, RearCameraAutoFocus 0x23 = 35, and 35
    /// / 16 = 2.
    /// </summary>
    public enum ElvivexTestCaseType : int
    {
        General = 0,
        /// <summary>
        /// Same "Stolen check" text as ElvivexVerifyCheckType.StolenCheck, but the values differ (1
        /// here, 6 there), so casting a number between the two enums does not keep its meaning.
        /// </summary>
        [System.ComponentModel.Description("Stolen check")]
        StolenCheck = 1, // FindMyPhone, IMEI check
        [System.ComponentModel.Description("Rooted check")]
        RootedCheck = 2, // Android rooting, iOS jailbreak
        [System.ComponentModel.Description("General auto")]
        GeneralAuto = 3, // Verify test
        [System.ComponentModel.Description("General manual")]
        GeneralManual = 4, // Test OTF
        [System.ComponentModel.Description("Warranty bit")]
        WarrantyBit = 5,
        [System.ComponentModel.Description("Device status")]
        DeviceStatus = 6,
        [System.ComponentModel.Description("Find My iPhone")]
        FindMyIphone = 7, // FindMyPhone alias
        /// <summary>
        /// Carries the same "Rooted check" text as RootedCheck, so that description maps back to
        /// two values, 2 and 8.
        /// </summary>
        [System.ComponentModel.Description("Rooted check")]
        Chip = 8, // Alias for RootedCheck
        [System.ComponentModel.Description("User accounts")]
        UserAccounts = 9, // DEP

        /// <summary>
        /// Members without a description, such as Speaker, Flash or GPS, carry only their name.
        /// </summary>
        Speaker = 0x10, // 16
        Microphone = 0x11, // 17
        [System.ComponentModel.Description("Phone speaker")]
        PhoneSpeaker = 0x12, // 18
        [System.ComponentModel.Description("Record and play")]
        RecordAndPlay = 0x13, // 19

        [System.ComponentModel.Description("Front camera")]
        FrontCamera = 0x20, // 32
        [System.ComponentModel.Description("Rear camera")]
        RearCamera = 0x21, // 33
        [System.ComponentModel.Description("Front camera auto focus")]
        FrontCameraAutoFocus = 0x22, // 34
        [System.ComponentModel.Description("Rear camera auto focus")]
        RearCameraAutoFocus = 0x23, // 35
        Flash = 0x24, // 36
        [System.ComponentModel.Description("Front camera video")]
        FrontCameraVideo = 0x25, // 37
        [System.ComponentModel.Description("Rear camera video")]
        RearCameraVideo = 0x26, // 38

        [System.ComponentModel.Description("Display multitouch")]
        DisplayMultitouch = 0x30, // 48
        [System.ComponentModel.Description("Display touch")]
        DisplayTouch = 0x31, // 49
        [System.ComponentModel.Description("Display colors")]
        DisplayColors = 0x32, // 50
        [System.ComponentModel.Description("Display bad pixels")]
        DisplayBadPixels = 0x33, // 51
        [System.ComponentModel.Description("Display force touch")]
        DisplayForceTouch = 0x34, // 52
        [System.ComponentModel.Description("Display screen burns")]
        DisplayScreenBurns = 0x35, // 53
        [System.ComponentModel.Description("Display pinch")]
        DisplayPinch = 0x36, // 54

        [System.ComponentModel.Description("Back button")]
        ButtonBack = 0x40, // 64
        [System.ComponentModel.Description("Volume up button")]
        ButtonVolumeUp = 0x41, // 65
        [System.ComponentModel.Description("Volume down button")]
        ButtonVolumeDown = 0x42, // 66
        [System.ComponentModel.Description("Mute button")]
        ButtonMute = 0x43, // 67
        [System.ComponentModel.Description("Menu button")]
        ButtonMenu = 0x44, // 68
        [System.ComponentModel.Description("Power button")]
        ButtonPower = 0x45, // 69
        [System.ComponentModel.Description("Home button")]
        ButtonHome = 0x46, // 70
        [System.ComponentModel.Description("Camera button")]
        ButtonCamera = 0x47, // 71

        /// <summary>
        /// Heads the 0x5 communication group; the radio interfaces follow from 0x51.
        /// </summary>
        [System.ComponentModel.Description("Network connection")]
        Network = 0x50, // 80
        // Communication tests - Radio interfaces
        Bluetooth = 0x51, // 81
        GPS = 0x52, // 82
        NFC = 0x53, // 83
        SIM = 0x54, // 84
        WIFI = 0x55, // 85
        Telephony = 0x56, // 86
        [System.ComponentModel.Description("Mobile data")]
        MobileData = 0x57, // 87

        [System.ComponentModel.Description("Ambient light sensor")]
        LightSensor = 0x60, // 96
        Magnetometer = 0x61, // 97
        Accelerometer = 0x62, // 98
        Gyroscope = 0x63, // 99
        Proximity = 0x64, // 100
        Pressure = 0x65, // 101

        /// <summary>
        /// Vibrate and Fingerprint continue the 0x6 range after the sensors; FaceId follows at
        /// 0x69, and no member has 0x68.
        /// </summary>
        Vibrate = 0x66, // 102
        Fingerprint = 0x67, // 103

        [System.ComponentModel.Description("Face ID")]
        FaceId = 0x69, // 105

        [System.ComponentModel.Description("USB port")]
        UsbPort = 0x70, // 112
        [System.ComponentModel.Description("Accessory connector")]
        HeadsetPort = 0x71, // 113
        [System.ComponentModel.Description("SD card connector")]
        SdCardPort = 0x72, // 114
        [System.ComponentModel.Description("Charger connector")]
        ChargerConnector = 0x73, //115

        [System.ComponentModel.Description("Software updates")]
        SoftwareUpdates = 0x80, // 128
        [System.ComponentModel.Description("Security updates")]
        SecurityUpdates = 0x81, // 129
        Uptime = 0x82, // 130
        Sleeptime = 0x83, // 131
        RAM = 0x84, // 132
        Storage = 0x85, // 133
        Applications = 0x86, // 134
        Malware = 0x87, // 135
        [System.ComponentModel.Description("Software crashes")]
        SoftwareCrashes = 0x88, // 136
        [System.ComponentModel.Description("Device settings")]
        Settings = 0x89, // 137
        /// <summary>
        /// The battery entries start the 0x9 range at 0x90 = 144, right after Settings at 0x89 =
        /// 137.
        /// </summary>
        [System.ComponentModel.Description("Battery health")]
        Battery = 0x90, // 144
        [System.ComponentModel.Description("Battery performance")]
        BatteryPerformance = 0x91, // 145
        [System.ComponentModel.Description("Battery optimization")]
        BatteryOptimization = 0x92, // 146

        [System.ComponentModel.Description("Back cover condition")]
        ConditionBackCover = 0xa0, // 160
        [System.ComponentModel.Description("Screen condition")]
        ConditionScreen = 0xa1, // 161
        [System.ComponentModel.Description("Body condition")]
        ConditionBodyShape = 0xa2, // 162
        /// <summary>
        /// Declared before WaterDamage although its value, 0xa4, is higher; the values are
        /// explicit, so declaration order has no effect on them.
        /// </summary>
        [System.ComponentModel.Description("Device grade")]
        ConditionGrade = 0xa4, // 164
        [System.ComponentModel.Description("Water damage")]
        WaterDamage = 0xa3, // 163
        [System.ComponentModel.Description("Sales box content")]
        SalesBoxContent = 0xa5, // 165
        [System.ComponentModel.Description("Free text")]
        FreeText = 0xa6, // 166

        USB = 0xb0, // 176
        Headset = 0xb1, // 177
        SDCard = 0xb2, // 178
        Charger = 0xb3, // 179
        Spen = 0xb4, // 180
        [System.ComponentModel.Description("Apple Pencil")]
        ApplePencil = 0xb5, // 181

        [System.ComponentModel.Description("Network speed")]
        NetworkSpeed = 0xc0, // 192
        [System.ComponentModel.Description("Memory speed")]
        MemorySpeed = 0xc1, // 193
        [System.ComponentModel.Description("Internal storage speed")]
        InternalStorageSpeed = 0xc2, // 194
        /// <summary>
        /// 0xc3 = 195, and CpuSpeed below is 0xc4 = 196.
        /// </summary>
        [System.ComponentModel.Description("External storage speed")]
        ExternalStorageSpeed = 0xc3,
        [System.ComponentModel.Description("CPU speed")]
        CpuSpeed = 0xc4,

        [System.ComponentModel.Description("Front camera chipset")]
        ChipsetFrontCamera = 0xd0, // 208
        [System.ComponentModel.Description("Back camera chipset")]
        ChipsetBackCamera = 0xd1, // 209
        [System.ComponentModel.Description("Flash chipset")]
        ChipsetFlash = 0xd2, // 210
        [System.ComponentModel.Description("Charger chipset")]
        ChipsetCharger = 0xd3, // 211
        [System.ComponentModel.Description("Microphone chipset")]
        ChipsetMicrophone = 0xd4, // 212
        [System.ComponentModel.Description("Fingerprint chipset")]
        ChipsetFingerprint = 0xd5, // 213
        [System.ComponentModel.Description("NFC chipset")]
        ChipsetNFC = 0xd6, // 214

        // Verify checks
        [System.ComponentModel.Description("Verify security lock")]
        VerifySecurityLock = 1010,
        /// <summary>
        /// Verify checks use decimal values from 1010, above every hex-coded test here (the highest
        /// is 0xd6 = 214). Up to VerifyRootedDevice, the value minus 1009 equals the same-named
        /// ElvivexVerifyCheckType, e.g. 1011 - 1009 = 2 = MemoryCard.
        /// </summary>
        [System.ComponentModel.Description("Verify memory card")]
        VerifyMemoryCard = 1011,
        [System.ComponentModel.Description("Verify SIM card")]
        VerifySimCard = 1012,
        [System.ComponentModel.Description("Verify device protection")]
        VerifyDeviceProtection = 1013,
        [System.ComponentModel.Description("Verify Find My iPhone")]
        VerifyFindMyiPhone = 1014,
        [System.ComponentModel.Description("Verify stolen")]
        VerifyStolenCheck = 1015,
        [System.ComponentModel.Description("Verify user accounts")]
        VerifyUserAccounts = 1016,
        [System.ComponentModel.Description("Verify rooted device")]
        VerifyRootedDevice = 1017,
        /// <summary>
        /// Jailbreak has its own value here, while ElvivexVerifyCheckType has only RootedDevice for
        /// both.
        /// </summary>
        [System.ComponentModel.Description("Verify jailbroken device")]
        VerifyJailbreakDevice = 1018,

        /// <summary>
        /// The extra jailbreak value shifts that pairing: 1019 - 1009 = 10, yet CarrierLocked is 9
        /// in ElvivexVerifyCheckType. From here on, the offset is 1010: 1020 - 1010 = 10 for
        /// Genuiness, 1021 - 1010 = 11 for BatteryGenuiness.
        /// </summary>
        [System.ComponentModel.Description("Verify carrier locked")]
        VerifyCarrierLocked = 1019,
        [System.ComponentModel.Description("Verify device genuine")]
        VerifyDeviceGenuiness = 1020,
        [System.ComponentModel.Description("Verify battery genuine")]
        VerifyBatteryGenuiness = 1021,
        /// <summary>
        /// Last verify value, 1022 - 1010 = 12 for eSIM; ElvivexVerifyCheckType's Warranty and Dep
        /// have no verify test case value here.
        /// </summary>
        [System.ComponentModel.Description("Verify E-SIM")]
        VerifyESimCheck = 1022
    };
}
