/*
 * Imports wipe, verify, hardware and mobile-device reports from XML files into the database
 * through Castle ActiveRecord. ImportXML loads the file, decrypting it first when its name ends in
 * .enc, and chooses a parser from the shape of the document's root. The parsers fill instance
 * fields such as computer, log, logs and the device records, and the save helpers later read those
 * same fields. Parsing must therefore finish before the matching save runs, and ParseSmartItems
 * and the user-field helpers always write to whatever log is current at the time. Each save helper
 * first looks for a matching stored record and reports it as found instead of writing a duplicate,
 * and desktop security codes can be checked by rebuilding a value string and hashing it with
 * SHA-256.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Security.Cryptography;
using System.Reflection;

using Castle.ActiveRecord;
using NHibernate.Criterion;
using QueryToolModels;


namespace QueryTool
{
    /// <summary>
    /// All parse and save state lives in fields, so one instance serves one import at a time;
    /// preTestLogs is created with the instance and ImportXML does not clear it, so it keeps the
    /// pre-tests of earlier calls on the same instance.
    /// </summary>
    class XmlLogImport
    {
        /// <summary>
        /// Chooses which save branch ImportXML runs after parsing; it starts as the desktop value
        /// and is changed only while the document shape is being recognised.
        /// </summary>
        private enum LogTypes
        {
            eDefaultLog = 0,
            eAndroidLog = 1,
            eIOSLog = 2,
            eVeriDrive = 3,
        };

        /// <summary>
        /// Compared with DiskOperationType.Id: logs of this type get fixed method names and zero
        /// sector counts in ParseJobItems, and CheckLogValidity passes them without comparing
        /// codes.
        /// </summary>
        private const int HardwareTestOperationTypeId = 6;
        /// <summary>
        /// Together with the hardware-test id, marks the operations whose missing drive identity is
        /// replaced by a synthetic job-based value in ParseJobItems.
        /// </summary>
        private const int VerifyOperationTypeId = 4;

        /// <summary>
        /// Computer built from the hardware sections; every parsed disk, CPU and card points back
        /// to it, and SaveToDatabase may swap it for a stored record of the same machine.
        /// </summary>
        private Computer computer;
        /// <summary>
        /// Log being filled right now; ParseJobItems moves each finished log into logs and sets
        /// this field to null so the next Operation element starts a new one.
        /// </summary>
        private DiskOperationLog log;
        /// <summary>
        /// Custom fields read from an Action element or a sectioned report; when no job field list
        /// exists they are turned into JobUserFields, and they are also saved against each saved
        /// log.
        /// </summary>
        private CustomFields userfields;

        /// <summary>
        /// Filled by ParseAndroidLog and written together by SaveAndroidToDatabase.
        /// </summary>
        private AndroidDevice aDevice;
        private AndroidOperationLog aLog;

        /// <summary>
        /// Filled by ParseiOSLog and written by SaveiOSToDatabase while the report loop is still
        /// running.
        /// </summary>
        private IOSDevice iDevice;
        private IOSOperationLog iLog;

        /// <summary>
        /// A non-null value makes ParseJobItems copy the extra verification fields of each
        /// operation into it, add it to veriLogs and replace it with a blank record.
        /// </summary>
        private VeriDriveOperationLog veriLog;
        /// <summary>
        /// Filled in the same order as logs, so entry i of both lists describes the same operation;
        /// the save branch throws when the two counts differ.
        /// </summary>
        private List<VeriDriveOperationLog> veriLogs;
        /// <summary>
        /// Job-level details shared by every veri log of a report; written once, before the
        /// per-operation records.
        /// </summary>
        private VeriDriveJobInfo veriJob;

        /// <summary>
        /// Text of the report's type attribute; only the iOS value leads to parsing, any other
        /// value ends the import.
        /// </summary>
        private string device;

        /// <summary>
        /// Named fields of the job, each tagged with a JobUUID; ParseJobItems rebuilds the list per
        /// Jobs element, and GetValuesForHash includes it in the security-code text.
        /// </summary>
        private List<JobUserFields> jobUserFieldsList;
        /// <summary>
        /// Finished logs from ParseJobItems, checked and saved one at a time after parsing.
        /// </summary>
        private List<DiskOperationLog> logs;

        /// <summary>
        /// Pre-test of the operation being parsed; set back to null before each Operation element
        /// is read.
        /// </summary>
        private PreTestLog preTestLog;
        /// <summary>
        /// Pre-tests of all operations; SaveToDatabase saves only those whose DiskOperationLog is
        /// the log it is saving.
        /// </summary>
        private List<PreTestLog> preTestLogs = new List<PreTestLog>();

        /// <summary>
        /// Optional hardware test of the current report; set back to null when it ends up with no
        /// sub-tests.
        /// </summary>
        private HardwareTest hardwareTest;


        /// <summary>
        /// Returns false when the file cannot be read, decrypted or parsed, or when no known root
        /// is found, and true once parsing succeeded, whether or not anything was written.
        /// bFoundLog ends up true when a desktop, veri or Android save helper found an already
        /// stored matching record, bValidLog false when a security code did not match, and
        /// bInvalidPassword true on a decryption failure. Exceptions thrown in the save branch are
        /// not caught here.
        /// </summary>
        public bool ImportXML(string filepath, string password, bool validateSecurityCodes, ref bool bFoundLog, ref bool bValidLog, ref bool bInvalidPassword)
        {
            // Outputs start as "nothing found, valid, password accepted"; only the branches below
            // change them.
            bFoundLog = false;
            bValidLog = true;
            bInvalidPassword = false;
            var logType = LogTypes.eDefaultLog;
            string tool = "";
            // Set when a Jobs element has no children, which selects the hardware-only save
            // further down.
            bool bAssigned = false;
            try
            {
                // All root shapes are queried up front; the first non-empty result, in the order
                // sectioned report, audit report, saved reports, Android log, decides the parser.
                var reportDoc = LoadDocument(filepath, password);
                var sections = reportDoc.SelectNodes("/report/section");
                var savedReportNodes = reportDoc.SelectNodes("/Reports/Report");
                var androidReportNodes = reportDoc.SelectNodes("/DataWipe");
                var auditReportNodes = reportDoc.SelectNodes("/AuditReport");

                if (sections.Count > 0)
                {
                    // A sectioned report describes one computer and one log; both exist before any
                    // subsection is read because the item parsers write straight into them.
                    computer = new Computer();
                    log = new DiskOperationLog();

                    //Load values of section node
                    var sectionNode = sections.Item(0);
                    log.Tool = sectionNode["sectiontitle"].InnerText;
                    // Removing the word turns a title such as "X Report" into "X " with its
                    // trailing space kept.
                    log.Tool = log.Tool.Replace("Report", "");
                    // Only first-level subsections are walked here; the nested SMART subsections
                    // are read by the second query below.
                    sections = reportDoc.SelectNodes("/report/section/subsection");

                    foreach (XmlNode subsectionNode in sections)
                    {
                        // Select section items within the first level subsection
                        XmlNodeList items = subsectionNode.SelectNodes("./item");
                        string subsectionTitle = subsectionNode["subsectiontitle"].InnerText;

                        // Titles must match exactly; subsections with any other title are ignored.
                        switch (subsectionTitle)
                        {
                            case "Hardware Information":
                                ParseHardwareItems(items);
                                break;

                            case "Wipe Information":
                            case "Verify Information":
                                ParseWipeItems(items);
                                // Gives the log its UUIDs right after its wipe items are read and
                                // turns any custom fields into job fields tied to the new JobUUID.
                                CheckAndUpdateUUIDandUserFields(log);
                                break;
                        }
                    }

                    // Second pass over nested subsections: each SMART subsection holds one inner
                    // subsection per attribute, and each inner subsection becomes one SmartInfo on
                    // the log.
                    sections = reportDoc.SelectNodes("/report/section/subsection/subsection");

                    foreach (XmlNode subsectionNode in sections)
                    {
                        // Select nested subsections within the first level subsection
                        XmlNodeList subsections = subsectionNode.SelectNodes("./subsection");
                        string subsectionTitle = subsectionNode["subsectiontitle"].InnerText;

                        switch (subsectionTitle)
                        {
                            case "Pre-wipe SMART attributes":
                                // A SMART subsection without inner subsections adds no attributes.
                                if (subsections.Count > 0)
                                {
                                    // Select section items within the second level subsections
                                    foreach (XmlNode sub in subsections)
                                    {
                                        XmlNodeList items = sub.SelectNodes("./item");
                                        ParseSmartItems(items, true);
                                    }
                                }
                                break;

                            case "Post-wipe SMART attributes":
                                if (subsections.Count > 0)
                                {
                                    // Select section items within the second level subsections
                                    foreach (XmlNode sub in subsections)
                                    {
                                        XmlNodeList items = sub.SelectNodes("./item");
                                        ParseSmartItems(items, false);
                                    }
                                }
                                break;
                        }
                    }

                    // Sectioned reports carry no NIST data, so the row with Id 1 is used for both
                    // method types; indexing [0] throws when that row is missing, and the import
                    // then returns false.
                    log.NISTMethodType = ActiveRecordMediator<NISTMethodType>.FindAll(Restrictions.Eq("Id", 1))[0];
                    log.NISTRequiredMethodType = ActiveRecordMediator<NISTMethodType>.FindAll(Restrictions.Eq("Id", 1))[0];
                    log.TpmActionType = GetTpmActionTypeById(1); // No Action
                }
                else if (auditReportNodes.Count > 0)
                {
                    // Audit reports are handled by AuditXmlLog, and its result is returned at once
                    // without running the save switch below.
                    AuditXmlLog auditLog = new AuditXmlLog();
                    return auditLog.ImportXml(auditReportNodes[0], ref bFoundLog);
                }
                else if (savedReportNodes.Count > 0)
                {
                    // Each Report element rebuilds computer, log and logs, so only the state left
                    // by the last element reaches the save switch; iOS reports are written inside
                    // the loop instead.
                    foreach (XmlNode node in savedReportNodes)
                    {
                        XmlNode hardwareTestNode = node["HardwareTest"];
                        XmlNode hardwareNode = node["Hardware"];
                        XmlNode actionNode = node["Action"];
                        XmlNode jobsNode = node["Jobs"];

                        // A Report with neither an Action nor a Jobs element ends the whole import
                        // with false, even when earlier elements were already parsed.
                        if ((actionNode == null) && (jobsNode == null))
                        {
                            return false;
                        }

                        // Any type attribute marks a mobile report: the iOS value is parsed and
                        // saved at once and the loop moves to the next element, while other values
                        // end the import with false.
                        if (node.Attributes.GetNamedItem("type") != null)
                        {
                            device = node.Attributes.GetNamedItem("type").InnerText;

                            if (device.CompareTo("iOS") == 0)
                            {
                                logType = LogTypes.eIOSLog;
                                iDevice = new IOSDevice();
                                iLog = new IOSOperationLog();
                                ParseiOSLog(actionNode);
                                // The return value is not kept, so bFoundLog stays false for iOS
                                // reports.
                                SaveiOSToDatabase();
                            }
                            else
                            {
                                // Unknown device type
                                return false;
                            }

                            continue;
                        }
                        // A Product attribute containing this text switches to the veri save
                        // branch and prepares the first veri log and the job record.
                        if ((node.Attributes.GetNamedItem("Product") != null) && node.Attributes.GetNamedItem("Product").InnerText.Contains("VeriDrive"))
                        {
                            logType = LogTypes.eVeriDrive;

                            // veriLogs and the first veriLog exist before ParseJobItems runs so it
                            // can append to both in step with logs.
                            veriLogs = new List<VeriDriveOperationLog>();
                            veriLog = new VeriDriveOperationLog();
                            veriJob = new VeriDriveJobInfo();

                            InitializeForVeriDrive(true);
                        }

                        computer = new Computer();
                        log = new DiskOperationLog();
                        logs = new List<DiskOperationLog>();

                        // The Product text becomes the tool name; the local copy is passed to
                        // ParseJobItems, because the logs it builds after the first one never see
                        // log.Tool.
                        if (node.Attributes.GetNamedItem("Product") != null)
                        {
                            log.Tool = node.Attributes.GetNamedItem("Product").InnerText;
                            tool = node.Attributes.GetNamedItem("Product").InnerText;
                        }

                        // Both fall back to an empty string when the element is absent.
                        log.Kernel = GetString(node["KernelVersion"]);
                        log.GroupUUID = GetString(node["GroupUUID"]);

                        // Hardware may be a separate element or sit directly on the Report,
                        // recognised by a Processors child. With a Jobs element present disk
                        // indexes are kept as written; without one ParseHardwareNode shifts them
                        // up by one.
                        if (hardwareNode != null)
                        {
                            ParseHardwareNode(hardwareNode, jobsNode != null);
                        }
                        else if (node["Processors"] != null)
                        {
                            ParseHardwareNode(node, jobsNode != null);
                        }

                        if (actionNode != null)
                        {
                            // An Action-level Product attribute overrides the report-level tool
                            // name.
                            if (actionNode.Attributes.GetNamedItem("Product") != null)
                            {
                                log.Tool = actionNode.Attributes.GetNamedItem("Product").InnerText;
                            }

                            ParseActionItems(actionNode);
                        }
                        else if (jobsNode != null)
                        {
                            // An empty Jobs element means a hardware-only report: nothing is
                            // parsed here and the save step stores just the computer.
                            if (jobsNode.FirstChild == null)
                            {
                                bAssigned = true;
                            }
                            else
                            {
                                ParseJobItems(jobsNode, tool);
                            }
                        }

                        if (hardwareTestNode != null)
                        {
                            // An Action report or an empty Jobs node leaves the list empty; the
                            // report's own log then gives the times.
                            hardwareTest = new HardwareTest
                            {
                                Computer = computer,
                                TestTime = (logs.FirstOrDefault() ?? log).StartTime,
                                TestCompleteTime = (logs.FirstOrDefault() ?? log).EndTime,
                            };
                            ParseHardwareTestNode(hardwareTestNode);

                            // A HardwareTest element without test entries is dropped so no empty
                            // test is saved.
                            if (hardwareTest.SubTests.Count == 0)
                            {
                                hardwareTest = null;
                            }
                        }
                    }
                }
                else if (androidReportNodes.Count > 0)
                {
                    logType = LogTypes.eAndroidLog;
                    aDevice = new AndroidDevice();
                    aLog = new AndroidOperationLog();
                    ParseAndroidLog(androidReportNodes.Item(0));
                }
                else
                {
                    return false;
                }
            }
            catch (CryptographicException)
            {
                bValidLog = true;
                bInvalidPassword = true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }

            switch (logType)
            {
                case LogTypes.eAndroidLog:
                    // True when the device and this wipe were already stored, in which case
                    // nothing was written.
                    bFoundLog = SaveAndroidToDatabase();
                    break;

                case LogTypes.eVeriDrive:
                    // Logs and veri logs are paired by position, so unequal counts mean the file
                    // did not give one veri record per operation; this exception is not caught by
                    // ImportXML.
                    if (logs.Count != veriLogs.Count)
                    {
                        throw new FormatException("VeriDrive log format is not valid.");
                    }
                    // The shared job is written once, before the per-operation pairs.
                    veriJob.SaveAndFlush();
                    for (var i = 0; i < logs.Count(); ++i)
                    {
                        // bFoundLog becomes true if any pair matched a stored record; pairs
                        // without a match are saved.
                        if (SaveToDatabase(logs[i], veriLogs[i]))
                        {
                            bFoundLog = true;
                        }
                    }
                    break;

                case LogTypes.eDefaultLog: // desktop
                    // Only job reports fill logs; sectioned and Action reports leave it null or
                    // empty and fall to the else branch.
                    if ((logs != null) && (logs.Count > 0))
                    {
                        foreach (DiskOperationLog l in logs)
                        {
                            // UUIDs are filled before the code check and the save, because the
                            // duplicate search in SaveToDatabase uses them.
                            CheckAndUpdateUUIDandUserFields(l);

                            // bValidLog is overwritten for each log, so it reflects the most
                            // recently checked log.
                            if (validateSecurityCodes)
                            {
                                // A log without a security code cannot be verified.
                                bValidLog = CheckLogValidity(l);
                            }

                            // The first log whose code does not match stops the loop; logs before
                            // it are already saved and later ones are skipped.
                            if (bValidLog == false)
                            {
                                break;
                            }

                            if (bValidLog)
                            {
                                if (SaveToDatabase(l, null))
                                {
                                    bFoundLog = true;
                                }
                            }

                        }
                    }
                    else
                    {
                        // Jobs node without any child nodes
                        if (bAssigned)
                        {
                            bFoundLog = SaveToDatabase(null, null); // hardware only
                        }
                        else if (log != null)
                        {
                            CheckAndUpdateUUIDandUserFields(log);
                            bFoundLog = SaveToDatabase(log, null);
                        }
                    }

                    break;

                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Reads the whole file as text; a name ending in .enc, compared case-sensitively, marks
        /// Base64 ciphertext that is decrypted with the password. Characters that XML does not
        /// allow are removed before parsing, so a stray control character does not make LoadXml
        /// throw.
        /// </summary>
        private XmlDocument LoadDocument(string filename, string password)
        {
            var contents = File.ReadAllText(filename);

            if (filename.EndsWith(".enc"))
            {
                contents = Decrypt(contents, password);
            }

            contents = RemoveInvalidXmlCharacters(contents);

            var doc = new XmlDocument();
            doc.LoadXml(contents);
            return doc;
        }

        private string RemoveInvalidXmlCharacters(string text)
        {
            // Keeps each UTF-16 char that XmlConvert.IsXmlChar accepts; for example "a", U+0001,
            // "b" becomes "ab".
            char[] validXmlChars = text.Where(ch => XmlConvert.IsXmlChar(ch)).ToArray();
            return new string(validXmlChars);
        }

        /// <summary>
        /// The decoded bytes begin with 16 bytes used as the CBC initialisation vector, followed by
        /// the ciphertext. The key is the SHA-256 hash of the UTF-8 password, which gives exactly
        /// the 256 bits the key size needs. With a wrong password the PKCS7 padding check normally
        /// fails and throws CryptographicException, which ImportXML reports as an invalid password.
        /// </summary>
        private string Decrypt(string data, string encryptionKey)
        {
            // Text that is not valid Base64 throws FormatException here, which ImportXML treats as
            // an unreadable file rather than a wrong password.
            var bContent = Convert.FromBase64String(data);

            // Sixteen bytes or fewer leave no room for even one ciphertext block, so such input is
            // rejected as undecryptable.
            if (bContent.Length > 16)
            {
                var bSalt = bContent.Take(16).ToArray();
                bContent = bContent.Skip(16).ToArray();

                using (var sha256 = SHA256.Create())
                {
                    var key = sha256.ComputeHash(Encoding.UTF8.GetBytes(encryptionKey));

                    using (var managed = new RijndaelManaged
                    {
                        Padding = PaddingMode.PKCS7,
                        Mode = CipherMode.CBC,
                        KeySize = 256,
                        BlockSize = 128
                    })
                    {
                        string result = string.Empty;

                        using (var memoryStream = new MemoryStream(bContent))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, managed.CreateDecryptor(key, bSalt), CryptoStreamMode.Read))
                            {
                                // StreamReader decodes the plaintext as UTF-8 unless it starts
                                // with a byte order mark for another encoding.
                                using (var reader = new StreamReader(cryptoStream))
                                {
                                    result = reader.ReadToEnd();
                                }
                            }
                        }

                        return result;
                    }
                }
            }
            else
            {
                throw new CryptographicException("Unable to decrypt contents of file");
            }
        }

        /// <summary>
        /// Appends an empty disk linked to the computer and returns its zero-based position, for
        /// example 2 when two disks were already listed.
        /// </summary>
        private int AddHardDisk()
        {
            HardDisk disk = new HardDisk { Computer = computer };
            computer.HardDisks.Add(disk);
            return computer.HardDisks.Count() - 1;
        }

        #region -- Parse Helpers --

        /// <summary>
        /// Copies the recognised children of an Action element into the current log, ignoring
        /// unknown names. Order matters where one value builds on another: Duration is added to the
        /// StartTime read so far, so a Duration placed before StartTime is added to the default
        /// time. After the loop the operation type is replaced by the stored row of the same name,
        /// and First() throws when none exists, so the import returns false.
        /// </summary>
        public void ParseActionItems(XmlNode actionNode)
        {
            foreach (XmlNode node in actionNode.ChildNodes)
            {
                string name = node.Name;
                string val = node.InnerText;

                switch (name)
                {
                    case "DiskOperationType":
                        // Only the name is set here; the real DiskOperationType row is looked up
                        // by that name after the loop.
                        log.DiskOperationType.Name = val;
                        log.DiskOperationType.DiskOperationLogs.Add(log);
                        break;

                    case "SoftwareUsed":
                    case "Software":
                        log.Tool = val;
                        break;

                    case "KernelVersion":
                        log.Kernel = val;
                        break;

                    case "Method":
                        log.PatternName = val;
                        break;

                    case "UserName":
                        log.Username = val;
                        break;

                    case "ComputerID":
                        log.CustomComputerId = val;
                        break;

                    case "CustomField":
                        log.CustomField = val;
                        break;

                    case "UserFields":
                        // Each UserFields element replaces any earlier set; properties are found
                        // by name, so an index with no matching UserName/User property is skipped
                        // without error.
                        userfields = new CustomFields();
                        userfields.Initialize();
                        // Each UserField fills the name and value slots of its index.
                        foreach (XmlNode field in node.ChildNodes)
                        {
                            // A missing or non-numeric index attribute gives 0.
                            int fieldIndex = GetAttributeInt32(field, "index");
                            userfields.GetType().GetProperty(string.Format("UserName{0}", fieldIndex))?.SetValue(userfields, GetString(field["Name"]), null);
                            userfields.GetType().GetProperty(string.Format("User{0}", fieldIndex))?.SetValue(userfields, GetString(field["Value"]), null);
                        }
                        break;

                    case "UUID":
                        log.UUID = val;
                        break;
                                            
                    case "Devices": // XML saved from QTS19
                        // Each device is matched to a disk already read from the hardware section,
                        // by serial first and by index attribute only when there is no Serial
                        // element; the log ends up pointing at the last device listed.
                        foreach (XmlNode deviceNode in node.ChildNodes)
                        {
                            bool isOnList = false;

                            if (deviceNode["Serial"] != null)
                            {
                                // Compares with the Serial text as written, so an empty Serial
                                // element matches a disk whose serial is empty.
                                IEnumerable<HardDisk> i = computer.HardDisks.Where(disk => disk.Serial == deviceNode["Serial"].InnerText);

                                if (i.Count() > 0)
                                {
                                    log.HardDisk = i.ElementAt(0);
                                    isOnList = true;
                                }
                            }
                            else if (deviceNode.Attributes.GetNamedItem("index") != null)
                            {
                                // An unparsable index gives -1, which matches only disks stored
                                // with index -1.
                                int systemIndex = GetAttributeInt16(deviceNode, "index", -1);
                                IEnumerable<HardDisk> i = computer.HardDisks.Where(disk => disk.SystemIndex == systemIndex);

                                if (i.Count() > 0)
                                {
                                    log.HardDisk = i.ElementAt(0);
                                    isOnList = true;
                                }
                            }

                            if (isOnList == false)
                            {
                                // Get details of any drives that weren't found on the hardware list
                                var hardDisk = new HardDisk
                                {
                                    Vendor = GetString(deviceNode["Vendor"]),
                                    Product = GetString(deviceNode["Product"]),
                                    Serial = GetString(deviceNode["Serial"]),
                                    Gigabytes = deviceNode["Gigabytes"] != null ? ConvertSizeStringToGigabytes(deviceNode["Gigabytes"].InnerText) : 0,
                                    SystemIndex = GetAttributeInt16(deviceNode, "index", -1),
                                    IsSSD = deviceNode["IsSSD"] != null ? deviceNode["IsSSD"].InnerText == "true" : false,
                                    RaidDisks = new List<RaidDisk>(),
                                    DriveMediaType = GetString(deviceNode["DriveMediaType"]),
                                    TrimType = GetString(deviceNode["TrimType"]),
                                    PSID = GetString(deviceNode["PSID"]),
                                    Computer = computer
                                };
                                // A device not found on the hardware list keeps its index
                                // attribute unshifted and starts with no RAID members.
                                computer.HardDisks.Add(hardDisk);
                                log.HardDisk = hardDisk;
                            }
                        }
                        break;
                    
                    case "StartTime":
                        // DateTime.Parse uses the current culture, so the text must be in a form
                        // that culture accepts; failing text ends the import with false.
                        log.StartTime = DateTime.Parse(val);
                        break;

                    case "ActionResult":
                        // Case-insensitive, so "success" and "SUCCESS" count; any other text marks
                        // a failed action.
                        log.Success = val.Equals("Success", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "Duration":
                        // TimeSpan.Parse accepts forms such as "01:30:00"; a start of 10:00 with
                        // that span gives an end of 11:30.
                        var span = TimeSpan.Parse(val);
                        log.EndTime = log.StartTime + span;
                        break;

                    case "Verify":
                        // A Verify element names both the pattern and the operation type, so its
                        // text must also be the name of a stored operation type.
                        log.PatternName = val;
                        log.DiskOperationType.Name = val;
                        log.DiskOperationType.DiskOperationLogs.Add(log);
                        break;

                    case "DirtySectors":
                        // Convert.ToInt32 throws on empty or non-numeric text, which fails the
                        // import.
                        log.DirtySectors = Convert.ToInt32(val);
                        break;

                    case "DriveErrorsDetected":
                        log.Errors = Convert.ToInt32(val);
                        break;

                    case "DCOFound":
                        // Only "Yes" in any letter case counts; unlike GetBool, "True" is not
                        // accepted here.
                        log.DcoFound = val.Equals("Yes", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "DCORemoved":
                        log.DcoRemoved = val.Equals("Yes", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "HPAFound":
                        log.HpaFound = val.Equals("Yes", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "HPARemoved":
                        log.HpaRemoved = val.Equals("Yes", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "Passes":
                        // Convert.ToByte throws for values above 255 or below 0.
                        log.NumPasses = Convert.ToByte(val);
                        break;

                    case "SecureErasePasses":
                        log.SecureErasePasses = Convert.ToInt16(val);
                        break;

                    case "SSDWhiteListLevel":
                        log.SSDSuportLevel = val;
                        break;

                    case "PreWipeSMARTStatus":
                        log.SmartOverallPre = val;
                        break;

                    case "PreWipeSMARTAttributes":
                        // The whole attributes element is passed, so all of its children together
                        // form one SmartInfo.
                        ParseSmartItems(node, true);
                        break;

                    case "PostWipeSMARTStatus":
                        log.SmartOverallPost = val;
                        break;

                    case "PostWipeSMARTAttributes":
                        ParseSmartItems(node, false);
                        break;

                    case "Title":
                        // Title is recognised and not stored.
                        break;
                }
            }

            // Resolves the name collected above into the stored row; with no row of that name
            // First() throws and the import returns false.
            log.DiskOperationType = GetDiskOperationTypeByName(log.DiskOperationType.Name);
        }

        /// <summary>
        /// Fills the computer from the children of a hardware element, adding one entity per listed
        /// CPU, memory stick, NIC, drive, card, battery, input device and BIOS. bJobMode decides
        /// whether disk indexes are kept as written (job reports) or shifted up by one. Unknown
        /// child names are ignored, and numeric fields that fail to parse fall back to 0 through
        /// the Get helpers.
        /// </summary>
        public void ParseHardwareNode(XmlNode hardwareNode, bool bJobMode)
        {
            foreach (XmlNode node in hardwareNode.ChildNodes)
            {
                string name = node.Name;
                string val = node.InnerText;

                switch (name)
                {
                    case "ComputerVendor":
                        computer.Vendor = val;
                        break;

                    case "ComputerModel":
                        computer.Model = val;
                        break;

                    case "ComputerSerial":
                        computer.ComputerSerial = val;
                        break;

                    case "MotherboardVendor":
                        computer.MotherboardVendor = val;
                        break;

                    case "MotherboardModel":
                        computer.MotherboardModel = val;
                        break;

                    case "MotherboarAssetTag":
                        computer.MotherboardAssetTag = val;
                        break;

                    case "MotherboardSerial":
                        computer.MotherboardSerial = val;
                        break;

                    case "MotherboardVersion":
                        computer.MotherboardVersion = val;
                        break;

                    case "AssetTag":
                        computer.AssetTag = val;
                        break;

                    case "ChassisType":
                        computer.Chassis = val;
                        break;

                    case "Processors":
                        // Every child of Processors becomes one Cpu, whatever its element name.
                        foreach (XmlNode processorNode in node.ChildNodes)
                        {
                            Cpu cpu = new Cpu
                            {
                                //CPU Details from new XML
                                Name = GetString(processorNode["Name"]),
                                Speed = GetString(processorNode["Speed"]),
                                NumCores = GetInt16(processorNode["NumCores"]),
                                L1Cache = GetString(processorNode["L1Cache"]),
                                L2Cache = GetString(processorNode["L2Cache"]),
                                L3Cache = GetString(processorNode["L3Cache"]),
                                NumThreads = GetInt16(processorNode["NumThreads"]),
                                // End
                                
                                CPUIdent = GetString(processorNode["ID"]),
                                Vendor = GetString(processorNode["Vendor"]),
                                Family = GetString(processorNode["Family"]),
                                Serial = GetString(processorNode["Serial"]),
                                AssetTag = GetString(processorNode["AssetTag"]),
                                MaxSpeed = GetString(processorNode["MaxSpeed"]),
                                Voltage = GetString(processorNode["Voltage"]),
                                Signature = GetString(processorNode["Signature"]),
                                Characteristics = GetString(processorNode["Characteristics"]),
                                Flags = GetString(processorNode["Flags"]),
                                Computer = computer
                            };
                            computer.Cpus.Add(cpu);
                        }
                        break;

                    case "RAM":
                        // Computer.Memory falls back to TotalCapacity when Capacity is absent or
                        // empty, while the MemoryDetails record below keeps only Capacity.
                        var memCapacity = GetString(node["Capacity"]);
                        if (string.IsNullOrEmpty(memCapacity))
                        {
                            memCapacity = GetString(node["TotalCapacity"]);
                        }
                        computer.Memory = memCapacity;

                        var memDetails = new MemoryDetails
                        {
                            Capacity = GetString(node["Capacity"]),
                            MemoryBanks = GetInt16(node["MemoryBanks"]),
                            Description = GetString(node["Description"]),
                            
                            Computer = computer
                        };
                        computer.MemoryDetailsList.Add(memDetails);
                        // MemoryBanks, 0 when missing, is also used as the motherboard's total
                        // slot count.
                        computer.MotherboardTotalRamSlots = memDetails.MemoryBanks;
                        //Sticks
                        foreach (XmlNode MemoryNode in node.ChildNodes)
                        {
                            // Only children named Stick are memory sticks; Capacity and the other
                            // sibling elements of RAM are skipped here.
                            if (MemoryNode.Name.CompareTo("Stick") == 0)
                            {
                                MemorySticks Ms = new MemorySticks
                                {
                                    Vendor = GetString(MemoryNode["Vendor"]),
                                    Capacity = GetString(MemoryNode["Capacity"]),
                                    Speed = GetString(MemoryNode["Speed"]),
                                    FormFactor = GetString(MemoryNode["FormFactor"]),
                                    Type = GetString(MemoryNode["Type"]),
                                    TypeDetail = GetString(MemoryNode["TypeDetail"]),
                                    SerialNumber = GetString(MemoryNode["SerialNumber"]),
                                    AssetTag = GetString(MemoryNode["AssetTag"]),
                                    PartNumber = GetString(MemoryNode["PartNumber"]),
                                    Computer = computer
                                };
                                computer.MemorySticksList.Add(Ms);
                            }
                        }
                        break;

                    case "NICs":
                        foreach (XmlNode nicNode in node.ChildNodes)
                        {
                            Nic nic = new Nic
                            {
                                Vendor = GetString(nicNode["Vendor"]),
                                Product = GetString(nicNode["Product"]),
                                Serial = GetString(nicNode["MACAddress"]),
                                Speed = GetString(nicNode["Speed"]),
                                PciId = GetString(nicNode["PciId"]),
                                Interface = GetString(nicNode["Interface"]),
                                Capabilities = GetString(nicNode["Capabilities"]),
                                Configuration = GetString(nicNode["Configuration"]),
                                Computer = computer
                            };
                            computer.Nics.Add(nic);
                        }
                        break;

                    case "OpticalDrives":
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            OpticalDrive optic = new OpticalDrive
                            {
                                Vendor = GetString(node2["Vendor"]),
                                Description = GetString(node2["Description"]),
                                Product = GetString(node2["Product"]),
                                Capabilities = GetString(node2["Capabilities"]),
                                Computer = computer
                            };
                            computer.OpticalDrives.Add(optic);
                        }
                        break;

                    case "Devices":
                        // Hard drives from XML saved from QTS19
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            HardDisk disk = new HardDisk
                            {
                                Vendor = GetString(node2["Vendor"]),
                                Product = GetString(node2["Product"]),
                                Serial = GetString(node2["Serial"]),
                                Firmware = GetString(node2["Firmware"]),
                                Gigabytes = node2["Gigabytes"] == null ? 0
                                    : ConvertSizeStringToGigabytes(node2["Gigabytes"].InnerText),
                                IsSSD = GetBool(node2["IsSSD"]),
                                Interface = GetString(node2["Interface"]),
                                DriveMediaType = GetString(node2["DriveMediaType"]),
                                TrimType = GetString(node2["TrimType"]),
                                PSID = GetString(node2["PSID"]),
                                WWID = GetString(node2["WWID"]),
                                SectorSize = GetInt32(node2["SectorSize"]),
                                LogicalSectorSize = GetInt32(node2["LogicalSectorSize"]),
                                Bytes = GetInt64(node2["Bytes"]),
                                SystemIndex = GetAttributeInt16(node2, "index", -1),
                                Computer = computer,
                                RaidDisks = new List<RaidDisk>()
                            };
                            // Outside job mode the index is shifted by one: an index attribute of
                            // "0" becomes 1, and a missing index (-1) becomes 0.
                            if (!bJobMode) ++disk.SystemIndex;

                            // RAID members are attached before the disk is added to the computer.
                            if (node2["RaidDrives"] != null)
                            {
                                ParseRaidItems(node2["RaidDrives"], disk);
                            }

                            computer.HardDisks.Add(disk);
                        }
                        break;

                    case "DisplayAdapters":
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            var product = GetString(node2["Model"]);
                            // Model is preferred; Product is used only when Model is missing or
                            // empty.
                            if (string.IsNullOrEmpty(product))
                            {
                                product = GetString(node2["Product"]);
                            }
                            VideoCard vc = new VideoCard
                            {
                                Vendor = GetString(node2["Vendor"]),
                                PciId = GetString(node2["PciId"]),
                                Product = product,
                                Computer = computer
                            };

                            computer.VideoCards.Add(vc);
                        }
                        break;

                    case "MultimediaCards":
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            var product = GetString(node2["Model"]);
                            // Same preference as for display adapters: Product only when Model is
                            // missing or empty.
                            if (string.IsNullOrEmpty(product))
                            {
                                product = GetString(node2["Product"]);
                            }
                            MultimediaCard mc = new MultimediaCard
                            {
                                Vendor = GetString(node2["Vendor"]),
                                Product = product,
                                PciId = GetString(node2["PciId"]),
                                Computer = computer
                            };
                            
                            computer.MultimediaCards.Add(mc);
                        }
                        break;

                    case "StorageControllers":
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            StorageController sc = new StorageController
                            {
                                Vendor = GetString(node2["Vendor"]),
                                Description = GetString(node2["Description"]),
                                Product = GetString(node2["Product"]),
                                PciId = GetString(node2["PciId"]),
                                Computer = computer
                            };

                            computer.StorageControllers.Add(sc);
                        }
                        break;

                    case "USBPorts":
                        int Num;
                        // int.TryParse sets Num to 0 on failure, so a missing or malformed count
                        // is stored as 0; Num is declared once and reused by the following port
                        // cases because the whole switch is one scope.
                        int.TryParse(val, out Num);
                        computer.UsbPorts = Num;
                        break;

                    case "USB2Ports":
                        int.TryParse(val, out Num);
                        computer.Usb2Ports = Num;
                        break;

                    case "USB3Ports":
                        int.TryParse(val, out Num);
                        computer.Usb3Ports = Num;
                        break;

                    case "FirewirePorts":
                        int.TryParse(val, out Num);
                        computer.FirewirePorts = Num;
                        break;

                    case "ThunderboltPorts":
                        int.TryParse(val, out Num);
                        computer.ThunderboltPorts = Num;
                        break;

                    case "Thunderbolt2Ports":
                        int.TryParse(val, out Num);
                        computer.Thunderbolt2Ports = Num;
                        break;

                    case "Thunderbolt3Ports":
                        int.TryParse(val, out Num);
                        computer.Thunderbolt3Ports = Num;
                        break;

                    case "PCIExpressSlots":
                        int.TryParse(val, out Num);
                        computer.PCIExpressSlots = Num;
                        break;

                    case "Batteries":
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            Battery battery = new Battery
                            {
                                Product = GetString(node2["Product"]),
                                Vendor = GetString(node2["Vendor"]),
                                Slot = GetInt32(node2["Slot"]),
                                CurrentCapacity = GetInt32(node2["CurrentCapacity"]),
                                DesignCapacity = GetInt32(node2["DesignCapacity"]),
                                FullCapacity = GetInt32(node2["FullCapacity"]),
                                SerialNumber = GetString(node2["SerialNumber"]),
                                Type = GetString(node2["Type"]),
                                ManufactureDate = GetString(node2["ManufactureDate"]),
                                Capacity = GetInt64(node2["Capacity"]),
                                CycleCount = GetInt32(node2["CycleCount"]),
                                VoltageNow = GetInt64(node2["VoltageNow"]),
                                VoltageMaxDesign = GetInt64(node2["VoltageMaxDesign"]),
                                VoltageMinDesign = GetInt64(node2["VoltageMinDesign"]),
                                Computer = computer
                            };
                            computer.Batteries.Add(battery);
                        }
                        break;

                    case "TPM":
                        // The TPM type comes from the Index attribute; 0 or a missing attribute
                        // leaves the computer's TPM type as it was, and an id without a stored row
                        // makes First() throw.
                        int id = GetAttributeInt32(node, "Index");
                        if (id > 0)
                        {
                            computer.TpmType = GetTpmTypeById(id);
                        }
                        break;

                    case "Mice":
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            Mouse mice = new Mouse
                            {
                                Product = GetString(node2["Product"]),
                                Computer = computer
                            };
                            computer.Mice.Add(mice);
                        }
                        break;

                    case "Keyboards":
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            Keyboard keyboards = new Keyboard
                            {
                                Product = GetString(node2["Product"]),
                                Computer = computer
                            };
                            computer.Keyboards.Add(keyboards);
                        }
                        break;

                    case "Bios":
                        //Adding Bios details:
                        var Bio = new Bios
                        {
                            Manufacturer = GetString(node["Manufacturer"]),
                            Version = GetString(node["Version"]),
                            Date = GetString(node["Date"]),
                            RomSize = GetString(node["RomSize"]),
                            Revision = GetString(node["Revision"]),
                            FirmwareRevision = GetString(node["FirmwareRevision"]),
                            Characteristics = GetString(node["Characteristics"]),
                            Computer = computer
                        };
                        // One Bios record is added per Bios element.
                        computer.BIOS.Add(Bio);

                        break;
                }
            }
        }

        /// <summary>
        /// Blanks the four text fields of veriLog so fields the file omits are saved as empty
        /// strings. With bInitializeJob set, the job's selection method defaults to the stored row
        /// with Id 1 when it exists; ParseJobItems replaces it when the file names a method.
        /// </summary>
        private void InitializeForVeriDrive(bool bInitializeJob)
        {
            veriLog.Method = "";
            veriLog.ExpectedRepeatedByte = "";
            veriLog.ExpectedPercentToVerify = "";
            veriLog.ActualCandidatePercentVerified = "";

            if (bInitializeJob)
            {
                var vr = ActiveRecordMediator<VeriDriveSelectionMethod>.FindAll(new List<ICriterion>
                        {
                            Restrictions.Eq("Id", 1)
                        }.ToArray());
                if (vr.Count() > 0)
                {
                    veriJob.VeriDriveSelectionMethod = vr[0];
                }
            }
        }

        /// <summary>
        /// Turns each Operation of each Job into a finished DiskOperationLog appended to logs,
        /// copying job-level values such as user, computer ID, options and, when the operation
        /// lacks them, start time, duration and result. When veriLog is set, job data and one veri
        /// record per operation are collected in the same order as logs. Lookups that find no
        /// stored row throw, which ends the import with false.
        /// </summary>
        public void ParseJobItems(XmlNode jobsNode, string tool)
        {
            // Replaced per call, so the fields of all jobs in one Jobs element share one list,
            // each tagged with its job's UUID.
            jobUserFieldsList = new List<JobUserFields>();

            foreach (XmlNode job in jobsNode.ChildNodes)
            {
                var jobUUID = GetString(job["UUID"]);
                short DeviceIndex = -1;

                if (job["UserFields"] != null)
                {
                    // Name and Value children are required; a missing one makes InnerText throw
                    // and fails the import.
                    foreach (XmlNode userFieldNode in job["UserFields"])
                    {
                        var jobUserField = new JobUserFields
                        {
                            FieldIndex = GetAttributeInt32(userFieldNode, "index"),
                            FieldName = userFieldNode["Name"].InnerText,
                            FieldValue = userFieldNode["Value"].InnerText,
                            JobUUID = jobUUID
                        };
                        
                        jobUserFieldsList.Add(jobUserField);
                    }
                }

                if (veriLog != null)
                {
                    // These job-level values are overwritten for each Job, so with several jobs
                    // the last one is kept.
                    veriJob.NumberOfDrivesSelected = GetInt16(job["NumberOfDrivesSelected"]);
                    veriJob.TotalNumberOfDrivesAvailable = GetInt16(job["TotalNumberOfDrivesAvailable"]);

                    veriJob.UUID = jobUUID;

                    if (job["DriveSelectionMethod"] != null)
                    {
                        // The selection method must match a stored name exactly; otherwise
                        // FormatException is thrown.
                        var dsm = ActiveRecordMediator<VeriDriveSelectionMethod>.FindAll(
                            new List<ICriterion>
                            {
                                Restrictions.Eq("Name", job["DriveSelectionMethod"].InnerText)
                            }.ToArray());
                        if (dsm.Count() > 0)
                        {
                            veriJob.VeriDriveSelectionMethod = dsm[0];
                        }
                        else
                        {
                            throw new FormatException("VeriDriveSelectionMethod is not valid.");
                        }
                    }
                }

                // The following fields comes from DataWipe not VeriDrive.
                foreach (XmlNode dwOp in job.SelectNodes("Operation"))
                {
                    // DeviceIndex is read per Operation from its DeviceIndex attribute, 0 when
                    // absent or unparsable, and becomes the SystemIndex of any disk created for
                    // the operation.
                    DeviceIndex = -1;
                    // The first operation reuses the log ImportXML created, which already holds
                    // Kernel and GroupUUID; later operations start from a new log without them.
                    if (log == null)
                    {
                        log = new DiskOperationLog();
                    }
                    // Job-level text is copied onto every operation's log of that job.
                    log.Username = GetString(job["UserName"]);
                    log.CustomComputerId = GetString(job["ComputerID"]);
                    log.CustomField = GetString(job["CustomField"]);
                    log.Options = GetString(job["Options"]);

                    DeviceIndex = GetAttributeInt16(dwOp, "DeviceIndex");

                    // The security code is kept as text; CheckLogValidity compares it with the
                    // decimal string it computes.
                    log.SecurityCode = GetAttribute(dwOp, "SecurityCode");
                    log.UUID = GetString(dwOp["UUID"]);
                    log.JobUUID = jobUUID;
                    log.Tool = tool;

                    // Handle both numeric and full text values of DiskOperationType & TpmAction
                    var index = GetAttributeInt32(dwOp["DiskOperationType"], "Index");
                    // An Index attribute above 0 selects the type by id; otherwise the element
                    // text is the name, and when that text is empty and the tool name contains the
                    // marker below, the marker itself becomes the type name.
                    if (index > 0)
                    {
                        log.DiskOperationType = GetDiskOperationTypeById(index);
                    }
                    else
                    {
                        var dotStr = GetString(dwOp["DiskOperationType"]);
                        if (string.IsNullOrEmpty(dotStr) && log.Tool.Contains("Detalys"))
                        {
                            dotStr = "Detalys";
                        }
                        // GetDiskOperationTypeByName throws when no row has the name, failing the
                        // import.
                        log.DiskOperationType = GetDiskOperationTypeByName(dotStr);
                    }

                    // Without a positive TpmAction index the log keeps the TPM action it was
                    // created with.
                    index = GetAttributeInt32(dwOp["TpmAction"], "Index");
                    if (index > 0)
                    {
                        log.TpmActionType = GetTpmActionTypeById(index);
                    }
                    
                    var v = GetString(dwOp["MethodValue"]);
                    if (!string.IsNullOrEmpty(v))
                    {
                        // The code of the first character is stored, for example a MethodValue of
                        // "3" gives 51; the name lookup below casts it back to the character.
                        log.PatternIndex = Convert.ToByte(v[0]);
                    }
                    // MethodName is used only when the MethodFullName element is absent; a present
                    // but empty MethodFullName gives an empty name, which the index lookup below
                    // then fills.
                    log.PatternName = GetString(dwOp["MethodFullName"], GetString(dwOp["MethodName"]));
                    log.PatternShortName = GetString(dwOp["Method"]);
                    // Get missing wipe method names
                    if (log.PatternIndex != 0)
                    {
                        if (string.IsNullOrEmpty(log.PatternName) || string.IsNullOrEmpty(log.PatternShortName))
                        {
                            // Names derived from the index fill only the parts the file left
                            // empty.
                            var (name, shortName) = Utils.GetWipePatternNameFromIndex((char)log.PatternIndex);
                            if (string.IsNullOrEmpty(log.PatternName))
                            {
                                log.PatternName = name;
                            }
                            if (string.IsNullOrEmpty(log.PatternShortName))
                            {
                                log.PatternShortName = shortName;
                            }
                        }
                    }

                    // Operation values override job values; with both missing DateTime.Parse
                    // receives null and throws, failing the import.
                    var startTime = dwOp["StartTime"]?.InnerText ?? job["StartTime"]?.InnerText;
                    log.StartTime = DateTime.Parse(startTime);

                    // GetTimeSpan reads h:m:s and gives zero for a missing element, in which case
                    // the end time equals the start time.
                    var span = GetTimeSpan(dwOp["Duration"] ?? job["Duration"]);
                    log.EndTime = log.StartTime + span;

                    // With both ActionResult elements missing, success is null and the comparison
                    // throws, ending the import with false.
                    var success = dwOp["ActionResult"]?.InnerText ?? job["ActionResult"]?.InnerText;
                    log.Success = success.Equals("Success", StringComparison.OrdinalIgnoreCase);

                    // Counts default to 0 when missing or non-numeric.
                    log.DirtySectors = GetInt32(dwOp["DirtySectors"]);
                    log.Errors = GetInt32(dwOp["DriveErrorsDetected"]);

                    // GetBool accepts "Yes" or "True" in any letter case; anything else, including
                    // a missing element, is false.
                    log.DcoFound = GetBool(dwOp["DCOFound"]);
                    log.DcoRemoved = GetBool(dwOp["DCORemoved"]);
                    log.DcoLocked = GetBool(dwOp["DCOLocked"]);
                    log.DcoLockRemoved = GetBool(dwOp["DCOLockRemoved"]);
                    log.HpaFound = GetBool(dwOp["HPAFound"]);
                    log.HpaRemoved = GetBool(dwOp["HPARemoved"]);
                    log.AmaxFound = GetBool(dwOp["AMAXFound"]);
                    log.AmaxRemoved = GetBool(dwOp["AMAXRemoved"]);
                    log.NumPasses = GetByte(dwOp["Passes"]);
                    log.SecureErasePasses = GetInt16(dwOp["SecureErasePasses"]);

                    // -1 marks a pass count the file did not contain, as distinct from an explicit
                    // 0.
                    log.SanitizeDeviceCryptoErasePasses = GetInt16(dwOp["SanitizeDeviceCryptoErasePasses"], -1);
                    log.SanitizeDeviceBlockErasePasses = GetInt16(dwOp["SanitizeDeviceBlockErasePasses"], -1);
                    log.SanitizeDeviceOverwritePasses = GetInt16(dwOp["SanitizeDeviceOverwritePasses"], -1);

                    log.OpalCryptoErasePasses = GetInt16(dwOp["OPALCryptoErasePasses"], -1);

                    log.TrimPasses = GetInt16(dwOp["TrimPasses"], -1);

                    log.FailureReason = GetString(dwOp["FailureReason"]);
                    log.NistMethodTypeReason = GetString(dwOp["NISTMethodTypeReason"]);
                    
                    log.SecurityLocked = GetBool(dwOp["SecurityLocked"]);
                    log.SecurityFrozen = GetBool(dwOp["SecurityFrozen"]);
                    log.SecurityFrozenRemoved = GetBool(dwOp["SecurityFrozenRemoved"]);

                    // end of 2.9 properties

                    log.SSDPercentageOfLifeUsed = GetInt16(dwOp["SSDPercentageOfLifeUsed"], -1);
                    log.LifeRemainingEstimation = GetString(dwOp["EstimatedLifeRemaining"]);
                    log.LifeRemainingEstimationExplanation = GetString(dwOp["EstimatedLifeRemainingReason"]);

                    // Get correct method types for logs
                    using (new SessionScope(FlushAction.Auto))
                    {
                        // NIST method types are matched by their Method text, or by Id 1 when the
                        // element is absent; no match throws FormatException.
                        List<ICriterion> crit = new List<ICriterion>();
                        //NISTMethodType over
                        if (dwOp["NISTMethodType"] != null)
                        {
                            crit.Add(Restrictions.Eq("Method", dwOp["NISTMethodType"].InnerText));
                        }
                        else // added 11/5/2018  
                        {
                            crit.Add(Restrictions.Eq("Id", 1));
                        }

                        NISTMethodType[] nmt = ActiveRecordMediator<NISTMethodType>.FindAll(crit.ToArray());
                        if (nmt.Count() > 0)
                        {
                            log.NISTMethodType = nmt[0];
                        }
                        else
                        {
                            throw new FormatException("NISTMethodType is not valid.");
                        }

                        //NISTRequiredMethodType
                        crit.Clear();
                        // The same criteria list, cleared above, is reused for the required method
                        // type.
                        if (dwOp["NISTRequiredMethodType"] != null)
                        {
                            crit.Add(Restrictions.Eq("Method", dwOp["NISTRequiredMethodType"].InnerText));
                        }
                        else // added 11/5/2018   
                        {
                            crit.Add(Restrictions.Eq("Id", 1));
                        }


                        nmt = ActiveRecordMediator<NISTMethodType>.FindAll(crit.ToArray());
                        if (nmt.Count() > 0)
                        {
                            log.NISTRequiredMethodType = nmt[0];
                        }
                        else
                        {
                            throw new FormatException("NISTRequiredMethodType is not valid.");
                        }
                    }

                    // Pre-test
                    preTestLog = null;

                    // Two pre-test layouts are read: flat elements with the status Index on
                    // PreTestResult, or a nested PreTest element that carries the Index itself and
                    // holds the counts.
                    if (dwOp["PreTestResult"] != null) // 2.9
                    {
                        preTestLog = new PreTestLog
                        {
                            SectorsRead = GetInt64(dwOp["PreTestSectorsRead"]),
                            DurationSeconds = GetInt32(dwOp["PreTestDurationSeconds"]),
                            DiskOperationLog = log
                        };
                        var id = GetAttributeInt32(dwOp["PreTestResult"], "Index");
                        preTestLog.OperationStatus = ActiveRecordMediator<OperationStatus>.FindByPrimaryKey(id);
                    }
                    else if (dwOp["PreTest"] != null)
                    {
                        var preTest = dwOp["PreTest"];
                        var id = GetAttributeInt32(preTest, "Index");
                        preTestLog = new PreTestLog
                        {
                            SectorsRead = GetInt64(preTest["PreTestSectorsRead"]),
                            DurationSeconds = GetInt32(preTest["PreTestSeconds"]),
                            OperationStatus = ActiveRecordMediator<OperationStatus>.FindByPrimaryKey(id),
                            DiskOperationLog = log
                        };
                    }
                    if (preTestLog != null)
                    {
                        // Collected across all operations; the DiskOperationLog link lets
                        // SaveToDatabase pick the pre-test that belongs to each log.
                        preTestLogs.Add(preTestLog);
                    }

                    // -1 again marks sector counts absent from the file.
                    log.SectorsOverwritten = GetInt64(dwOp["SectorsOverwritten"], -1);
                    log.SectorsNotOverwritten = GetInt64(dwOp["SectorsNotOverwritten"], -1);
                    log.SectorsVerified = GetInt64(dwOp["SectorsVerified"], -1);
                    log.Verification = GetString(dwOp["Verification"]);

                    if (veriLog != null)
                    {
                        // Copies the operation's UUID so the veri record can be tied to its log.
                        veriLog.UUID = log.UUID;
                        veriLog.Method = GetString(dwOp["Method"]);
                        veriLog.ExpectedRepeatedByte = GetString(dwOp["ExpectedRepeatedByte"]);
                        veriLog.ExpectedPercentToVerify = GetString(dwOp["ExpectedPercentToVerify"]);
                        veriLog.ActualCandidatePercentVerified = GetString(dwOp["ActualCandidatePercentVerified"]);

                        veriLog.UserAccessibleSectorsOnDrive = GetInt64(dwOp["UserAccessibleSectorsOnDrive"]);
                        veriLog.NumSectorsCheckedDuringVerification = GetInt64(dwOp["NumSectorsCheckedDuringVerification"]);
                        veriLog.SkippedSectorsAtBeginning = GetInt32(dwOp["SkippedSectorsAtBeginning"]);
                        veriLog.SkippedSectorsAtEnd = GetInt32(dwOp["SkippedSectorsAtEnd"]);

                        veriLog.DriveByteErrorsDetected = GetInt64(dwOp["DriveByteErrorsDetected"]);

                        // Added before veriLog is replaced, which keeps veriLogs in the same order
                        // as logs.
                        veriLogs.Add(veriLog);
                        veriLog = new VeriDriveOperationLog();
                        InitializeForVeriDrive(false);
                    }

                    // Parse S.M.A.R.T. attributes
                    if (dwOp["PreWipeSmartAttributes"] != null)
                    {
                        // Each child of the attributes element is one attribute whose own children
                        // hold ID, Name and values; they are parsed before log is cleared because
                        // ParseSmartItems writes into the current log.
                        foreach (XmlNode attrib in dwOp["PreWipeSmartAttributes"])
                        {
                            ParseSmartItems(attrib, true);
                        }
                    }
                    if (dwOp["PostWipeSmartAttributes"] != null)
                    {
                        foreach (XmlNode attrib in dwOp["PostWipeSmartAttributes"])
                        {
                            ParseSmartItems(attrib, false);
                        }
                    }

                    // Add missing methods
                    if (log.DiskOperationType.Id == HardwareTestOperationTypeId)
                    {
                        // Hardware-test operations get fixed method names, PatternIndex 48 (the
                        // code of the character '0') and zero sector counts in place of the values
                        // read above.
                        log.PatternName = "Hardware Testing and Diagnostics";
                        log.PatternShortName = "Hardware Testing and Diagnostics";
                        log.PatternIndex = (byte)'0';
                        log.SectorsNotOverwritten = 0;
                        log.SectorsOverwritten = 0;
                    }

                    var drVendor = GetString(dwOp["Vendor"]);
                    var drModel = GetString(dwOp["Product"]);
                    var drSerial = GetString(dwOp["Serial"]);
                    var drGigs = dwOp["Gigabytes"] == null ? 0
                                    : ConvertSizeStringToGigabytes(dwOp["Gigabytes"].InnerText);
                    var drSsd = GetBool(dwOp["IsSSD"]);
                    var drMediaType = GetString(dwOp["DriveMediaType"]);

                    // Added for Linux hardware not being readable in StartX
                    if (string.IsNullOrEmpty(drVendor) && string.IsNullOrEmpty(drModel) && string.IsNullOrEmpty(drSerial)
                        && (log.DiskOperationType.Id == HardwareTestOperationTypeId || log.DiskOperationType.Id == VerifyOperationTypeId))
                    {
                        // The synthetic value is the prefix plus the JobUUID, so all such
                        // operations of one job share one disk while different jobs get different
                        // disks.
                        var fake = "FAKE_" + log.JobUUID;
                        drVendor = fake;
                        drModel = fake;
                        drSerial = fake;
                    }

                    var bHDadd = false; // added 10/30/2018

                    if (computer != null)
                    {
                        // Matching is by serial alone: a disk with the same serial on this
                        // computer is reused, otherwise a new one is created with the operation's
                        // device index.
                        var hardDisk = from disk in computer.HardDisks where disk.Serial == drSerial select disk;

                        if (hardDisk.Count() > 0)
                        {
                            log.HardDisk = hardDisk.ElementAt(0);
                            bHDadd = true;
                        }
                    }

                    if (!bHDadd) // added 10/30/2018
                    {
                        var hardDisk = new HardDisk
                        {
                            Vendor = drVendor,
                            Product = drModel,
                            Serial = drSerial,
                            Gigabytes = drGigs,
                            IsSSD = drSsd,
                            Interface = "",
                            Firmware = "",
                            SystemIndex = DeviceIndex,
                            Computer = computer,
                            RaidDisks = new List<RaidDisk>(),
                            DriveMediaType = drMediaType,
                            TrimType = "",
                            PSID = ""
                        };
                        log.HardDisk = hardDisk;

                        computer.HardDisks.Add(hardDisk);
                    }

                    // log is cleared so the next Operation starts a new log, and ImportXML's
                    // desktop branch then finds logs filled.
                    logs.Add(log);
                    log = null;
                }
            }
        }

        /// <summary>
        /// Reads the label/value items of a sectioned report's hardware subsection into the
        /// computer. Labels must match exactly, trailing colon included; labels starting with
        /// "Drive " become disks and those starting with "DVD-" or "CD-" become multimedia cards.
        /// Compound values are split by cutting each labelled part from its marker to the end of
        /// the string, so parts are removed starting from the last one.
        /// </summary>
        public void ParseHardwareItems(XmlNodeList items)
        {
            string temp = "";

            foreach (XmlNode item in items)
            {
                string iTitle = item["itemtitle"].InnerText;
                string iData = item["data"].InnerText;

                switch (iTitle)
                {
                    case "Computer Vendor:":
                        computer.Vendor = iData;
                        break;

                    case "Computer Model:":
                        computer.Model = iData;
                        break;

                    case "Computer Serial:":
                        computer.ComputerSerial = iData;
                        break;

                    case "Motherboard Vendor:":
                        computer.MotherboardVendor = iData;
                        break;

                    case "Motherboard Model:":
                        computer.MotherboardModel = iData;
                        break;

                    case "USB Ports:":
                        // Convert.ToInt32 throws on empty or non-numeric text, failing the import.
                        computer.UsbPorts = Convert.ToInt32(iData);
                        break;

                    case "USB2 Ports:":
                        computer.Usb2Ports = Convert.ToInt32(iData);
                        break;

                    case "USB3 Ports:":
                        computer.Usb3Ports = Convert.ToInt32(iData);
                        break;

                    case "Processor:":
                        Cpu cpu = new Cpu
                        {
                            Name = "",
                            NumCores = 0,
                            L1Cache = "",
                            L2Cache = "",
                            L3Cache = "",
                            CPUIdent = "",
                            Speed = "",
                            Vendor = ""
                        };

                        // For "CPU X, Speed: 2.4GHz, Cores: 4, L1 Cache: 64KB, L2 Cache: 512KB"
                        // the L2 tail is cut first, then L1, Cores and Speed, leaving "CPU X" as
                        // the name; a value without a comma is taken whole as the name.
                        if (iData.IndexOf(',') > 0)
                        {
                            if (iData.IndexOf(", L2 Cache:") > 0)
                            {
                                // Substring runs to the end of the string, so this part must be
                                // the last one still present; cutting it off before the next test
                                // keeps the earlier tails intact.
                                temp = iData.Substring(iData.IndexOf(", L2 Cache:"));
                                iData = iData.Replace(temp, "");
                                temp = temp.Replace(", L2 Cache:", "");
                                temp = temp.Trim();
                                cpu.L2Cache = temp;
                            }
                            if (iData.IndexOf(", L1 Cache:") > 0)
                            {
                                temp = iData.Substring(iData.IndexOf(", L1 Cache:"));
                                iData = iData.Replace(temp, "");
                                temp = temp.Replace(", L1 Cache:", "");
                                temp = temp.Trim();
                                cpu.L1Cache = temp;
                            }
                            if (iData.IndexOf("Cores:") > 0)
                            {
                                temp = iData.Substring(iData.IndexOf(", Cores:"));
                                iData = iData.Replace(temp, "");
                                temp = temp.Replace(", Cores:", "");
                                temp = temp.Trim();
                                cpu.NumCores = Convert.ToInt16(temp);
                            }
                            if (iData.IndexOf(", Speed:") > 0)
                            {
                                temp = iData.Substring(iData.IndexOf(", Speed:"));
                                iData = iData.Replace(temp, "");
                                temp = temp.Replace(", Speed:", "");
                                temp = temp.Trim();
                                cpu.Speed = temp;
                            }
                            // Commas still left inside the name are dropped, so "CPU, X" becomes
                            // "CPU X".
                            iData = iData.Replace(",", "");
                        }

                        cpu.Name = iData;
                        cpu.Name = cpu.Name.Trim();
                        cpu.Computer = computer;
                        computer.Cpus.Add(cpu);
                        break;

                    case "RAM:":
                        if (iData.IndexOf(',') > 0)
                        {
                            // Only the text before the first comma is kept, so "8 GB, 2 sticks"
                            // gives "8 GB".
                            computer.Memory = iData.Substring(0, iData.IndexOf(','));
                        }
                        else
                        {
                            computer.Memory = iData;
                        }
                        break;

                    case "NIC:":
                        Nic nic = new Nic();

                        // The value is taken apart from its end: MAC address, then Product, then
                        // Vendor, each cut from its marker to the end and stripped of trailing
                        // commas. "Vendor: A, Product: B, MAC Address: M" gives Serial "M",
                        // Product "B" and Vendor "A".
                        if (iData.IndexOf("MAC Address:") >= 0)
                        {
                            nic.Serial = iData.Substring(iData.IndexOf("MAC Address: ", 0));
                            iData = iData.Replace(nic.Serial, "");
                            iData = iData.Trim();
                            nic.Serial = nic.Serial.Replace("MAC Address: ", "");
                        }
                        if (iData.IndexOf("Product") >= 0)
                        {
                            nic.Product = iData.Substring(iData.IndexOf("Product"));
                            iData = iData.Replace(nic.Product, "");
                            nic.Product = nic.Product.Replace("Product: ", "");
                            nic.Product = nic.Product.Trim();
                            if (nic.Product.LastIndexOf(",") > 0)
                            {
                                nic.Product = nic.Product.Remove(nic.Product.LastIndexOf(","), 1);
                            }
                            if (iData.LastIndexOf(",") > 0)
                            {
                                iData = iData.Remove(iData.LastIndexOf(","), 1);
                            }
                        }
                        if (iData.IndexOf("Vendor") >= 0)
                        {
                            nic.Vendor = iData.Substring(iData.IndexOf("Vendor"));
                            iData = iData.Replace(nic.Vendor, "");
                            nic.Vendor = nic.Vendor.Replace("Vendor: ", "");
                            nic.Vendor = nic.Vendor.Trim();
                            if (nic.Vendor.IndexOf(",") > 0)
                            {
                                nic.Vendor = nic.Vendor.Remove(nic.Vendor.LastIndexOf(","), 1);
                            }
                            if (iData.IndexOf(",") > 0)
                            {
                                iData = iData.Remove(iData.LastIndexOf(","), 1);
                            }
                        }

                        nic.Computer = computer;
                        nic.Speed = "";
                        nic.PciId = "";
                        computer.Nics.Add(nic);
                        break;

                    case "Display Adapter:":
                        VideoCard videoCard = new VideoCard { Computer = computer };

                        // Product, or Model when Product is absent, is cut off first as a tail; a
                        // leftover leading ", " is removed before the vendor is read, so "Vendor:
                        // A, Product: B" gives Product "B" and Vendor "A".
                        if (iData.IndexOf("Product:") >= 0)
                        {
                            videoCard.Product = iData.Substring(iData.IndexOf("Product: ", 0));
                            iData = iData.Replace(videoCard.Product, "");
                            iData = iData.Trim();
                            videoCard.Product = videoCard.Product.Replace("Product: ", "");
                        }
                        else if (iData.IndexOf("Model:") >= 0)
                        {
                            videoCard.Product = iData.Substring(iData.IndexOf("Model: ", 0));
                            iData = iData.Replace(videoCard.Product, "");
                            iData = iData.Trim();
                            videoCard.Product = videoCard.Product.Replace("Model: ", "");
                        }
                        if (iData.IndexOf(", ") == 0)
                        {
                            iData = iData.Remove(0, 2);
                        }
                        if (iData.IndexOf("Vendor:") >= 0)
                        {
                            videoCard.Vendor = iData.Substring(iData.IndexOf("Vendor: ", 0));
                            videoCard.Vendor = videoCard.Vendor.Replace("Vendor: ", "");
                            videoCard.Vendor = videoCard.Vendor.Trim();
                            if (videoCard.Vendor.LastIndexOf(',') == videoCard.Vendor.Length - 1)
                            {
                                videoCard.Vendor = videoCard.Vendor.Remove(videoCard.Vendor.LastIndexOf(','));
                            }
                        }

                        videoCard.PciId = "";
                        computer.VideoCards.Add(videoCard);
                        break;
                }

                // Labels such as "Drive 0" mark disks; the value is cut from its end in the order
                // Size, Serial, Model or Product, Vendor, and a missing part is stored as
                // "Unavailable". "Vendor: V, Model: M, Serial: S, Size: 500 GB" gives 500
                // gigabytes, serial "S" and product "M".
                if (iTitle.IndexOf("Drive ") == 0)
                {
                    HardDisk disk = new HardDisk();

                    if (iData.IndexOf("Size:") >= 0)
                    {
                        temp = iData.Substring(iData.IndexOf("Size: "));
                        iData = iData.Replace(temp, "");
                        temp = temp.Replace("Size: ", "");
                        disk.Gigabytes = ConvertSizeStringToGigabytes(temp);
                    }

                    if (iData.IndexOf("Serial:") >= 0)
                    {
                        disk.Serial = iData.Substring(iData.IndexOf("Serial:"));
                        iData = iData.Replace(disk.Serial, "");
                        disk.Serial = disk.Serial.Replace("Serial: ", "");
                        disk.Serial = disk.Serial.Trim();
                        if (disk.Serial[disk.Serial.Length - 1] == ',')
                        {
                            disk.Serial = disk.Serial.Remove(disk.Serial.Length - 1);
                        }
                    }
                    else
                    {
                        disk.Serial = "Unavailable";
                    }

                    if (iData.IndexOf("Model:") >= 0 || iData.IndexOf("Product:") >= 0)
                    {
                        if (iData.IndexOf("Model:") >= 0)
                        {
                            disk.Product = iData.Substring(iData.IndexOf("Model: "));
                        }
                        else
                        {
                            disk.Product = iData.Substring(iData.IndexOf("Product: "));
                        }
                        iData = iData.Replace(disk.Product, "");
                        disk.Product = disk.Product.Replace("Model: ", "");
                        disk.Product = disk.Product.Replace("Product: ", "");
                        disk.Product = disk.Product.Trim();
                        if (disk.Product[disk.Product.Length - 1] == ',')
                        {
                            disk.Product = disk.Product.Remove(disk.Product.Length - 1);
                        }
                    }
                    else
                    {
                        disk.Product = "Unavailable";
                    }

                    if (iData.IndexOf("Vendor:") >= 0)
                    {
                        disk.Vendor = iData.Substring(iData.IndexOf("Vendor: "));
                        iData = iData.Replace(disk.Vendor, "");
                        disk.Vendor = disk.Vendor.Replace("Vendor: ", "");
                        disk.Vendor = disk.Vendor.Trim();
                    }
                    else
                    {
                        disk.Vendor = "Unavailable";
                    }

                    disk.Computer = computer;
                    disk.RaidDisks = new List<RaidDisk>();
                    computer.HardDisks.Add(disk);
                }
                else if (iTitle.IndexOf("DVD-") == 0 || iTitle.IndexOf("CD-") == 0)
                {
                    // Optical drives are recorded as multimedia cards with the whole value as
                    // product.
                    MultimediaCard card = new MultimediaCard
                    {
                        Computer = computer,
                        Product = iData,
                        Vendor = "Unavailable"
                    };
                    computer.MultimediaCards.Add(card);
                }
            }
        }

        /// <summary>
        /// Reads two levels: each child element of the test node names a test type, and each of its
        /// own children becomes one sub-test named after its element, with its Notes and Result
        /// text. A Memory element containing a Pattern element gives Type "Memory" and Name
        /// "Pattern". hardwareTest must already exist, since every sub-test is added to it.
        /// </summary>
        public void ParseHardwareTestNode(XmlNode hardwareTestNode)
        {
            foreach (XmlNode testTypeNode in hardwareTestNode.ChildNodes)
            {
                string testType = testTypeNode.Name;

                foreach (XmlNode testNode in testTypeNode.ChildNodes)
                {
                    var subTest = new HardwareSubTest
                    {
                        HardwareTest = hardwareTest,
                        Type = testType,
                        Notes = GetString(testNode["Notes"]),
                        Result = GetString(testNode["Result"]),
                        Name = testNode.Name
                    };
                    hardwareTest.SubTests.Add(subTest);
                }
            }
        }

        /// <summary>
        /// Reads the label/value items of a sectioned wipe or verify subsection into log, with
        /// nIndex tracking which disk later drive labels refer to. Items after a custom-field
        /// label, up to "Duration:", are stored as numbered user fields. Labels are taken in report
        /// order: drive details apply to the disk chosen by the last "Target Drive:", and
        /// "Duration:" adds to the start time already read. At the end the operation type is
        /// resolved by name, and a missing row throws FormatException.
        /// </summary>
        public void ParseWipeItems(XmlNodeList items)
        {
            // nIndex -1 means no target drive has been read yet; idx numbers user fields from 1.
            int nIndex = -1;
            bool isUserFieldSection = false;
            int idx = 1;

            foreach (XmlNode item in items)
            {
                XmlNode itemTitle = item["itemtitle"];
                XmlNode data = item["data"];
                string iTitle = itemTitle.InnerText;
                string iData = data.InnerText;

                // Inside the user-field run each item fills UserName{n} and User{n} with its label
                // and value; the item still goes through the switch below as well.
                if (isUserFieldSection)
                {
                    if (iTitle == "Duration:")
                    {
                        // Last item in the Custom Field section.
                        isUserFieldSection = false;
                    }
                    else
                    {
                        // Extra fields are dynamic so I use reflection 
                        // to figure out which fields to look at.
                        if (userfields == null)
                        {
                            userfields = new CustomFields();
                            userfields.Initialize();
                        }
                        
                        // A number with no public writable property is skipped, but idx still
                        // advances.
                        PropertyInfo pi = userfields.GetType().GetProperty(string.Format("UserName{0}", idx), BindingFlags.Public | BindingFlags.Instance);
                        if (null != pi && pi.CanWrite)
                        {
                            pi.SetValue(userfields, iTitle, null);
                        }
                        pi = userfields.GetType().GetProperty(string.Format("User{0}", idx), BindingFlags.Public | BindingFlags.Instance);
                        if (null != pi && pi.CanWrite)
                        {
                            pi.SetValue(userfields, iData, null);
                        }
                        ++idx;
                    }
                }

                switch (iTitle)
                {
                    case "UUID:":
                        log.UUID = iData;
                        break;

                    case "Software Used:":
                        log.Tool = iData;
                        break;

                    case "Target Drive:":
                        if (iData.IndexOf("Logical Volume") != -1)
                        {
                            // Logical volumes are skipped: continue moves to the next item and
                            // leaves nIndex and log.HardDisk unchanged.
                            continue;
                        }

                        iData = iData.Replace("Physical Drive ", "");
                        // "Physical Drive 2" gives index 2; any other non-numeric text throws.
                        nIndex = Convert.ToInt32(iData);

                        if (computer.HardDisks.Count > nIndex)
                        {
                            log.HardDisk = computer.HardDisks.ElementAt(nIndex);
                        }
                        else
                        {
                            // Missing positions are padded with empty disks so the index exists;
                            // with one disk and index 2, two disks are added.
                            for (int i = 0; i <= nIndex; ++i)
                            {
                                if (computer.HardDisks.Count <= i)
                                {
                                    AddHardDisk();
                                }
                            }
                            log.HardDisk = computer.HardDisks.ElementAt(nIndex);
                        }
                        break;

                    case "Vendor:":
                    case "Drive Vendor:":
                        // A vendor label before any target drive creates a new disk and makes it
                        // the log's disk.
                        if (nIndex == -1)
                        {
                            nIndex = AddHardDisk();
                            log.HardDisk = computer.HardDisks.ElementAt(nIndex);
                        }
                        if (computer.HardDisks.Count > nIndex)
                        {
                            computer.HardDisks.ElementAt(nIndex).Vendor = iData;
                        }                        
                        break;

                    case "Drive Model:":
                        if (computer.HardDisks != null && nIndex > -1)
                        {
                            if (computer.HardDisks.Count > nIndex)
                            {
                                computer.HardDisks.ElementAt(nIndex).Product = iData;
                            }
                        }
                        break;

                    case "Drive Size:":
                        if (computer.HardDisks != null && nIndex > -1)
                        {
                            if (computer.HardDisks.Count > nIndex)
                            {
                                computer.HardDisks.ElementAt(nIndex).Gigabytes = ConvertSizeStringToGigabytes(iData);
                            }
                        }
                        break;

                    case "Drive Serial:":
                        // Without a chosen disk the serial selects an already listed disk, and no
                        // match throws; with a disk chosen, the serial fills in only an empty one.
                        if (log.HardDisk == null)
                        {
                            foreach (HardDisk hd in computer.HardDisks)
                            {
                                if (iData.CompareTo(hd.Serial) == 0)
                                {
                                    log.HardDisk = hd;
                                    break;
                                }
                            }

                            if (log.HardDisk == null)
                            {
                                throw new FormatException(string.Format("Unable to identify HardDisk: {0}", iData));
                            }
                        }
                        else if (computer.HardDisks.ElementAt(nIndex).Serial.Length == 0)
                        {
                            computer.HardDisks.ElementAt(nIndex).Serial = iData;
                        }
                        break;

                    case "Computer ID:":
                        log.CustomComputerId = iData;
                        break;

                    case "Time:":
                        // The word "at " between date and time is removed before parsing with the
                        // current culture.
                        iData = iData.Replace("at ", "");
                        iData.Trim();
                        log.StartTime = DateTime.Parse(iData);
                        break;

                    case "Action Result:":
                        log.Success = iData.Equals("Success", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "Kernel Version:":
                        log.Kernel = iData;
                        break;

                    case "User name:":
                    case "Username:":
                        log.Username = iData;
                        break;

                    case "Custom field:":
                    case "Custom Field:":
                        log.CustomField = iData;
                        // The run of user fields starts with the next item; this item itself holds
                        // only the custom field.
                        isUserFieldSection = true;
                        break;

                    case "Duration:":
                        // Duration also ends the user-field run; it must follow "Time:" because
                        // the end time is the start time plus this span.
                        isUserFieldSection = false;

                        var timeSpan = TimeSpan.Parse(iData);
                        log.EndTime = log.StartTime + timeSpan;
                        break;

                    case "Wipe Method:":
                        log.PatternName = iData;
                        // A wipe method always sets the type name to "Wipe", while a verify
                        // method's text becomes the type name itself.
                        log.DiskOperationType.Name = "Wipe";
                        log.DiskOperationType.DiskOperationLogs.Add(log);
                        break;

                    case "Verify Method:":
                        log.PatternName = iData;
                        log.DiskOperationType.Name = iData;
                        log.DiskOperationType.DiskOperationLogs.Add(log);
                        break;

                    case "Dirty Sectors:":
                        log.DirtySectors = Convert.ToInt32(iData);
                        break;

                    case "Drive Errors Detected:":
                        log.Errors = Convert.ToInt32(iData);
                        break;

                    case "DCO found:":
                    case "DCO Found:":
                        log.DcoFound = iData.Equals("Yes", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "DCO removed:":
                    case "DCO Removed:":
                        log.DcoRemoved = iData.Equals("Yes", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "HPA found:":
                    case "HPA Found:":
                        log.HpaFound = iData.Equals("Yes", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "HPA removed:":
                    case "HPA Removed:":
                        log.HpaRemoved = iData.Equals("Yes", StringComparison.OrdinalIgnoreCase);
                        break;

                    case "Secure Erase Passes:":
                        log.SecureErasePasses = Convert.ToInt16(iData);
                        break;

                    case "SSDWhiteListLevel:":
                        log.SSDSuportLevel = iData;
                        break;

                    case "Pre-wipe SMART health status:":
                        log.SmartOverallPre = iData;
                        break;

                    case "Post-wipe SMART health status:":
                        log.SmartOverallPost = iData;
                        break;
                }
            }

            //Find and add the disktype
            IEnumerable<DiskOperationType> disktype =
                from dt in ActiveRecordMediator<DiskOperationType>.FindAll(
                 new List<ICriterion>
                    {
                        Restrictions.Eq("Name", log.DiskOperationType.Name)
                    }.ToArray()) select dt;
            // The type name must match a stored row exactly; a "Verify Method:" value with no
            // operation type of that name throws here.
            if (disktype.Count() > 0)
            {
                log.DiskOperationType = disktype.ElementAt(0);
            }
            else
            {
                throw new FormatException("DiskOperationType is not valid.");
            }
        }

        /// <summary>
        /// Gives a log an upper-case GUID as UUID or JobUUID when either is empty, and retags job
        /// fields to a newly made JobUUID. When no job fields exist but custom fields were read,
        /// they are converted into job fields numbered from 1 in the order GetCustomFields returns
        /// them. A null log is ignored; UUID and JobUUID are read through Length, so they must not
        /// be null.
        /// </summary>
        public void CheckAndUpdateUUIDandUserFields(DiskOperationLog l)
        {
            if (l != null)
            {
                // Detera imports may not have the UUID attribute in each log so generate one if necessary.
                if (l.UUID.Length == 0)
                {
                    l.UUID = Guid.NewGuid().ToString().ToUpper();
                }
                // All job fields then point at the new JobUUID, whichever log it was created for.
                if (l.JobUUID.Length == 0)
                {
                    l.JobUUID = Guid.NewGuid().ToString().ToUpper();

                    // Update the JobUUID if we just created it. Also, save the UserFields for the Job
                    if (jobUserFieldsList != null)
                    {
                        foreach (JobUserFields jobUserField in jobUserFieldsList)
                        {
                            jobUserField.JobUUID = l.JobUUID;
                        }
                    }
                }

                // Once the list exists this conversion does not run again, so later logs reuse the
                // fields made for the first.
                if ((jobUserFieldsList == null) && (userfields != null))
                {
                    IList<KeyValuePair<string, string>> customFields = userfields.GetCustomFields();

                    foreach (KeyValuePair<string, string> kvp in customFields)
                    {
                        // FieldIndex comes from IndexOf, which finds the first equal pair, so two
                        // identical name/value pairs get the same index.
                        var jobUserField = new JobUserFields()
                        {
                            FieldName = kvp.Key,
                            FieldValue = kvp.Value,
                            FieldIndex = customFields.IndexOf(kvp) + 1,
                            JobUUID = l.JobUUID
                        };
                        if (jobUserFieldsList == null)
                        {
                            jobUserFieldsList = new List<JobUserFields>();
                        }
                        jobUserFieldsList.Add(jobUserField);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one SmartInfo from the child elements of one attribute node and adds it to the
        /// current log; a node without children adds nothing. A non-numeric ID is stored as 0
        /// instead of failing the import.
        /// </summary>
        public void ParseSmartItems(XmlNode smartNode, bool bPreWipe)
        {
            // Is at least one attribute specified?
            if (smartNode.ChildNodes.Count > 0)
            {
                var attribute = new SmartInfo
                {
                    PreWipe = bPreWipe,
                    DiskOperationLog = log
                };

                foreach (XmlNode node in smartNode.ChildNodes)
                {
                    string name = node.Name;
                    string val = node.InnerText;

                    switch (name)
                    {
                        case "ID":
                            try
                            {
                                attribute.SmartId = Convert.ToInt32(val);
                            }
                            catch (Exception)
                            {
                                attribute.SmartId = 0;
                            }
                            break;

                        case "Name":
                            attribute.Name = val;
                            break;

                        case "Flag":
                            attribute.Flags = val;
                            break;

                        case "Value":
                            attribute.Value = val;
                            break;

                        case "Worst":
                            attribute.Worst = val;
                            break;

                        case "Threshold":
                            attribute.Threshold = val;
                            break;

                        case "Type":
                            attribute.Type = val;
                            break;

                        case "Updated":
                            attribute.Updated = val;
                            break;

                        case "WhenFailed":
                            attribute.WhenFailed = val;
                            break;

                        case "RawValue":
                            attribute.RawValue = val;
                            break;
                    }
                }

                log.SmartInfo.Add(attribute);
            }
        }

        /// <summary>
        /// Adds one RaidDisk per child of the RAID list to parent, mapping Model or Product to
        /// Product and Size or Gigabytes to gigabytes; other child names are ignored.
        /// </summary>
        public void ParseRaidItems(XmlNode raidDrives, HardDisk parent)
        {
            // Are any RAID drives specified?
            if (raidDrives.ChildNodes.Count > 0)
            {
                foreach (XmlNode raidNode in raidDrives.ChildNodes)
                {
                    RaidDisk raidDisk = new RaidDisk
                    {
                        HardDisk = parent
                    };

                    foreach (XmlNode node in raidNode.ChildNodes)
                    {
                        string name = node.Name;
                        string val = node.InnerText;

                        switch (name)
                        {
                            case "Vendor":
                                raidDisk.Vendor = val;
                                break;

                            case "Model":
                            case "Product":
                                raidDisk.Product = val;
                                break;

                            case "Serial":
                                raidDisk.Serial = val;
                                break;

                            case "Size":
                            case "Gigabytes":
                                raidDisk.Gigabytes = ConvertSizeStringToGigabytes(val);
                                break;

                            case "Location":
                                raidDisk.Location = val;
                                break;
                        }
                    }

                    parent.RaidDisks.Add(raidDisk);
                }
            }
        }

        /// <summary>
        /// Works like the node overload but on the itemtitle/data pairs of a sectioned report,
        /// whose labels end in a colon; all items of one subsection form one SmartInfo, and here a
        /// non-numeric ID throws and fails the import.
        /// </summary>
        public void ParseSmartItems(XmlNodeList items, bool bPreWipe)
        {
            if (items.Count > 0)
            {
                var attribute =
                    new SmartInfo
                    {
                        PreWipe = bPreWipe,
                        DiskOperationLog = log
                    };

                foreach (XmlNode item in items)
                {
                    XmlNode itemTitle = item["itemtitle"];
                    XmlNode data = item["data"];
                    string iTitle = itemTitle.InnerText;
                    string iData = data.InnerText;

                    switch (iTitle)
                    {
                        case "ID:":
                            attribute.SmartId = Convert.ToInt32(iData);
                            break;

                        case "Name:":
                            attribute.Name = iData;
                            break;

                        case "Flag:":
                            attribute.Flags = iData;
                            break;

                        case "Value:":
                            attribute.Value = iData;
                            break;

                        case "Worst:":
                            attribute.Worst = iData;
                            break;

                        case "Threshold:":
                            attribute.Threshold = iData;
                            break;

                        case "Type:":
                            attribute.Type = iData;
                            break;

                        case "Updated:":
                            attribute.Updated = iData;
                            break;

                        case "WhenFailed:":
                            attribute.WhenFailed = iData;
                            break;

                        case "RawValue:":
                            attribute.RawValue = iData;
                            break;
                    }
                }

                log.SmartInfo.Add(attribute);
            }
        }


        #endregion

        #region -- Save Helpers --

        /// <summary>
        /// Returns true when a matching operation is already stored, and then writes nothing;
        /// returns false after saving the computer, the hardware test and, when currentLog is
        /// given, the log with its custom fields, job fields, veri record, pre-tests and SMART
        /// data. With a null log only the hardware is saved. All work runs in one session scope
        /// that is flushed at the end.
        /// </summary>
        public bool SaveToDatabase(DiskOperationLog currentLog, VeriDriveOperationLog vCurrentLog)
        {
            var rv = false;

            using (var scope = new SessionScope(FlushAction.Auto))
            {
                bool bHardDiskFound = false;

                List<ICriterion> crit = new List<ICriterion>();

                // The stored-computer search runs only when at least one identity value is known,
                // but then all three must match the stored computer.
                if ((computer.ComputerSerial != "Unavailable") ||
                        (computer.MotherboardVendor != "Unavailable") ||
                            (computer.MotherboardModel != "Unavailable"))
                {
                    if (currentLog != null)
                    {
                        crit.Add(Restrictions.Eq("ComputerSerial", computer.ComputerSerial));
                        crit.Add(Restrictions.Eq("MotherboardVendor", computer.MotherboardVendor));
                        crit.Add(Restrictions.Eq("MotherboardModel", computer.MotherboardModel));
                        
                        // Several stored computers can share these values; each is searched for
                        // the log's disk.
                        Computer[] comp = ActiveRecordMediator<Computer>.FindAll(crit.ToArray());
                        if (comp.Count() > 0)
                        {
                            foreach (Computer dbRecord in comp)
                            {
                                foreach (var disk in dbRecord.HardDisks)
                                {
                                    // A stored disk equal to the log's disk under HardDisk.Equals
                                    // makes the log and the computer use the stored records, so
                                    // the saves below update those instead of adding copies.
                                    if (disk.Equals(currentLog.HardDisk))
                                    {
                                        bHardDiskFound = true;
                                        currentLog.HardDisk = disk;
                                        computer = dbRecord;
                                        break;
                                    }
                                }

                                if (bHardDiskFound)
                                {
                                    // A duplicate is found by UUID when the log has one; otherwise
                                    // by a start time within one minute on the same disk, so a
                                    // start of 10:00:30 matches stored logs from 09:59:30 to
                                    // 10:01:30. An empty or "None found" serial skips the time
                                    // test.
                                    if (currentLog.UUID.Length != 0)
                                    {
                                        crit.Clear();
                                        crit.Add(Restrictions.Eq("UUID", currentLog.UUID));
                                        IEnumerable<DiskOperationLog> dLog =
                                                ActiveRecordMediator<DiskOperationLog>.FindAll(crit.ToArray());
                                        if (dLog.Count() > 0)
                                        {
                                            rv = true;
                                            // break leaves the loop over stored computers as soon
                                            // as a duplicate is found.
                                            break;
                                        }
                                    }
                                    else if (currentLog.HardDisk.Serial.Length > 0
                                            && currentLog.HardDisk.Serial.CompareTo("None found") != 0)
                                    {
                                        crit.Clear();
                                        // No UUID, add one minute before and after as a restriction

                                        TimeSpan Span = new TimeSpan(0, 1, 0); // 1 minute
                                        DateTime lowerS = new DateTime(currentLog.StartTime.Ticks); //Copy by value
                                        DateTime upperS = new DateTime(currentLog.StartTime.Ticks); //Copy by value
                                        // DateTime is immutable, so the widened bounds are assigned.
                                        if (lowerS != DateTime.MinValue)
                                        {
                                            // Skipped at exactly DateTime.MinValue or MaxValue,
                                            // where the shift would leave the valid range and
                                            // throw.
                                            lowerS = lowerS.Subtract(Span);
                                        }
                                        if (upperS != DateTime.MaxValue)
                                        {
                                            upperS = upperS.Add(Span);
                                        }
                                        crit.Add(Restrictions.Ge("StartTime", lowerS));
                                        crit.Add(Restrictions.Le("StartTime", upperS));
                                        // HardDisk.Id here is the stored disk's id, taken over
                                        // from the match above.
                                        crit.Add(Restrictions.Eq("HardDisk.Id", currentLog.HardDisk.Id));

                                        IEnumerable<DiskOperationLog> dLog =
                                                ActiveRecordMediator<DiskOperationLog>.FindAll(crit.ToArray());
                                        if (dLog.Count() > 0)
                                        {
                                            rv = true;
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

                // Discovery tool may have wiped entire system including data drives.
                // If we find and entry with a matching JobUUID the tool must have wiped entire system.
                if (currentLog != null && currentLog.Tool.Contains("Detalys"))
                {
                    // For tools with this marker in their name, any stored log with the same
                    // JobUUID counts as a duplicate, even on a different disk.
                    crit.Clear();
                    crit.Add(Restrictions.Eq("JobUUID", currentLog.JobUUID));

                    IEnumerable<DiskOperationLog> dLog =
                            ActiveRecordMediator<DiskOperationLog>.FindAll(crit.ToArray());
                    if (dLog.Count() > 0)
                    {
                        rv = true;
                    }
                }

                if (!bHardDiskFound)
                {
                    if (currentLog != null)
                    {
                        crit.Clear();
                        crit.Add(Restrictions.Eq("Serial", currentLog.HardDisk.Serial));

                        IEnumerable<HardDisk> disks =
                                ActiveRecordMediator<HardDisk>.FindAll(crit.ToArray());
                        if (disks.Count() > 0)
                        {
                            bHardDiskFound = true;
                        }
                    }
                }

                // Saves in dependency order: the computer first, then records that refer to it or
                // to the log.
                if (rv == false)
                {
                    computer.Save();

                    if (hardwareTest != null)
                    {
                        // The test is pointed at the computer kept above, which may be the stored
                        // one.
                        hardwareTest.Computer = computer;
                        hardwareTest.Save();
                    }

                    if (currentLog != null)
                    {
                        // The log is saved after its computer and before the records that point to
                        // it.
                        currentLog.Save();

                        if (userfields != null)
                        {
                            // The same custom-field record is linked to each log this method
                            // saves.
                            userfields.DiskOperationLog = currentLog;
                            userfields.Save();
                        }

                        // The whole job field list is saved for each log of a report.
                        if ((jobUserFieldsList != null) && (jobUserFieldsList.Count > 0))
                        {
                            foreach (JobUserFields jobUserFields in jobUserFieldsList)
                            {
                                jobUserFields.Save();
                            }
                        }

                        if (vCurrentLog != null)
                        {
                            vCurrentLog.Save();
                        }

                        // Each operation saves only its own pre-test.
                        foreach (PreTestLog preTest in preTestLogs.Where(pre => pre.DiskOperationLog == currentLog))
                        {
                            preTest.Save();
                        }

                        if (currentLog.SmartInfo != null && currentLog.SmartInfo.Count > 0)
                        {
                            foreach (SmartInfo smartInfo in currentLog.SmartInfo)
                            {
                                smartInfo.Save();
                            }
                        }
                    }
                    // Writes all pending changes before the scope closes.
                    scope.Flush();

                }
            }

            return rv;
        }

        #endregion

        #region -- Data Helpers --

        /// <summary>
        /// Builds the exact text whose hash is compared with a log's security code; any change in
        /// order, spacing or formatting changes every computed code. Tool versions from 8.2 add the
        /// sanitize, Opal and NIST fields and the HPA, DCO and AMAX flags, and from 9.3 the lock
        /// flag is 1 only when a lock was found and not removed. jobUserFieldsList must be non-null
        /// when this runs.
        /// </summary>
        private string GetValuesForHash(DiskOperationLog currentLog)
        {
            // Duration as two-digit fields, so 1 h 5 min 9 s gives "01:05:09"; days are not
            // included.
            string tstr = string.Format("{0}:{1}:{2}",
                            currentLog.Duration.Hours.ToString("D2"),
                            currentLog.Duration.Minutes.ToString("D2"),
                            currentLog.Duration.Seconds.ToString("D2"));

            // The "/" in a custom format is the current culture's date separator, so this text
            // depends on the culture.
            string stime = currentLog.StartTime.ToString("MM/dd/yyyy HH:mm:ss");

            string secs = string.Format("{0} {1} {2}", currentLog.SectorsOverwritten,
                                            currentLog.SectorsNotOverwritten, currentLog.SectorsVerified);

            string cf = "";
            if (jobUserFieldsList.Count > 0)
            {
                foreach (JobUserFields jobUserField in jobUserFieldsList)
                {
                    // Each field adds "name value " with a trailing space, in list order.
                    cf += string.Format("{0} {1} ", jobUserField.FieldName, jobUserField.FieldValue);
                }
            }

            var vals = string.Format("wipedrive {0} {1} {2} wipedrive {3} {4} {5} {6} wipedrive {7} {8}",
                    currentLog.HardDisk.Serial, currentLog.HardDisk.Product, currentLog.HardDisk.Vendor,
                    currentLog.Success ? 1 : 0, currentLog.PatternShortName, tstr, stime, secs, cf);

            vals += currentLog.Options;

            // The version is read from the tool text by Utils.GetVersionStringAsVersion.
            Version TempVer = Utils.GetVersionStringAsVersion(currentLog.Tool);
            if (TempVer.CompareTo(new Version(8, 2)) >= 0)
            {
                vals += string.Format("{0} {1} {2} wipedrive {3} {4} {5}", currentLog.SanitizeDeviceBlockErasePasses,
                            currentLog.SanitizeDeviceCryptoErasePasses,
                            currentLog.SanitizeDeviceOverwritePasses,
                            currentLog.OpalCryptoErasePasses,
                            currentLog.SecureErasePasses,
                            currentLog.NISTMethodType.Method);

                int lockRemoveVal = currentLog.DcoLocked ? 1 : 0;
                // A drive that was locked and had the lock removed gives 1 before 9.3 and 0 from
                // 9.3 on.
                if (TempVer.CompareTo(new Version(9, 3)) >= 0)
                    lockRemoveVal = ((currentLog.DcoLocked == true) && (currentLog.DcoLockRemoved == false)) ? 1 : 0;

                vals += string.Format("{0} {1} {2} {3} {4} {5} {6}",
                    currentLog.HpaFound ? 1 : 0,
                    currentLog.HpaRemoved ? 1 : 0,
                    currentLog.DcoFound ? 1 : 0,
                    currentLog.DcoRemoved ? 1 : 0,
                    lockRemoveVal, 
                    currentLog.AmaxFound ? 1 : 0,
                    currentLog.AmaxRemoved ? 1 : 0);
            }

            // An odd-length string gets a fixed suffix appended; the side that produces security
            // codes must build identical text for the codes to match.
            if ((vals.Length % 2) != 0)
            {
                vals += "BelveLor";
            }

            return vals;
        }

        #endregion

        #region -- Misc Conversion Helpers --

        /// <summary>
        /// Picks the unit by substring: "MB" multiplies by 0.001, "TB" by 1000, and anything else
        /// is read as gigabytes with "GB" removed. "512 MB" gives 0.512, "2 TB" gives 2000 and
        /// "256" gives 256. Parsing uses the invariant culture, so the decimal separator is ".",
        /// and unparsable text gives 0.
        /// </summary>
        private float ConvertSizeStringToGigabytes(string value)
        {
            float factor = 1;

            if (value.Contains("MB"))
            {
                value = value.Replace("MB", "");
                value = value.Trim();
                factor = 0.001f;
            }
            else if (value.Contains("TB"))
            {
                value = value.Replace("TB", "");
                value = value.Trim();
                factor = 1000;
            }
            else
            {
                value = value.Replace("GB", "");
                value = value.Trim();
            }

            float size;
            float.TryParse(value, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out size);
            return size * factor;
        }

        /// <summary>
        /// Loads all rows and filters them in memory; First() throws InvalidOperationException when
        /// no row has the id, which ImportXML turns into a false result.
        /// </summary>
        private DiskOperationType GetDiskOperationTypeById(int id)
        {
            IEnumerable<DiskOperationType> type =
                from dt in ActiveRecordMediator<DiskOperationType>.FindAll()
                where dt.Id == id
                select dt;
            return type.First();
        }

        /// <summary>
        /// The name comparison is exact and case-sensitive; no match throws like the id lookup.
        /// </summary>
        private DiskOperationType GetDiskOperationTypeByName(string name)
        {
            IEnumerable<DiskOperationType> type =
                from dt in ActiveRecordMediator<DiskOperationType>.FindAll()
                where dt.Name == name
                select dt;
            return type.First();
        }

        /// <summary>
        /// Same in-memory lookup as for operation types; an unknown id throws.
        /// </summary>
        private TpmType GetTpmTypeById(int id)
        {
            IEnumerable<TpmType> type =
                from dt in ActiveRecordMediator<TpmType>.FindAll()
                where dt.Id == id
                select dt;
            return type.First();
        }

        /// <summary>
        /// Same in-memory lookup; ImportXML uses id 1 for reports without TPM data.
        /// </summary>
        private TpmActionType GetTpmActionTypeById(int id)
        {
            IEnumerable<TpmActionType> type =
                from dt in ActiveRecordMediator<TpmActionType>.FindAll()
                where dt.Id == id
                select dt;
            return type.First();
        }

        #endregion

        #region -- XmlNode Helpers --

        /// <summary>
        /// Returns def when the node or the attribute is missing; an empty attribute gives an empty
        /// string, not def.
        /// </summary>
        private string GetAttribute(XmlNode node, string name, string def = "")
        {
            return node?.Attributes.GetNamedItem(name)?.InnerText ?? def;
        }
        
        /// <summary>
        /// A missing node, a missing attribute or text that is not a whole number within the short
        /// range gives def; "40000" is out of range and also gives def.
        /// </summary>
        private short GetAttributeInt16(XmlNode node, string name, short def = 0)
        {
            if (!short.TryParse(node?.Attributes.GetNamedItem(name)?.InnerText, out var rv))
            {
                rv = def;
            }

            return rv;
        }
        
        /// <summary>
        /// Same rules as the short variant, with the int range.
        /// </summary>
        private int GetAttributeInt32(XmlNode node, string name, int def = 0)
        {
            if (!int.TryParse(node?.Attributes.GetNamedItem(name)?.InnerText, out var rv))
            {
                rv = def;
            }

            return rv;
        }
        
        /// <summary>
        /// def applies only when the node is missing; a present but empty element gives "".
        /// </summary>
        private string GetString(XmlNode node, string def = "")
        {
            return node?.InnerText ?? def;
        }
        
        /// <summary>
        /// Absent, empty or out-of-range text gives def; TryParse uses the current culture.
        /// </summary>
        private short GetInt16(XmlNode node, short def = 0)
        {
            if (!short.TryParse(node?.InnerText, out var rv))
            {
                rv = def;
            }

            return rv;
        }
        
        /// <summary>
        /// Same rules as GetInt16, with the int range.
        /// </summary>
        private int GetInt32(XmlNode node, int def = 0)
        {
            if (!int.TryParse(node?.InnerText, out var rv))
            {
                rv = def;
            }

            return rv;
        }
        
        /// <summary>
        /// Same rules, with the long range used for sector counts.
        /// </summary>
        private long GetInt64(XmlNode node, long def = 0)
        {
            if (!long.TryParse(node?.InnerText, out var rv))
            {
                rv = def;
            }

            return rv;
        }

        /// <summary>
        /// Same rules; values above 255 give def.
        /// </summary>
        private byte GetByte(XmlNode node, byte def = 0)
        {
            if (!byte.TryParse(node?.InnerText, out var rv))
            {
                rv = def;
            }

            return rv;
        }

        /// <summary>
        /// True only for "Yes" or "True" in any letter case; "1" or a missing node gives false.
        /// </summary>
        private bool GetBool(XmlNode node, bool def = false)
        {
            var val = node?.InnerText ?? "";
            return (new List<string>() { "Yes", "True" }).Contains(val, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads h:m:s from the first three colon-separated parts, so "01:30:05" gives 1 h 30 min 5
        /// s and "26:00:00" gives 26 hours. Fewer than three parts or a missing node gives zero,
        /// and non-numeric parts throw.
        /// </summary>
        private TimeSpan GetTimeSpan(XmlNode node)
        {
            string[] parts = (node?.InnerText ?? "").Split(':');

            if (parts.Length >= 3)
            {
                int h = int.Parse(parts[0]);
                int m = int.Parse(parts[1]);
                int s = int.Parse(parts[2]);
                return new TimeSpan(h, m, s);
            }
            return new TimeSpan(0, 0, 0);
        }

        #endregion

        #region -- DataWipe Import --

        /// <summary>
        /// Recomputes a log's security code: the value string is hashed with SHA-256, each of the
        /// first 16 bytes is XORed with the byte 16 places later, and each result is written in
        /// decimal with no separator. Bytes 10 and 3 give "9", and 200 and 1 give "201", so a code
        /// is 16 to 48 digits long. The log passes when this text equals its SecurityCode, and
        /// hardware-test logs always pass. The values and both codes are written to the console.
        /// </summary>
        private bool CheckLogValidity(DiskOperationLog currentLog)
        {
            string vals = GetValuesForHash(currentLog);
            Console.WriteLine("values: <{0}>", vals);

            SHA256 sha256Hash = SHA256.Create();
            // Hash the wipe log values
            byte[] hash = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(vals));
            Array tmpArr1 = Array.CreateInstance(typeof(Byte), hash.Length / 2);
            Array tmpArr2 = Array.CreateInstance(typeof(Byte), hash.Length / 2);
            Array.Copy(hash, tmpArr1, hash.Length / 2);
            Array.Copy(hash, hash.Length / 2, tmpArr2, 0, hash.Length / 2);

            string securitycode = "";
            for (int i = 0; i < hash.Length / 2; ++i)
            {
                securitycode += string.Format("{0}",
                    (byte)((byte)tmpArr1.GetValue(i) ^ (byte)tmpArr2.GetValue(i)));
            }

            Console.WriteLine("calc:<{0}>", securitycode);
            Console.WriteLine("xml: <{0}>", currentLog.SecurityCode);

            bool bRv = currentLog.SecurityCode.CompareTo(securitycode) == 0;
            if (currentLog.DiskOperationType.Id == HardwareTestOperationTypeId)
                bRv = true;
            return bRv;
        }

        /// <summary>
        /// Copies the children of the Android root into aDevice and aLog; times and dates arrive as
        /// separate elements and are joined as "time date" before DateTime.Parse, which uses the
        /// current culture. Missing start or finish elements leave only a space, which fails to
        /// parse and ends the import with false.
        /// </summary>
        private void ParseAndroidLog(XmlNode datawipeNode)
        {
            string startTime = "";
            string startDate = "";
            string finishTime = "";
            string finishDate = "";

            foreach (XmlNode node in datawipeNode.ChildNodes)
            {
                string name = node.Name;
                string val = node.InnerText;

                switch (name)
                {
                    // Delete Operation Start and Finish Info 
                    case "Result":
                        aLog.Result = val;
                        break;
                    case "StartTime":
                        startTime = val;
                        break;
                    case "StartDate":
                        startDate = val;
                        break;
                    case "FinishTime":
                        finishTime = val;
                        break;
                    case "FinishDate":
                        finishDate = val;
                        break;
                    // Device Information
                    case "Manufacturer":
                        aDevice.Manufacturer = val;
                        break;
                    case "Model":
                        aDevice.Model = val;
                        break;
                    case "OperatingSystem":
                        aDevice.OperatingSystem = val;
                        break;
                    case "BuildVersion":
                        aDevice.BuildVersion = val;
                        break;
                    case "DeviceId":
                        aDevice.DeviceID = val;
                        break;
                    case "SerialNumber":
                        aDevice.SerialNumber = val;
                        break;
                    case "WiFiAddress":
                        aDevice.WifiAddress = val;
                        break;
                    case "ProductType":
                        aDevice.ProductType = val;
                        break;
                    case "ProductVersion":
                        aDevice.ProductVersion = val;
                        break;
                    case "IMEI":
                        aDevice.IMEI = val;
                        break;
                    case "IMSI":
                        aDevice.IMSI = val;
                        break;
                    case "ECID":
                        aDevice.ECID = val;
                        break;
                    case "HandsetMemorySize":
                        aDevice.HandsetMemorySize = val;
                        break;
                    case "MemoryCardSize":
                        aDevice.MemoryCardSize = val;
                        break;
                    case "MemoryCardSerialNumber":
                        aDevice.MemoryCardSerial = val;
                        break;
                    // Delete Operation Information
                    case "WipePasses":
                        aLog.WipePasses = val;
                        break;
                    case "WipeType":
                        aLog.WipeType = val;
                        break;
                    case "InternalMemoryWiped":
                        aLog.InternalMemoryWiped = val;
                        break;
                    case "ExternalMemoryWiped":
                        aLog.ExternalMemoryWiped = val;
                        break;
                    // Software and User Information
                    case "DeviceInfoVersion":
                        aLog.DeviceInfoVersion = val;
                        break;
                    case "DeviceWipeVersion":
                        aLog.DeviceWipeVersion = val;
                        break;
                    case "DataWipeVersion":
                        aLog.DataWipeVersion = val;
                        break;
                    case "UserName":
                        aLog.Username = val;
                        break;
                    case "LicenseId":
                        aLog.LicenseId = val;
                        break;
                    case "WipeId":
                        aLog.WipeID = val;
                        break;
                    case "LicenseName":
                        aLog.LicenseName = val;
                        break;
                }
            }

            startTime = startTime + " " + startDate;
            aLog.StartTime = DateTime.Parse(startTime);
            finishTime = finishTime + " " + finishDate;
            aLog.EndTime = DateTime.Parse(finishTime);
            aLog.AndroidDevice = aDevice;
        }

        /// <summary>
        /// Returns true, saving nothing, when a device with the same serial exists and a log with
        /// the same non-empty WipeID is stored; otherwise saves aDevice and aLog. An empty WipeID
        /// therefore always leads to a save, and WipeID must not be null since its Length is read.
        /// </summary>
        public bool SaveAndroidToDatabase()
        {
            using (new SessionScope(FlushAction.Auto))
            {
                IEnumerable<AndroidOperationLog> androidLogs;
                List<ICriterion> crit = new List<ICriterion>();
                // The WipeID check runs only when a device with this serial is already stored.
                crit.Add(Restrictions.Eq("SerialNumber", aDevice.SerialNumber));

                AndroidDevice[] device = ActiveRecordMediator<AndroidDevice>.FindAll(crit.ToArray());

                bool bFound = false;
                if (device.Count() > 0)
                {
                    if (aLog.WipeID.Length != 0)
                    {
                        crit.Clear();
                        crit.Add(Restrictions.Eq("WipeID", aLog.WipeID));

                        androidLogs = ActiveRecordMediator<AndroidOperationLog>.FindAll(crit.ToArray());
                        if (androidLogs.Count() > 0)
                        {
                            bFound = true;
                        }
                    }
                }

                if (bFound == false)
                {
                    // aDevice is saved even when a device with the same serial exists but the wipe
                    // is new.
                    aDevice.SaveAndFlush();
                    aLog.SaveAndFlush();
                }

                return bFound;
            }
        }

        #endregion

        #region -- iOS Import Methods --

        /// <summary>
        /// Copies the children of an iOS action element into iLog and the device fields into
        /// iDevice, then links the device to the log. Success is true only for the exact text "1",
        /// and the number fields throw on non-numeric text, failing the import.
        /// </summary>
        private void ParseiOSLog(XmlNode actionNode)
        {
            foreach (XmlNode node in actionNode.ChildNodes)
            {
                string name = node.Name;
                string val = node.InnerText;

                switch (name)
                {
                    case "WipePattern":
                        iLog.PatternName = val;
                        break;

                    case "Success":
                        iLog.Success = val.CompareTo("1") == 0;
                        break;

                    case "WipeResult":
                        iLog.WipeResult = val;
                        break;

                    case "StartTime":
                        iLog.StartTime = DateTime.Parse(val);
                        break;

                    case "EndTime":
                        iLog.EndTime = DateTime.Parse(val);
                        break;

                    case "OverwriteFails":
                        iLog.OverWriteFails = Convert.ToInt32(val);
                        break;

                    case "VerifyFails":
                        iLog.VerifyFails = Convert.ToInt32(val);
                        break;

                    case "OverwritePasses":
                        iLog.OverwritePasses = Convert.ToInt32(val);
                        break;

                    case "VerifyPasses":
                        iLog.VerifyPasses = Convert.ToInt32(val);
                        break;

                    case "UUID":
                        iLog.UUID = val;
                        break;

                    case "Devices":
                        foreach (XmlNode deviceNode in node.ChildNodes)
                        {
                            ParseiOSDeviceItems(deviceNode);
                        }
                        break;
                }
            }

            iLog.IOSDevice = iDevice;
        }

        /// <summary>
        /// Serial is reset for each device, so a device without one is stored with an empty serial;
        /// with several devices the values of the last one win, while fields a later device omits
        /// keep earlier values.
        /// </summary>
        private void ParseiOSDeviceItems(XmlNode deviceItems)
        {
            if (deviceItems != null)
            {
                iDevice.Serial = "";
                foreach (XmlNode node in deviceItems.ChildNodes)
                {
                    string name = node.Name;
                    string val = node.InnerText;

                    switch (name)
                    {
                        case "Serial":
                        case "SerialNumber":
                            iDevice.Serial = val;
                            break;
                        case "IMEI":
                            iDevice.IMEI = val;
                            break;
                        case "Model":
                            iDevice.Model = val;
                            break;
                        case "Product":
                            iDevice.Product = val;
                            break;
                        case "Vendor":
                            iDevice.Vendor = val;
                            break;
                        case "Generation":
                            iDevice.Generation = val;
                            break;
                        case "Color":
                            iDevice.Color = val;
                            break;
                        case "Memory":
                            iDevice.Memory = val;
                            break;
                        case "Radio":
                            iDevice.Radio = val;
                            break;
                        case "ConsumerModel":
                            iDevice.ConsumerModel = val;
                            break;
                        case "OSVersion":
                            iDevice.OSVersion = val;
                            break;
                        case "WifiMAC":
                            iDevice.WifiMAC = val;
                            break;
                        case "BluetoothMAC":
                            iDevice.BluetoothMAC = val;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Looks up the device by serial; when it exists the log is linked to the stored device and
        /// checked for a stored log on that device starting within one minute, so a start of
        /// 10:00:30 matches stored logs from 09:59:30 to 10:01:30. A new device is saved first,
        /// then the log unless a match was found. Exceptions from either save are swallowed, and
        /// the result is true only when a matching log exists.
        /// </summary>
        public bool SaveiOSToDatabase()
        {
            using (new SessionScope(FlushAction.Auto))
            {
                List<ICriterion> crit = new List<ICriterion>();
                crit.Add(Restrictions.Eq("Serial", iDevice.Serial));

                bool bFound = false;
                IOSDevice[] devices = ActiveRecordMediator<IOSDevice>.FindAll(crit.ToArray());
                bool bDeviceFound = false;
                if (devices.Count() > 0)
                {
                    bDeviceFound = true;
                    // The log belongs to the stored device, not to the unsaved copy parsed from the file.
                    iLog.IOSDevice = devices[0];
  
                    crit.Clear();
                    TimeSpan Span = new TimeSpan(0, 1, 0); // 1 minute
                    DateTime lowerS = new DateTime(iLog.StartTime.Ticks); //Copy by value
                    DateTime upperS = new DateTime(iLog.StartTime.Ticks); //Copy by value
                    // DateTime is immutable, so the widened bounds are assigned.
                    lowerS = lowerS.Subtract(Span);
                    upperS = upperS.Add(Span);
                    crit.Add(Restrictions.Ge("StartTime", lowerS));
                    crit.Add(Restrictions.Le("StartTime", upperS));
                    crit.Add(Restrictions.Eq("IOSDevice.Id", devices[0].Id));

                    IEnumerable<IOSOperationLog> iosLogs = ActiveRecordMediator<IOSOperationLog>.FindAll(crit.ToArray());
                    if (iosLogs.Count() > 0)
                    {
                        bFound = true;
                    }
                }

                try
                {
                    if (bDeviceFound == false)
                    {
                        iDevice.SaveAndFlush();
                    }

                    if (bFound == false)
                    {
                        iLog.SaveAndFlush();
                    }
                }
                catch (Exception )
                {
                    // Duplicate key for new device
                }
                
                return bFound;
            }
        }
        #endregion
    }
}
