/*
 * Describes one report choice: a display name, an output type, a layout format and a hardware
 * detail level, with the file extension derived from the type. The two static factories build
 * preset lists, a longer one for drive-wipe reports and a short one for mobile reports. Each call
 * returns new instances, so a caller changing one entry does not affect lists returned by other
 * calls.
 */
using System;
using System.Collections.Generic;

namespace QueryTool.Logging
{
    public class LogOptions
    {
        public string Name { get; set; }
        /// <summary>
        /// Maps Type to a dotted extension; for example, ReportType.Csv gives ".csv". Any other
        /// ReportType value throws NotImplementedException, so a new report type needs a case here.
        /// </summary>
        public string Extension
        {
            get
            {
                if (Type == ReportType.Pdf) return ".pdf";
                if (Type == ReportType.Xml) return ".xml";
                if (Type == ReportType.Html) return ".html";
                if (Type == ReportType.Csv) return ".csv";
                throw new NotImplementedException("Unknown file extension");
            }
        }

        public ReportType Type { get; set; }
        public ReportFormat Format { get; set; }
        public HardwareDetails Hardware { get; set; }

        /// <summary>
        /// Fifteen presets: seven PDF, four XML, three HTML and one CSV. Only the two consolidated
        /// entries set Format; the rest keep the enum's default value.
        /// </summary>
        public static List<LogOptions> GetWipeDriveOptions() => new List<LogOptions>
        {
            new LogOptions {Name = "Pdf Log (no hardware)",           Type   = ReportType.Pdf, Hardware = HardwareDetails.None},
            new LogOptions {Name = "Pdf Log (with hardware)",         Type   = ReportType.Pdf, Hardware = HardwareDetails.Full},
            new LogOptions {Name = "Pdf Log (with extended hardware)",Type   = ReportType.Pdf, Hardware = HardwareDetails.Extended},
            new LogOptions {Name = "Pdf Log (hardware, no disks)",    Type   = ReportType.Pdf, Hardware = HardwareDetails.NoDisks},
            new LogOptions {Name = "Pdf Log (report disk only)",      Type   = ReportType.Pdf, Hardware = HardwareDetails.CurrentDiskOnly},
            new LogOptions {Name = "Pdf Log (report disk only, short hardware)", Type = ReportType.Pdf, Hardware = HardwareDetails.Short},
            new LogOptions {Name = "Pdf Log (consolidated)",          Type   = ReportType.Pdf, Hardware = HardwareDetails.Full, Format = ReportFormat.Consolidated},
            new LogOptions {Name = "XML Log (no hardware)",           Type   = ReportType.Xml, Hardware = HardwareDetails.None},
            new LogOptions {Name = "XML Log (with hardware)",         Type   = ReportType.Xml, Hardware = HardwareDetails.Full},
            new LogOptions {Name = "XML Log (hardware, no disks)",    Type   = ReportType.Xml, Hardware = HardwareDetails.NoDisks},
            new LogOptions {Name = "XML Log (consolidated)",          Type   = ReportType.Xml, Hardware = HardwareDetails.Full, Format = ReportFormat.Consolidated},
            new LogOptions {Name = "Html Log (no hardware)",          Type   = ReportType.Html, Hardware = HardwareDetails.None},
            new LogOptions {Name = "Html Log (with hardware)",        Type   = ReportType.Html, Hardware = HardwareDetails.Full},
            new LogOptions {Name = "Html Log (hardware, no disks)",   Type   = ReportType.Html, Hardware = HardwareDetails.NoDisks},
            new LogOptions {Name = "Csv Log",                         Type   = ReportType.Csv, Hardware = HardwareDetails.Full},
        };

        /// <summary>
        /// These two presets set only Name and Type, so Hardware and Format hold their enums'
        /// default values.
        /// </summary>
        public static List<LogOptions> GetMobileOptions() => new List<LogOptions>
        {
            new LogOptions {Name = "Pdf Log", Type = ReportType.Pdf},
            new LogOptions {Name = "XML Log", Type = ReportType.Xml}
        };
    }
}
