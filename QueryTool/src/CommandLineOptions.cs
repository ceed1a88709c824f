/*
 * Defines the "import" and "export" verbs for the CommandLine parser, both inheriting the database
 * connection switches from ConnectionOptions. After parsing, GetConnectionData turns the
 * connection switches into a ConnectionData, and for "export" GetLogOptions turns the report
 * switches into the LogOptions that the report writers take.
 */
using CommandLine;
using QueryTool.Logging;

namespace QueryTool
{
    /// <summary>
    /// The database connection options of the command-line verbs. An empty host falls back to the
    /// sign-in dialog.
    /// </summary>
    public class ConnectionOptions
    {
        /// <summary>
        /// Each property initializer repeats its Default, so an object built with new rather than
        /// by the parser starts with the same values.
        /// </summary>
        [Option('s', "host", Default = "", HelpText = "Database host, optionally host:port. Empty shows the sign-in dialog.")]
        public string Host { get; set; } = "";

        [Option('d', "database", Default = "", HelpText = "Database name.")]
        public string Database { get; set; } = "";

        [Option('u', "username", Default = "", HelpText = "Database user name.")]
        public string Username { get; set; } = "";

        [Option('p', "password", Default = "", HelpText = "Database password.")]
        public string Password { get; set; } = "";

        [Option('t', "dbtype", Default = DbType.NAME_MYSQL, HelpText = "Database type: MySQL, MSSQL or PSQL.")]
        public string DatabaseType { get; set; } = DbType.NAME_MYSQL;

        [Option("ssl", HelpText = "Use SSL (MySQL).")]
        public bool Ssl { get; set; }

        /// <summary>
        /// Only Host is guarded against null here; the other strings are copied as they are.
        /// </summary>
        public ConnectionData GetConnectionData()
        {
            return new ConnectionData()
            {
                Host = Host ?? "",
                Database = Database,
                Username = Username,
                Password = Password,
                DatabaseType = DatabaseType,
                Ssl = Ssl
            };
        }
    }

    /// <summary>
    /// The parser picks the class by the verb, the first argument, and also fills the inherited
    /// switches, so both verbs take -s, -d, -u, -p, -t and --ssl.
    /// </summary>
    [Verb("import", HelpText = "Import the XML log files of a folder into the database.")]
    public class ImportOptions : ConnectionOptions
    {
        /// <summary>
        /// Required and without an initializer, so LogPath stays null on an object that the parser
        /// has not filled.
        /// </summary>
        [Option('l', "logpath", Required = true, HelpText = "Folder whose *.xml* files are imported.")]
        public string LogPath { get; set; }

        [Option('x', "decryptionpassword", Default = "", HelpText = "Password of encrypted (.enc) log files.")]
        public string DecryptionPassword { get; set; } = "";

        [Option('v', "validate", HelpText = "Check the security codes of the logs.")]
        public bool ValidateSecurityCodes { get; set; }
    }

    [Verb("export", HelpText = "Export the successful disk logs that ended within the last seconds as reports.")]
    public class ExportOptions : ConnectionOptions
    {
        [Option('l', "logpath", Required = true, HelpText = "Folder that the reports are written to.")]
        public string LogPath { get; set; }

        [Option('f', "filenamepattern", Default = "", HelpText = "File name pattern with {UUID}, {JobUUID}, {Serial} and {StartTime}; empty is {UUID}.")]
        public string FilenamePattern { get; set; } = "";

        /// <summary>
        /// 3600 seconds is one hour.
        /// </summary>
        [Option('e', "exportseconds", Default = 3600, HelpText = "Export the logs that ended within this many seconds.")]
        public int ExportSeconds { get; set; } = 3600;

        [Option('r', "reporttype", Default = ReportType.Pdf, HelpText = "Report type: Pdf, Xml, Html or Csv.")]
        public ReportType ReportType { get; set; } = ReportType.Pdf;

        [Option('o', "reportformat", Default = ReportFormat.Standard, HelpText = "Report format: Standard or Consolidated.")]
        public ReportFormat ReportFormat { get; set; } = ReportFormat.Standard;

        [Option('w', "hardware", Default = HardwareDetails.Full, HelpText = "Hardware detail: None, NoDisks, CurrentDiskOnly, Short, Full or Extended.")]
        public HardwareDetails Hardware { get; set; } = HardwareDetails.Full;

        /// <summary>
        /// The name "Command line" labels these options, and Type, Format and Hardware come
        /// straight from the -r, -o and -w switches.
        /// </summary>
        public LogOptions GetLogOptions()
        {
            return new LogOptions() { Name = "Command line", Type = ReportType, Format = ReportFormat, Hardware = Hardware };
        }
    }
}
