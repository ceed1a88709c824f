/*
 * Each test starts from a new database filled by the constructor. It then sets fields on the
 * shared QueryFilters instance and checks Count<T> and GetPage<T> for the nine record types.
 * Counts returns the nine counts in a fixed order and All holds them unfiltered. Each expected
 * array reads against that order: a filter narrows exactly the positions whose numbers drop. The
 * constructor ends with Filters.Reset, so filters set by an earlier test do not carry over.
 */
using System;
using System.Data.Common;
using System.Linq;
using Castle.ActiveRecord;
using QueryToolModels;
using Xunit;

namespace QueryTool.Tests
{
    /// <summary>
    /// The browsing query of the nine grids, on records imported from the test logs and two
    /// mobile operations stored the way the mobile tool stores them.
    /// </summary>
    public class QueryTests
    {
        /// <summary>
        /// This is read on every use; the tests set fields on this one instance and clear them with
        /// Reset.
        /// </summary>
        private static QueryFilters Filters => QueryFilters.Instance;
        /// <summary>
        /// This is the constructor's database name, kept so a test can reconnect and change rows
        /// with plain SQL.
        /// </summary>
        private readonly string database;

        public QueryTests()
        {
            database = TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);
            TestDatabase.Import("jobs.xml", "twodisks.xml", "section.xml", "veridrive.xml", "ios.xml", "android.xml");
            using (var db = TestDatabase.Connect(DbType.NAME_PSQL, database))
            {
                // Mobile records go in by plain SQL: one license, two devices and two operations a
                // day apart. UID-1 has status 1 and the license; UID-2 has status 2 and a null
                // license.
                Insert(db, "INSERT INTO ps_license (license_id, product_name) VALUES (@p0, @p1)", "LIC-E1", "Mobile Eraser");
                Insert(db, "INSERT INTO ps_device (device_id, serial_number, imei, memory_size) VALUES (@p0, @p1, @p2, 64)", "DEV-1", "MSER-1", "111111111111111");
                Insert(db, "INSERT INTO ps_device (device_id, serial_number, imei, memory_size) VALUES (@p0, @p1, @p2, 128)", "DEV-2", "MSER-2", "222222222222222");
                Insert(db, "INSERT INTO ps_volume_operation (id, uid, license_id, device_id, timestamp, status, utc_offset, duration, error_code) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 0, 60, 0)",
                    1, "UID-1", "LIC-E1", "DEV-1", new DateTime(2024, 8, 1, 10, 0, 0, DateTimeKind.Utc), 1);
                Insert(db, "INSERT INTO ps_volume_operation (id, uid, license_id, device_id, timestamp, status, utc_offset, duration, error_code) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 0, 60, 0)",
                    2, "UID-2", null, "DEV-2", new DateTime(2024, 8, 2, 10, 0, 0, DateTimeKind.Utc), 2);
            }
            Filters.Reset();
        }

        private static void Insert(DbConnection db, string sql, params object[] values)
        {
            using (var command = db.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = "p" + i;
                    parameter.Value = values[i] ?? DBNull.Value;
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Disk logs, hard disks, computers, Android logs, Android devices, iOS logs, iOS devices,
        /// mobile operations, mobile devices.
        /// </summary>
        private static int[] Counts() => new[]
        {
            Filters.Count<DiskOperationLog>(), Filters.Count<HardDisk>(), Filters.Count<Computer>(),
            Filters.Count<AndroidOperationLog>(), Filters.Count<AndroidDevice>(),
            Filters.Count<IOSOperationLog>(), Filters.Count<IOSDevice>(),
            Filters.Count<ElvivexVolumeOperation>(), Filters.Count<ElvivexDevice>(),
        };

        /// <summary>
        /// These are the unfiltered counts in Counts' order: five disk logs on five hard disks in
        /// four computers, one each of the Android and iOS logs and devices, two mobile operations
        /// and two mobile devices.
        /// </summary>
        private static readonly int[] All = { 5, 5, 4, 1, 1, 1, 1, 2, 2 };

        /// <summary>
        /// A page of 100 covers all five disk logs, so this is the whole grid in the query's order.
        /// </summary>
        private static string[] DiskLogs() => Filters.GetPage<DiskOperationLog>(0, 100).Select(l => l.UUID).ToArray();

        [Fact]
        public void EveryRecordTypeCountsAndPagesWithoutFilters()
        {
            Assert.Equal(All, Counts());

            // OLD-1, from 2019, comes last. Among mobile operations, UID-2, a day after UID-1,
            // comes first.
            Assert.Equal(new[] { "OP-B", "OP-A", "VOP-1", "OP-1", "OLD-1" }, DiskLogs());
            Assert.Equal(5, Filters.GetPage<HardDisk>(0, 10).Length);
            Assert.Equal(4, Filters.GetPage<Computer>(0, 10).Length);
            Assert.Equal("W-1", Assert.Single(Filters.GetPage<AndroidOperationLog>(0, 10)).WipeID);
            Assert.Equal("AND-1", Assert.Single(Filters.GetPage<AndroidDevice>(0, 10)).SerialNumber);
            Assert.Equal("IOS-1", Assert.Single(Filters.GetPage<IOSOperationLog>(0, 10)).UUID);
            Assert.Equal("IPH-1", Assert.Single(Filters.GetPage<IOSDevice>(0, 10)).Serial);
            Assert.Equal(new[] { "UID-2", "UID-1" }, Filters.GetPage<ElvivexVolumeOperation>(0, 10).Select(o => o.Uid));
            Assert.Equal(new[] { "DEV-2", "DEV-1" }, Filters.GetPage<ElvivexDevice>(0, 10).Select(d => d.DeviceId));
        }

        [Fact]
        public void AMobileOperationWithoutATimestampIsNotTakenAsChanged()
        {
            using (var db = TestDatabase.Connect(DbType.NAME_PSQL, database))
            {
                // Changes the row directly, outside any ActiveRecord session.
                TestDatabase.Execute(db, "UPDATE ps_volume_operation SET timestamp = NULL WHERE id = 2");
            }

            // The scope flushes when it closes, and the timestamp's type cannot be written.
            using (new SessionScope())
            {
                // Both operations must still load, the one with the null timestamp included, and
                // closing the scope must not fail.
                Assert.Equal(2, Filters.GetPage<ElvivexVolumeOperation>(0, 10).Length);
            }
        }

        [Fact]
        public void PagesFollowEachOtherAndAPagePastTheEndIsEmpty()
        {
            // The first GetPage argument is an offset. Offsets 0, 2 and 4 with size 2 give rows
            // 1–2, 3–4 and 5, which together equal the full list.
            var pages = Filters.GetPage<DiskOperationLog>(0, 2).Concat(Filters.GetPage<DiskOperationLog>(2, 2)).Concat(Filters.GetPage<DiskOperationLog>(4, 2));

            Assert.Equal(DiskLogs(), pages.Select(l => l.UUID));
            // Offset 5 equals the count of five, so the page is empty; offset 10, past two
            // devices, is empty too.
            Assert.Empty(Filters.GetPage<DiskOperationLog>(5, 2));
            Assert.Empty(Filters.GetPage<ElvivexDevice>(10, 2));
        }

        [Fact]
        public void TheDateRangeAndTheResultNarrowTheOperations()
        {
            // Dates narrow only operation grids. In this two-day range two disk logs remain,
            // Android, iOS and mobile operations drop to 0, and disks, computers and all devices
            // keep their counts.
            Filters.StartDate = new DateTime(2024, 3, 1);
            Filters.EndDate = new DateTime(2024, 3, 2);
            Assert.Equal(new[] { 2, 5, 4, 0, 1, 0, 1, 0, 2 }, Counts());
            Assert.Equal(new[] { "VOP-1", "OP-1" }, DiskLogs());

            // A range that starts and ends on the same day still keeps UID-1, stored at 10:00 UTC
            // that day.
            Filters.StartDate = new DateTime(2024, 8, 1);
            Filters.EndDate = new DateTime(2024, 8, 1);
            Assert.Equal(new[] { 0, 5, 4, 0, 1, 0, 1, 1, 2 }, Counts());

            Filters.Reset();
            // Failure keeps OP-B, OLD-1 and UID-2, whose status is 2; Android and iOS logs drop to
            // 0.
            Filters.Result = OperationResult.Failure;
            Assert.Equal(new[] { 2, 5, 4, 0, 1, 0, 1, 1, 2 }, Counts());
            Assert.Equal(new[] { "OP-B", "OLD-1" }, DiskLogs());
            Assert.Equal("UID-2", Assert.Single(Filters.GetPage<ElvivexVolumeOperation>(0, 10)).Uid);

            // Success keeps the other three disk logs, the Android and iOS logs, and UID-1.
            Filters.Result = OperationResult.Success;
            Assert.Equal(new[] { 3, 5, 4, 1, 1, 1, 1, 1, 2 }, Counts());
        }

        [Fact]
        public void TextFieldsNarrowByContainsOrBySeveralValues()
        {
            // Lower-case text still matches DSK-A. The disk serial narrows disk logs, disks and
            // computers together, leaving PC-200.
            Filters.DiskSerial = "dsk-a";
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 2, 2 }, Counts());
            Assert.Equal("PC-200", Assert.Single(Filters.GetPage<Computer>(0, 10)).ComputerSerial);

            // A comma list matches any of its entries, here two disks on two computers. A lone
            // comma has no entries and filters nothing.
            Filters.DiskSerial = "DSK-1,VD-DSK";
            Assert.Equal(new[] { 2, 2, 2, 1, 1, 1, 1, 2, 2 }, Counts());
            Filters.DiskSerial = ",";
            Assert.Equal(All, Counts());

            Filters.Reset();
            // PC-200 holds two of the disks, so two logs and two disks remain.
            Filters.ComputerSerial = "PC-200";
            Assert.Equal(new[] { 2, 2, 1, 1, 1, 1, 1, 2, 2 }, Counts());

            Filters.Reset();
            // Filters on one grid combine: only OP-B matches all three, and the other grids keep
            // their full counts.
            Filters.UUID = "OP-";
            Filters.JobUUID = "JOB-2";
            Filters.WipePattern = "7 Pass";
            Assert.Equal(new[] { "OP-B" }, DiskLogs());
            Assert.Equal(All.Skip(1), Counts().Skip(1));

            Filters.Reset();
            Filters.OperationType = "VeriDrive";
            Assert.Equal(new[] { "VOP-1" }, DiskLogs());
            Filters.OperationType = "Wipe";
            // Username, custom computer id and custom field match OP-1 regardless of case.
            Filters.Username = "ALICE";
            Filters.CustomComputerId = "asset";
            Filters.CustomField = "bench";
            Assert.Equal(new[] { "OP-1" }, DiskLogs());

            Filters.Reset();
            // Device serials narrow the device grids and the mobile operations: MSER-2 keeps only
            // UID-2, while Android and iOS logs stay at 1.
            Filters.DeviceSerial = "AND-1,IPH-1,MSER-2";
            Assert.Equal(new[] { 5, 5, 4, 1, 1, 1, 1, 1, 1 }, Counts());
            Filters.DeviceSerial = "";
            // An empty string lifts the serial filter. The IMEI part 3500 matches only the iOS
            // device's IMEI.
            Filters.DeviceIMEI = "3500";
            Assert.Equal(new[] { 5, 5, 4, 0, 0, 1, 1, 0, 0 }, Counts());

            Filters.Reset();
            // Wipe id and license filters narrow Android logs and mobile operations but no device
            // grid. UID-1 with LIC-E1 leaves Android logs at 0 and one mobile operation, and W-1
            // with LIC-9 does the reverse.
            Filters.WipeId = "UID-1";
            Filters.LicenseId = "LIC-E1";
            Filters.LicenseName = "eraser";
            Assert.Equal(new[] { 5, 5, 4, 0, 1, 1, 1, 1, 2 }, Counts());
            Filters.WipeId = "W-1";
            Filters.LicenseId = "LIC-9";
            Filters.LicenseName = "site";
            Assert.Equal(new[] { 5, 5, 4, 1, 1, 1, 1, 0, 2 }, Counts());
        }

        [Fact]
        public void UserFieldsNarrowTheDiskLogsOfTheirJobs()
        {
            // A user field narrows disk logs through their job's fields; the other grids keep
            // their counts.
            Filters.UserFields.Add(new UserField("Order", "42"));
            Assert.Equal(new[] { "OP-1" }, DiskLogs());
            Assert.Equal(All.Skip(1), Counts().Skip(1));

            Filters.UserFields[0] = new UserField("Bay:", "7");
            Assert.Equal(new[] { "OLD-1" }, DiskLogs());

            // Two user fields must both match. No log has both, so the grid is empty.
            Filters.UserFields.Add(new UserField("Order", "42"));
            Assert.Empty(DiskLogs());
        }

        [Fact]
        public void TheComputerJumpNarrowsOnlyComputers()
        {
            var computer = Filters.GetPage<Computer>(0, 10).First(c => c.ComputerSerial == "PC-OLD");
            // A jump by id narrows only the grid it names and leaves every other count as it was.
            Filters.ComputerId = computer.Id;

            Assert.Equal(new[] { 5, 5, 1, 1, 1, 1, 1, 2, 2 }, Counts());
            Assert.Equal(computer.Id, Filters.GetPage<Computer>(0, 10).Single().Id);
        }

        [Fact]
        public void TheHardDiskJumpNarrowsOnlyHardDisks()
        {
            Filters.HardDiskId = Filters.GetPage<HardDisk>(0, 10).First(d => d.Serial == "DSK-B").Id;

            Assert.Equal(new[] { 5, 1, 4, 1, 1, 1, 1, 2, 2 }, Counts());
            Assert.Equal("DSK-B", Filters.GetPage<HardDisk>(0, 10).Single().Serial);
        }

        [Fact]
        public void TheAndroidDeviceJumpNarrowsOnlyAndroidDevices()
        {
            int id = Filters.GetPage<AndroidDevice>(0, 1)[0].Id;
            Filters.AndroidDeviceId = id;
            Assert.Equal(All, Counts());

            // An id 1000 above the only device's matches no Android device. That empties the
            // device grid while Android logs stay at 1.
            Filters.AndroidDeviceId = id + 1000;
            Assert.Equal(new[] { 5, 5, 4, 1, 0, 1, 1, 2, 2 }, Counts());
        }

        [Fact]
        public void TheIOSDeviceJumpNarrowsOnlyIOSDevices()
        {
            int id = Filters.GetPage<IOSDevice>(0, 1)[0].Id;
            Filters.IOSDeviceId = id;
            Assert.Equal(All, Counts());

            Filters.IOSDeviceId = id + 1000;
            Assert.Equal(new[] { 5, 5, 4, 1, 1, 1, 0, 2, 2 }, Counts());
        }

        [Fact]
        public void TheMobileDeviceJumpNarrowsOnlyMobileDevices()
        {
            // The mobile device jump takes the text device id, not a number.
            Filters.MobileDeviceId = "DEV-1";

            Assert.Equal(new[] { 5, 5, 4, 1, 1, 1, 1, 2, 1 }, Counts());
            Assert.Equal("MSER-1", Filters.GetPage<ElvivexDevice>(0, 10).Single().SerialNumber);
        }
    }
}
