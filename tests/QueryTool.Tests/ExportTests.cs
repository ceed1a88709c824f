/*
 * Exercises the report writers end to end. xUnit builds a new instance for every test, so each
 * test starts with its own CreateAndSignIn call and its own temporary folder. It then imports the
 * fixture files it needs, writes one or more reports, and reads them back. PDFs are read as
 * extracted text through PdfPig; HTML, XML and CSV files are read as plain text. Write is the
 * shared path for all formats: it looks the log up and runs the writer inside one SessionScope, so
 * the lookup and the writing use the same session.
 */
using System;
using System.IO;
using System.Linq;
using Castle.ActiveRecord;
using QueryTool.Logging;
using QueryToolModels;
using UglyToad.PdfPig;
using Xunit;

namespace QueryTool.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// A new GUID names the folder, so files from different tests never meet; only a name
        /// passed to Write can make two writes share a file.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public ExportTests()
        {
            // Runs once per test, before the test body, because xUnit constructs the class for
            // each test.
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);
        }

        /// <summary>
        /// Single throws on no match or on more than one, so a missing or duplicated fixture key
        /// fails the test here rather than at an assertion.
        /// </summary>
        private static T Find<T>(string property, object value) where T : class =>
            ActiveRecordMediator<T>.FindAllByProperty(property, value).Single();

        /// <summary>
        /// PdfPig's page text joins letters without the layout's gaps, so a label and its value
        /// come out run together, as the "Wipe ResultSuccess" checks below expect.
        /// </summary>
        private static string PdfText(string file)
        {
            using (var pdf = PdfDocument.Open(file))
            {
                return string.Join("\n", pdf.GetPages().Select(p => p.Text));
            }
        }

        /// <summary>
        /// Writes the report of one log the way ExportLogs.ExportSingle does: Android logs are
        /// found by WipeID, iOS and disk logs by UUID.
        /// </summary>
        private string Write(string uuid, ReportType type, HardwareDetails hardware = HardwareDetails.Full, ReportFormat format = ReportFormat.Standard, string name = null)
        {
            // The extension comes from the report type alone; for example, a Csv type with the
            // name "job" gives job plus the Csv extension in the test folder.
            string file = Path.Combine(folder, (name ?? Guid.NewGuid().ToString()) + new LogOptions { Type = type }.Extension);
            var options = new LogOptions { Type = type, Hardware = hardware, Format = format };
            // With FlushAction.Never, the scope's session neither auto-flushes nor flushes on
            // Dispose, so writing a report puts nothing back into the database.
            using (new SessionScope(FlushAction.Never))
            {
                // The prefix picks the log class: "W-" is Android, looked up by WipeID, and "IOS"
                // is iOS. Mobile logs always go to PdfLogger, whatever type is asked for; the type
                // then only sets the extension and the options.
                if (uuid.StartsWith("W-"))
                {
                    new PdfLogger().Create(Find<AndroidOperationLog>("WipeID", uuid), options, file);
                }
                else if (uuid.StartsWith("IOS"))
                {
                    new PdfLogger().Create(Find<IOSOperationLog>("UUID", uuid), options, file);
                }
                else
                {
                    var log = Find<DiskOperationLog>("UUID", uuid);
                    // A type not listed here writes nothing, and the returned path then names no
                    // file.
                    switch (type)
                    {
                        case ReportType.Pdf: new PdfLogger().Create(log, options, file); break;
                        case ReportType.Xml: new XmlLogger().Create(log, options, file); break;
                        case ReportType.Html: HtmlLog.Create(log, options, file); break;
                        case ReportType.Csv: CsvLog.Create(log, options, file); break;
                    }
                }
            }
            return file;
        }

        [Fact]
        public void WritesDiskLogPdfsInTheCondensedAndTheLineLayout()
        {
            TestDatabase.Import("jobs.xml");

            // The same log is written twice, differing only in the hardware option. Full gives the
            // layout with the "Hardware Information" section, and Short gives the one with
            // "Machine Information" instead.
            string condensed = PdfText(Write("OP-1", ReportType.Pdf, HardwareDetails.Full));
            string lines = PdfText(Write("OP-1", ReportType.Pdf, HardwareDetails.Short));

            foreach (var text in new[] { condensed, lines })
            {
                Assert.Contains("DSK-1", text);
                Assert.Contains("SUCCESS", text);
                Assert.Contains("Department of Defense 5220.22-M - 3 Pass", text);
            }
            Assert.Contains("Hardware Information", condensed);
            Assert.DoesNotContain("Hardware Information", lines);
            Assert.Contains("Machine Information", lines);
        }

        [Fact]
        public void AReportOfALogReadInAnEarlierSessionReattachesItsComputer()
        {
            TestDatabase.Import("jobs.xml");
            DiskOperationLog log;
            // Disposing this outer scope, which has no parent, disposes its session, so the log
            // leaves the block detached from any open session.
            using (new SessionScope(FlushAction.Never))
            {
                log = Find<DiskOperationLog>("UUID", "OP-1");
            }
            string file = Path.Combine(folder, "earlier.html");

            using (new SessionScope(FlushAction.Never))
            {
                // Reattach runs inside the new scope before HtmlLog reads the log; the assertion
                // then needs the hardware section, which comes through the log's computer.
                log.Reattach();
                HtmlLog.Create(log, new LogOptions { Type = ReportType.Html, Hardware = HardwareDetails.Full }, file);
            }

            Assert.Contains("Hardware Information", File.ReadAllText(file));
        }

        [Fact]
        public void WritesMobileLogPdfs()
        {
            TestDatabase.Import("ios.xml", "android.xml");

            string ios = PdfText(Write("IOS-1", ReportType.Pdf));
            string android = PdfText(Write("W-1", ReportType.Pdf));

            Assert.Contains("IPH-1", ios);
            Assert.Contains("Wipe ResultSuccess", ios);
            Assert.Contains("Crypto Erase", ios);
            Assert.Contains("AND-1", android);
            Assert.Contains("Wipe ResultSuccess", android);
            Assert.Contains("Wipe TypeFull", android);
        }

        [Fact]
        public void AConsolidatedPdfHoldsEveryLogOfTheJob()
        {
            TestDatabase.Import("twodisks.xml");

            // A consolidated report of OP-A also has to carry OP-B, the other log of the same job,
            // with its failed result and its own 7-pass standard.
            string text = PdfText(Write("OP-A", ReportType.Pdf, format: ReportFormat.Consolidated));

            Assert.Contains("OP-A", text);
            Assert.Contains("OP-B", text);
            Assert.Contains("FAILED", text);
            Assert.Contains("Department of Defense 5220.22-M - 7 Pass", text);
        }

        [Fact]
        public void WritesHtmlWithTheHardwareSectionOnlyWhenAsked()
        {
            TestDatabase.Import("jobs.xml");

            string full = File.ReadAllText(Write("OP-1", ReportType.Html, HardwareDetails.Full));
            string none = File.ReadAllText(Write("OP-1", ReportType.Html, HardwareDetails.None));

            foreach (var html in new[] { full, none })
            {
                Assert.Contains("DSK-1", html);
                Assert.Contains("SUCCESS", html);
                Assert.Contains("Department of Defense 5220.22-M - 3 Pass", html);
            }
            Assert.Contains("Hardware Information", full);
            Assert.DoesNotContain("Hardware Information", none);
        }

        [Fact]
        public void WrittenXmlImportsBackIntoAnEmptyDatabase()
        {
            TestDatabase.Import("jobs.xml", "twodisks.xml");
            string single = Write("OP-1", ReportType.Xml);
            string consolidated = Write("OP-A", ReportType.Xml, format: ReportFormat.Consolidated);

            // CreateAndSignIn runs again, and the import calls below must each return true for the
            // written files before anything is looked up.
            TestDatabase.CreateAndSignIn(DbType.NAME_PSQL);
            Assert.True(TestDatabase.Import(single, out _, out _, out _));
            Assert.True(TestDatabase.Import(consolidated, out _, out _, out _));

            using (new SessionScope())
            {
                var log = Find<DiskOperationLog>("UUID", "OP-1");
                Assert.Equal("DSK-1", log.HardDisk.Serial);
                Assert.True(log.Success);
                Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0), log.StartTime);
                // Ordering the UUIDs makes the check independent of the order in which rows come
                // back.
                Assert.Equal(new[] { "OP-A", "OP-B" }, ActiveRecordMediator<DiskOperationLog>.FindAllByProperty("JobUUID", "JOB-2").Select(l => l.UUID).OrderBy(u => u));
                var second = Find<DiskOperationLog>("UUID", "OP-B");
                Assert.Equal((false, true, false, "80%"), (second.Success, second.DcoLocked, second.DcoRemoved, second.LifeRemainingEstimation));
            }
        }

        [Fact]
        public void CsvWritesTheHeaderOnceAndAppendsARowPerLog()
        {
            TestDatabase.Import("twodisks.xml");
            // The first write creates job.csv with the header and the OP-A row. The second write,
            // to the same path, must add only the OP-B row, giving 3 lines with no serial in the
            // header.
            Write("OP-A", ReportType.Csv, name: "job");

            var lines = File.ReadAllLines(Write("OP-B", ReportType.Csv, name: "job"));

            Assert.Equal(3, lines.Length);
            Assert.Contains("DSK-A", lines[1]);
            Assert.Contains("DSK-B", lines[2]);
            Assert.DoesNotContain("DSK", lines[0]);
        }
    }
}
