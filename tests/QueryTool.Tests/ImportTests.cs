/*
 * Imports the sample logs under Logs, plus files the tests write as they run, into a fresh
 * database per test, then reads back what was stored. Every test first calls
 * TestDatabase.CreateAndSignIn, because imports rely on the ActiveRecord setup that sign-in makes.
 * Each import goes through TestDatabase.Import, which uses a new XmlLogImport and starts its
 * found, valid and invalid-password flags at false, true and false. Most checks on related records
 * run inside a SessionScope so the records reached through a log can be loaded. The tests cover
 * disk, VeriDrive, hardware-test, iOS, Android and audit logs, repeat imports, encrypted files,
 * validation and a non-log file.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Castle.ActiveRecord;
using QueryToolModels;
using Xunit;

namespace QueryTool.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Loads every T whose property equals value and fails the test unless there is exactly
        /// one, which it returns. With a record as value, as for CustomFields below, it matches by
        /// that reference.
        /// </summary>
        private static T Single<T>(string property, object value) where T : class =>
            Assert.Single(ActiveRecordMediator<T>.FindAllByProperty(property, value));

        [Theory]
        [InlineData(DbType.NAME_PSQL)]
        [InlineData(DbType.NAME_MYSQL)]
        public void ImportsAJobsLog(string type)
        {
            // Creates a new qt_test_N database from the schema for this server type and signs in
            // to it; if sign-in fails, the test fails with DbInitializer.ErrorText.
            TestDatabase.CreateAndSignIn(type);

            // found stays false because the database is new. valid stays true because validation
            // is off, which is what TestDatabase.Import passes by default.
            Assert.True(TestDatabase.Import(TestDatabase.Log("jobs.xml"), out bool found, out bool valid, out _));
            Assert.False(found);
            Assert.True(valid);

            using (new SessionScope())
            {
                // The job's values (user, custom computer id, job field) must reach the operation
                // log, and its disk, computer and CPU are created from the same file.
                var log = Single<DiskOperationLog>("UUID", "OP-1");
                Assert.Equal("JOB-1", log.JobUUID);
                Assert.True(log.Success);
                Assert.Equal("Wipe", log.DiskOperationType.Name);
                Assert.Equal("DoD 5220.22-M - 3 Pass", log.PatternShortName);
                Assert.Equal(new DateTime(2024, 3, 1, 11, 30, 0), log.EndTime);
                Assert.Equal("alice", log.Username);
                Assert.Equal("ASSET-7", log.CustomComputerId);
                Assert.Equal("DSK-1", log.HardDisk.Serial);
                Assert.Equal(500f, log.HardDisk.Gigabytes);
                Assert.Equal("PC-100", log.HardDisk.Computer.ComputerSerial);
                Assert.Equal("CPU X", Assert.Single(log.HardDisk.Computer.Cpus).Name);
                // There is exactly one job field, compared as a (name, value) pair.
                var field = Assert.Single(log.JobFields);
                Assert.Equal(("Order", "42"), (field.FieldName, field.FieldValue));
            }
        }

        [Fact]
        public void EveryOperationOfEachJobKeepsItsJobsUserNameAndItsOwnPreTest()
        {
            // twojobs.xml holds two jobs. OP-A and OP-B take dave from the first and OP-C takes
            // erin from the second. Each operation keeps its own pre-test log, and OP-C has none.
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            Assert.True(TestDatabase.Import(TestDatabase.Log("twojobs.xml"), out _, out _, out _));

            Assert.Equal("dave", Single<DiskOperationLog>("UUID", "OP-A").Username);
            Assert.Equal("dave", Single<DiskOperationLog>("UUID", "OP-B").Username);
            Assert.Equal("erin", Single<DiskOperationLog>("UUID", "OP-C").Username);
            Assert.Equal(100, Single<DiskOperationLog>("UUID", "OP-A").PreTestLog.SectorsRead);
            Assert.Equal(200, Single<DiskOperationLog>("UUID", "OP-B").PreTestLog.SectorsRead);
            Assert.Null(Single<DiskOperationLog>("UUID", "OP-C").PreTestLog);
        }

        [Fact]
        public void ImportsAnOlderSectionLogWithItsCustomFields()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            // The params overload asserts that each import returns true, naming the file on
            // failure.
            TestDatabase.Import("section.xml");

            using (new SessionScope())
            {
                var log = Single<DiskOperationLog>("UUID", "OLD-1");
                Assert.False(log.Success);
                Assert.Equal("Wipe", log.DiskOperationType.Name);
                // An older section log fills PatternName, where the jobs.xml test checked
                // PatternShortName.
                Assert.Equal("DoD 5220.22-M - 3 Pass", log.PatternName);
                Assert.Equal(new DateTime(2019, 5, 6, 8, 45, 0), log.EndTime);
                Assert.Equal("old custom", log.CustomField);
                Assert.Equal("OLD-DSK", log.HardDisk.Serial);
                Assert.Equal("PC-OLD", log.HardDisk.Computer.ComputerSerial);
                // The field name keeps its trailing colon as written, both in the job field and in
                // the CustomFields row found through its log.
                var field = Assert.Single(log.JobFields);
                Assert.Equal(("Bay:", "7"), (field.FieldName, field.FieldValue));
                Assert.Equal("Bay:", Single<CustomFields>("DiskOperationLog", log).UserName1);
            }
        }

        [Fact]
        public void ImportsAnActionLogWithItsUserFields()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            TestDatabase.Import("action.xml");

            using (new SessionScope())
            {
                var log = Single<DiskOperationLog>("UUID", "ACT-1");
                Assert.Equal("DSK-X", log.HardDisk.Serial);
                // The action log's user field is stored twice: as the log's only CustomFields row,
                // with the name in UserName1 and the value in User1, and as a job field with the
                // same pair.
                Assert.Equal(("Bay", "4"), (Assert.Single(log.CustomFields).UserName1, log.CustomFields[0].User1));
                var field = Assert.Single(log.JobFields);
                Assert.Equal(("Bay", "4"), (field.FieldName, field.FieldValue));
            }
        }

        [Fact]
        public void ImportsAVeriDriveLogWithItsJobInfo()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            TestDatabase.Import("veridrive.xml");

            using (new SessionScope())
            {
                // VeriDrive results land in two records reached from the log: the per-drive
                // operation, and the job with its drive-selection method.
                var log = Single<DiskOperationLog>("UUID", "VOP-1");
                Assert.Equal("VeriDrive", log.DiskOperationType.Name);
                Assert.Equal("VD-DSK", log.HardDisk.Serial);
                Assert.Equal(2048, log.VeriDriveOperation.NumSectorsCheckedDuringVerification);
                Assert.Equal("Full", log.VeriDriveOperation.Method);
                Assert.Equal("All", log.VeriDriveJob.VeriDriveSelectionMethod.Name);
                Assert.Equal(2, log.VeriDriveJob.TotalNumberOfDrivesAvailable);
            }
        }

        [Fact]
        public void ImportsAHardwareOnlyReportWithItsHardwareTest()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            TestDatabase.Import("hardwaretest.xml");

            using (new SessionScope())
            {
                // The report has no operation log to look up, so the single HardwareTest in the
                // database is taken. Its first subtest is checked as a (type, name, result)
                // triple.
                var test = Assert.Single(ActiveRecordMediator<HardwareTest>.FindAll());
                Assert.Equal("PC-400", test.Computer.ComputerSerial);
                Assert.Equal(("Memory", "Ram", "Passed"), (test.SubTests[0].Type, test.SubTests[0].Name, test.SubTests[0].Result));
            }
        }

        [Fact]
        public void ImportsAnIOSLog()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            TestDatabase.Import("ios.xml");

            var log = Single<IOSOperationLog>("UUID", "IOS-1");
            Assert.True(log.Success);
            Assert.Equal("Crypto Erase", log.PatternName);
            Assert.Equal(new DateTime(2024, 4, 1, 9, 10, 0), log.EndTime);
            Assert.Equal("IPH-1", log.IOSDevice.Serial);
            Assert.Equal("350000000000001", log.IOSDevice.IMEI);

            // A second file, copied from ios.xml with a new UUID and its hours moved from 09 to
            // 15, stands for a later wipe of the same device.
            string later = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(later, File.ReadAllText(TestDatabase.Log("ios.xml")).Replace("IOS-1", "IOS-2").Replace("T09:", "T15:"));
            Assert.True(TestDatabase.Import(later, out _, out _, out _));
            // The later log must reuse the existing device row: only one IOSDevice exists, and
            // IOS-2 points at its Id.
            Assert.Equal(Assert.Single(ActiveRecordMediator<IOSDevice>.FindAll()).Id, Single<IOSOperationLog>("UUID", "IOS-2").IOSDevice.Id);
        }

        [Fact]
        public void ImportsAnAndroidLog()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            TestDatabase.Import("android.xml");

            using (new SessionScope())
            {
                // Android logs are looked up by WipeID, and Result is kept as the text from the
                // log, here "1".
                var log = Single<AndroidOperationLog>("WipeID", "W-1");
                Assert.Equal("1", log.Result);
                Assert.Equal(new DateTime(2024, 5, 2, 10, 0, 0), log.StartTime);
                Assert.Equal("LIC-9", log.LicenseId);
                Assert.Equal("AND-1", log.AndroidDevice.SerialNumber);
                Assert.Equal("359900000000002", log.AndroidDevice.IMEI);
            }
        }

        [Fact]
        public void ImportsAnAuditWrittenByCreateXml()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);
            // The folder is its own, so the single file in it is the one CreateXML writes.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The audit is built in memory with a results row read by key 4 from the schema's
            // data. It is not saved, only written out as XML.
            var audit = new AuditLog
            {
                UUID = "AUD-1",
                OperationUUID = "OP-1",
                HardDiskSerial = "DSK-1",
                Success = false,
                AuditLogResults = ActiveRecordMediator<AuditLogResults>.FindByPrimaryKey(4),
                AuditDateTime = new DateTime(2024, 6, 1, 12, 30, 15),
                Username = "carol"
            };
            new AuditXmlLog().CreateXML(audit, folder);

            string file = Assert.Single(Directory.GetFiles(folder));
            // The first import stores the audit; the second finds it already there and sets found.
            Assert.True(TestDatabase.Import(file, out bool found, out _, out _));
            Assert.False(found);
            Assert.True(TestDatabase.Import(file, out found, out _, out _));
            Assert.True(found);

            using (new SessionScope())
            {
                var stored = Single<AuditLog>("UUID", "AUD-1");
                // Every written field must come back, and the results row is compared by its
                // Result text.
                Assert.Equal(("OP-1", "DSK-1", false, "NotFound", "carol"),
                    (stored.OperationUUID, stored.HardDiskSerial, stored.Success, stored.AuditLogResults.Result, stored.Username));
                // The time includes seconds, so the XML must keep them for this equality to hold.
                Assert.Equal(audit.AuditDateTime, stored.AuditDateTime);
            }
        }

        [Fact]
        public void ImportingTheSameLogTwiceStoresItOnce()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            // Import returns true both times; only found differs.
            Assert.True(TestDatabase.Import(TestDatabase.Log("jobs.xml"), out bool found, out _, out _));
            Assert.False(found);
            Assert.True(TestDatabase.Import(TestDatabase.Log("jobs.xml"), out found, out _, out _));
            Assert.True(found);

            // The second import adds neither a log nor a second computer.
            Assert.Single(ActiveRecordMediator<DiskOperationLog>.FindAll());
            Assert.Single(ActiveRecordMediator<Computer>.FindAll());
        }

        [Fact]
        public void ImportsAnEncryptedLogOnlyWithTheRightPassword()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml.enc");
            // The file is built the way the importer must read it. The AES key is the SHA-256 of
            // the UTF-8 password, the 16-byte IV sits in front of the ciphertext, and the whole is
            // stored as Base64 text. Aes.Create defaults to CBC with PKCS7 padding.
            using (var aes = Aes.Create())
            {
                aes.Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("secret"));
                // The IV is the bytes 1 through 16, so the file comes out the same on every run.
                aes.IV = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
                byte[] plain = File.ReadAllBytes(TestDatabase.Log("jobs.xml"));
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                File.WriteAllText(file, Convert.ToBase64String(aes.IV.Concat(cipher).ToArray()));
            }

            // A wrong password makes Import return false and set invalidPassword, and nothing is
            // stored.
            Assert.False(TestDatabase.Import(file, out _, out _, out bool invalidPassword, "wrong"));
            Assert.True(invalidPassword);
            Assert.Empty(ActiveRecordMediator<DiskOperationLog>.FindAll());

            // The same file with the right password imports jobs.xml's operation.
            Assert.True(TestDatabase.Import(file, out _, out _, out invalidPassword, "secret"));
            Assert.False(invalidPassword);
            Single<DiskOperationLog>("UUID", "OP-1");
        }

        [Fact]
        public void ALogWhoseSecurityCodeDoesNotMatchOrIsMissingIsNotStored()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            // With validation on, Import still returns true but clears valid and stores nothing.
            Assert.True(TestDatabase.Import(TestDatabase.Log("jobs.xml"), out _, out bool valid, out _, validate: true));

            Assert.False(valid);
            Assert.Empty(ActiveRecordMediator<DiskOperationLog>.FindAll());

            // A second log, twodisks.xml, is refused the same way.
            Assert.True(TestDatabase.Import(TestDatabase.Log("twodisks.xml"), out _, out valid, out _, validate: true));

            Assert.False(valid);
            Assert.Empty(ActiveRecordMediator<DiskOperationLog>.FindAll());
        }

        [Fact]
        public void AFileThatIsNoLogIsRefused()
        {
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);

            // A file that is no log fails the import without being reported as an already stored
            // log or as a wrong password.
            Assert.False(TestDatabase.Import(TestDatabase.Log("notalog.xml"), out bool found, out _, out bool invalidPassword));
            Assert.False(found);
            Assert.False(invalidPassword);
        }
    }
}
