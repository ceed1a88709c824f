/*
 * Renders operation reports as letter-size PDF files through the HPdf bindings: one Create
 * overload for disk operations and one each for iOS and Android device wipes. Each Create builds a
 * new document, fonts and first page in the shared fields. It then draws rows from the top down,
 * passing a running y position by reference through the drawing helpers, and finally stamps page
 * numbers on every page in m_pages, saves and frees the document. The disk report picks its layout
 * from the hardware detail level: either the Format methods build label/value tuples that the
 * condense-section methods lay out in columns, or rows are drawn one per line with ShowHeaderLine
 * and ShowInfoLine. Helpers start new pages themselves when a row would cross the bottom margin,
 * so all drawing goes through m_PDFpage rather than a page kept by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Reflection;
using System.IO;
using System.Linq;

using QueryToolModels;

using NHibernate;
using NHibernate.Criterion;
using HPdf;
using Castle.ActiveRecord;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;

namespace QueryTool
{
    /// <summary>
    /// Holds the document under construction in its fields between helper calls, so one instance
    /// builds one report at a time; each Create overload overwrites the document, fonts, page list
    /// and current page before drawing anything.
    /// </summary>
    class PdfLogger
    {
        //PDF Doc
        private HPdfDoc m_pdf;
        /// <summary>
        /// Every page of the current document in creation order, the first page included. The
        /// footer loop at the end of each Create reads its Count as the total in "Page n/N", so
        /// each helper that adds a page must also add it here. Cleared before the first page and
        /// again after saving.
        /// </summary>
        private ArrayList m_pages = new ArrayList();
        /// <summary>
        /// Regular and bold Helvetica fetched from the current document in each Create; helpers
        /// switch between them and usually leave the regular font set when they return.
        /// </summary>
        private HPdfFont m_PDFfont;
        private HPdfFont m_PDFfontBold;
        /// <summary>
        /// The page every helper draws on. Replaced by a new page when a row would run below the
        /// 36-point bottom margin, and switched back to an earlier page by the condense sections
        /// when they start another column.
        /// </summary>
        private HPdfPage m_PDFpage;
        /// <summary>
        /// Image drawn by DrawWatermark on the first page and on each page added later; when null
        /// DrawWatermark draws nothing. The disk Create clears it after the document is freed,
        /// since the image belongs to that document.
        /// </summary>
        private HPdfImage m_watermark;
        /// <summary>
        /// While true, ShowInfoLine draws its value text in m_TextColor; callers set it just before
        /// a result row and clear it straight after, so every other row keeps the default fill.
        /// </summary>
        private bool m_bSetTextColor;
        /// <summary>
        /// Only Red, Green and White are recognised by ShowInfoLine; any other colour leaves the
        /// current fill unchanged.
        /// </summary>
        private Color m_TextColor = Colors.Black;
        /// <summary>
        /// Scratch holder for the most recent CalcColor result; each use assigns it immediately
        /// before passing its channels to SetRGBFill, so its value between calls carries no
        /// meaning. CalcColor is static so this initializer can call it.
        /// </summary>
        private HPdfRGBColor new_TextColor = CalcColor(0x00, 0x00, 0x00);
        /// <summary>
        /// Vertical step in points between rows; every helper moves the running y down by this much
        /// per row and per wrapped line, and PrintHeader also uses it as its font size.
        /// </summary>
        private const float lineheight = 14;
        /// <summary>
        /// Compared against DiskOperationType.Name to choose the method row; only an exact match
        /// selects a case.
        /// </summary>
        private const string ACTION_WIPE = "Wipe";
        private const string ACTION_VERIFY = "Verify";
        private const string ACTION_QUICK_VERIFY = "Quick Verify";

        /// <summary>
        /// Builds the disk-operation report. For the condensed levels (Full and above, NoDisks,
        /// None) it prints operation blocks and optionally a hardware block in columns; for the
        /// other levels it prints drive, wipe, audit, user-field and machine sections one line at a
        /// time. Both paths share the header, footer and save steps. The options object's Hardware
        /// level can be changed here, and NumPasses on the log entries can be filled in from the
        /// pattern name.
        /// </summary>
        public void Create(DiskOperationLog operation, QueryTool.Logging.LogOptions options, string filename)
        {
            // Reports from the Windows tool older than 1.9.3 use an older mapping of the detail
            // option, so the level is forced to None before any layout decision; with None the
            // condensed layout is used without its hardware block.
            if (operation.Tool.Contains("Windows"))
            {
                Version target = new Version(1, 9, 3);
                // The tool string is turned into a Version by Utils and compared with 1.9.3: a
                // tool at 1.9.2 compares below (negative) and is remapped, while 1.9.3 or any
                // later version is left as is.
                if (Utils.GetVersionStringAsVersion(operation.Tool).CompareTo(target)<0)
                {
                    // Windows, QT < 1.9.3 requires old option mapping
                    options.Hardware = QueryTool.Logging.HardwareDetails.None; 
                }				
            }
			
			//Create new PDF Document
			m_pdf = new HPdfDoc();
			if (null == m_pdf) 
			{
				throw new Exception("Unable to initialize PDF document.");
			}
            // Compresses all content the library can compress, which keeps the saved file small at
            // the cost of some save time.
            m_pdf.SetCompressionMode(HPdfDoc.HPDF_COMP_ALL);

			//Add a new Page to the document
			m_PDFfont = m_pdf.GetFont("Helvetica", null);		
			// Both fonts come from the PDF standard set, so nothing has to be embedded; they are
			// bound to this document and fetched again for each new document.
			m_PDFfontBold = m_pdf.GetFont("Helvetica-Bold", null);
			// The page list is emptied before the first page is added so the footer count covers
			// this document only, even if a previous Create left entries.
			m_pages.Clear();
			m_PDFpage = m_pdf.AddPage();
			m_pages.Add(m_PDFpage);
			// Letter portrait is 612 by 792 points; width and height are read after sizing because
			// every later position is derived from them.
			m_PDFpage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_LETTER, HPdfPageDirection.HPDF_PAGE_PORTRAIT);
			float height = m_PDFpage.GetHeight();
			float width = m_PDFpage.GetWidth();
			// PDF coordinates grow upward from the bottom-left corner, so the running position
			// starts at the top edge and every row subtracts from it.
			float pageY = height;
			//First Page
            string WatermarkFileName = "AuditLogWatermark.png";
            // Resource names are relative to the assembly's image namespace that
            // ExtractFileFromResource prepends; any operation type without its own entry below
            // gets the default pair.
            string HeaderFileName = "AuditLogHeader.png";
            if (operation.DiskOperationType.Name == "Detalys")
            {
                WatermarkFileName = "AuditLogWatermark-Detalys.png"; // v2.5
                HeaderFileName = "AuditLogHeader-Detalys.png"; // v2.5
            }
            else if (operation.DiskOperationType.Name == "Hardware")
            {
                WatermarkFileName = "AuditLogWatermark-HardwareInventory.png"; // v3.0
                HeaderFileName = "AuditLogHeader-HardwareInventory.png"; // v3.0
            }
            else if (operation.DiskOperationType.Name == "VeriDrive")
            {
                WatermarkFileName = "AuditLogWatermark-Veridrive.png"; // v3.4.3
                HeaderFileName = "AuditLogHeader-Veridrive.png"; // v3.4.3
            }
            // Runs after the first page exists because it draws onto m_PDFpage, and before any
            // text so that later content is painted over the watermark rather than under it.
            CreateWatermark(WatermarkFileName);
			// A GUID-named file in the temp folder keeps concurrent reports from clashing; it is
			// deleted at the end of this method after the document has been saved.
			string file = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".png";
			ExtractFileFromResource(HeaderFileName, file);
			// If the header resource is missing, ExtractFileFromResource writes nothing, the file
			// does not exist, and the tool name is drawn as a centred 24-point title instead.
			if (File.Exists(file))
			{
				HPdfImage image = m_pdf.LoadPngImageFromFile(file);
				pageY -= 80;
				// The header image is stretched to the page width less 12 points on each side and
				// 80 points tall; its bottom edge sits at the lowered pageY, and 16 more points
				// are left as a gap before the first section.
				m_PDFpage.DrawImage( image, 12.0f, pageY, width-24.0f, 80);
                pageY -= 16; 
			}
			else 
			{
				string title = operation.Tool;
				pageY -= 50;
				m_PDFpage.SetFontAndSize(m_PDFfont, 24);
				float tw = m_PDFpage.TextWidth(title);
				m_PDFpage.BeginText();
				// Centres the title: on a 612-point page a title 200 points wide starts at (612 -
				// 200) / 2 = 206.
				m_PDFpage.TextOut((m_PDFpage.GetWidth() - tw)/2.0f, pageY, title);
				m_PDFpage.EndText();
			}

            // The computer's collections (disks, CPUs, NICs, tests and so on) are read throughout
            // the rest of this method, so when ConnectedToSession reports false the object is
            // reattached first.
            Computer computer = operation.HardDisk.Computer;

            if (!computer.ConnectedToSession())
            {
                computer.Reattach();
            }
			
			// Shared row-shading flag: each row helper reads it to decide whether to draw a band
			// and then flips it, so consecutive rows alternate. It is passed by reference so the
			// alternation runs on across helpers, and sections set it back to true so each starts
			// with a shaded row.
			bool bGreyBackground = true;
            // These levels produce the condensed two-column layout. The remaining levels,
            // CurrentDiskOnly and Short plus any others between None and Full, produce the
            // line-by-line layout in the else branch.
            if (options.Hardware >= QueryTool.Logging.HardwareDetails.Full ||
                options.Hardware == QueryTool.Logging.HardwareDetails.NoDisks ||
                options.Hardware == QueryTool.Logging.HardwareDetails.None)
            {
                // The false flag means the result argument is ignored and only the section title
                // is drawn.
                PrintHeader(ref pageY, width, "Operation Information", false, "");

                List<DiskOperationLog> operationsToPrint = new List<DiskOperationLog>();
                // In the consolidated format every log sharing this operation's JobUUID is loaded
                // from the database and printed as its own block, this operation included;
                // otherwise only this operation is printed.
                if(options.Format == QueryTool.Logging.ReportFormat.Consolidated)
                {
                    operationsToPrint = ActiveRecordMediator<DiskOperationLog>.FindAllByProperty("JobUUID", operation.JobUUID).ToList();
                }
                else
                {
                    operationsToPrint.Add(operation);
                }

                foreach(DiskOperationLog diskOp in operationsToPrint)
                {
                    //define data for condense section
                    List<Tuple<string, string>> opInfo;
                    // The operation type picks the tuple builder; every name other than Detalys
                    // and Hardware, including Wipe and Verify, uses FormatWipeInfo.
                    if (diskOp.DiskOperationType.Name == "Detalys") { opInfo = FormatDetalysInfo(diskOp); }
                    else if (diskOp.DiskOperationType.Name == "Hardware") { opInfo = FormatInventoryInfo(diskOp); }
                    else { opInfo = FormatWipeInfo(diskOp); }
                    // Number of rows put in the left column before ShowCondenseSection switches to
                    // the right one. For 30 rows mid is 13, so 13 rows go left and 17 right. With
                    // 5 or fewer rows mid is 0 or negative, the counter (which starts at 1) never
                    // equals it, and all rows stay in the left column.
                    int mid = (opInfo.Count / 2) - 2;
                    //show condensed section
                    ShowCondenseSection(ref pageY, ref bGreyBackground, opInfo, mid);
                    // A thin rule separates each operation block from the next one or from the
                    // hardware block.
                    PrintHorizontalRule(ref pageY, width);
                }
                // The hardware block is shown for Full and above and for NoDisks, but not for
                // None.
                if (options.Hardware != QueryTool.Logging.HardwareDetails.None)
                {
                    // Null is passed as the result because include_result is false, so PrintHeader
                    // never reads it.
                    PrintHeader(ref pageY, width, "Hardware Information", false, null);
                    List<Tuple<string, string>> hardwareInfo = FormatHardwareInfo(operation, computer, options);
                    // Splits the hardware rows about evenly with the extra row on the left: 9 rows
                    // give hmid 5, so 5 rows left and 4 right.
                    int hmid = (hardwareInfo.Count+1) / 2;
                    ShowCondenseSection(ref pageY, ref bGreyBackground, hardwareInfo, hmid);
                    // The test overview appears only when the computer has test records and the
                    // chosen test yields at least one sub-test category; FormatHardwareTestInfo
                    // returns an empty list only when that test has no sub-tests.
                    if (0 < computer.HardwareTests.Count)
                    {
                        List<Tuple<string, string>> testInfo = FormatHardwareTestInfo(computer, operation.StartTime);
                        if (testInfo.Count > 0)
                        {
                            PrintHorizontalRule(ref pageY, width);
                            PrintHeader(ref pageY, width, "Hardware Test Overview", false, null);
                            // Test results use the four-column layout, one cell per sub-test
                            // category.
                            ShowSimpleCondenseSection(ref pageY, ref bGreyBackground, testInfo);
                        }
                    }
                }
            }
            else
            {
                //Hardware Section
                if (options.Hardware == QueryTool.Logging.HardwareDetails.CurrentDiskOnly || options.Hardware == QueryTool.Logging.HardwareDetails.Short)
                {
                    //Drive Information Header
                    ShowHeaderLine(ref pageY, "Drive Information", true);
                }
                else if(options.Hardware > QueryTool.Logging.HardwareDetails.None)
                {
                    //Hardware Information Header
                    ShowHeaderLine(ref pageY, "Hardware Information", false);

                    // Computer identity row. Like every ShowInfoLine call, it can start a new page
                    // if the row would cross the bottom margin.
                    string sLine = string.Format("Vendor: {0}, Model: {1}, Serial: {2}", computer.Vendor, computer.Model, computer.ComputerSerial);
                    ShowInfoLine(ref pageY, "Computer", sLine, ref bGreyBackground);

                    sLine = string.Format("Vendor: {0}, Model: {1}", computer.MotherboardVendor, computer.MotherboardModel);
                    ShowInfoLine(ref pageY, "Motherboard", sLine, ref bGreyBackground);

                    // One Processor row per CPU, name and speed joined by a space.
                    for (int cpu = 0; cpu < computer.Cpus.Count; cpu++)
                    {
                        ShowInfoLine(ref pageY, "Processor", computer.Cpus[cpu].Name + " " + computer.Cpus[cpu].Speed, ref bGreyBackground);
                    }
                    // Only the first memory-details entry contributes bank count and description;
                    // with no entries the row shows just the total memory string.
                    if (0 < computer.MemoryDetailsList.Count)
                    {
                        sLine = string.Format("{0}, Memory Banks: {1}, {2}", computer.Memory, computer.MemoryDetailsList[0].MemoryBanks, computer.MemoryDetailsList[0].Description);

                    }
                    else
                    {
                        sLine = string.Format("{0}", computer.Memory);
                    }
                    ShowInfoLine(ref pageY, "RAM", sLine, ref bGreyBackground);
                    // One row per network card; the card's Serial field is printed as its MAC
                    // address.
                    for (int nic = 0; nic < computer.Nics.Count; nic++)
                    {
                        sLine = string.Format("{0}, {1}, MAC address: {2}", computer.Nics[nic].Vendor, computer.Nics[nic].Product, computer.Nics[nic].Serial);
                        ShowInfoLine(ref pageY, "NIC", sLine, ref bGreyBackground);
                    }
                    for (int cdrom = 0; cdrom < computer.OpticalDrives.Count; cdrom++)
                    {
                        // The optical drive's own description is the row label and its product
                        // name is the value.
                        ShowInfoLine(ref pageY, computer.OpticalDrives[cdrom].Description, computer.OpticalDrives[cdrom].Product, ref bGreyBackground);
                    }
                }

                // Drive rows depend on the enum order of the detail levels: only levels ordered
                // above NoDisks list drives. CurrentDiskOnly and Short list just the operation's
                // own disk; every other level lists all disks of the computer.
                if(options.Hardware > QueryTool.Logging.HardwareDetails.NoDisks)
                {
					//Hardware - Drive(s) Section
                    IList<HardDisk> drives = new List<HardDisk>();
					if (options.Hardware == QueryTool.Logging.HardwareDetails.CurrentDiskOnly || options.Hardware == QueryTool.Logging.HardwareDetails.Short)
					{
						//Current Drive Only
						drives.Add(operation.HardDisk);
					}
					else
					{
						//All Drives
						drives = computer.HardDisks;
					}				
					foreach(var item in drives)
					{
                        // A drive with member disks is printed as a RAID container row followed by
                        // one indented row per member.
                        if (0 < item.RaidDisks.Count)
                        {
                            //RAID drive
                            bool bGreyBackgroundUsed = bGreyBackground;
                            string sLine = string.Format("Vendor: {0}, Model: {1}, Serial: {2}, Size: {3} GB", item.Vendor, item.Product, item.Serial, item.Gigabytes);
                            // SystemIndex is zero-based; adding one gives the 1-based drive number
                            // shown in every drive label.
                            string sDrive = string.Format("RAID Drive: {0}", item.SystemIndex + 1);
                            ShowInfoLine(ref pageY, sDrive, sLine, ref bGreyBackground);
                            int disk = 1;
                            foreach (RaidDisk rd in item.RaidDisks)
                            {
                                sLine = string.Format("Vendor: {0}, Product: {1}, Serial: {2}, Size: {3} GB {4}",
                                    rd.Vendor, rd.Product, rd.Serial, rd.Gigabytes, rd.Location);
                                string sDisk = string.Format("    + Disk: {0}", disk);
                                bGreyBackground = bGreyBackgroundUsed;
                                ShowInfoLine(ref pageY, sDisk, sLine, ref bGreyBackground);
                                disk++;
                            }
                        }
                        else
                        {
                            // The short levels print one field per row instead of a single
                            // comma-joined row.
                            if (options.Hardware == QueryTool.Logging.HardwareDetails.CurrentDiskOnly ||
                                options.Hardware == QueryTool.Logging.HardwareDetails.Short)
                            {
                                //v3.0.0 New AuditLog fields - this is a short list of same fields for formatting layout
                                string DriveMediaType; // = "SATA, HDD"
                                // Media type falls back to SSD or HDD from IsSSD when the drive
                                // record has no media type string.
                                if (!string.IsNullOrEmpty(item.DriveMediaType)) { DriveMediaType = item.DriveMediaType; }
                                else { DriveMediaType = string.Format("{0}", (item.IsSSD ? "SSD" : "HDD")); }
                                ShowInfoLine(ref pageY, "Type of Media", DriveMediaType, ref bGreyBackground);
                                ShowInfoLine(ref pageY, "Manufacturer", item.Vendor, ref bGreyBackground);
                                ShowInfoLine(ref pageY, "Model", item.Product, ref bGreyBackground);
                                ShowInfoLine(ref pageY, "Serial Number", item.Serial, ref bGreyBackground);
                                // Firmware and interface rows are printed only when their strings
                                // are non-empty.
                                if (item.Firmware.Length > 0) { ShowInfoLine(ref pageY, "Firmware", item.Firmware, ref bGreyBackground); }
                                DriveMediaType = string.Format("{0} GB", item.Gigabytes);
                                ShowInfoLine(ref pageY, "Size", DriveMediaType, ref bGreyBackground);

                                if (item.Interface.Length > 0) { ShowInfoLine(ref pageY, "Interface", item.Interface, ref bGreyBackground); }
                                //v3.0.0 New AuditLog fields - Hardware Report: Manufactured Month & Year, Power ON Counts, Power ON Hours, Reallocated Sectors
                                if (operation.SmartInfo.Count > 0)
                                {
                                    // List.Contains and IndexOf compare with SmartInfo's equality,
                                    // so this probe, which has only its Name set, finds the stored
                                    // entry only if that equality matches on the name.
                                    var manufacturedDate = new QueryToolModels.SmartInfo();
                                    manufacturedDate.Name = "Manufactured_Date";
                                    if (operation.SmartInfo.Contains(manufacturedDate))
                                    {
                                        int manufacturedDateIndex = operation.SmartInfo.IndexOf(manufacturedDate);
                                        if(0 <= manufacturedDateIndex && manufacturedDateIndex <= operation.SmartInfo.Count)
                                            ShowInfoLine(ref pageY, "Manufacturing Month & Year", operation.SmartInfo[manufacturedDateIndex].Value, ref bGreyBackground);
                                    } // if can not find then don't print it
                                    // Power cycle and power-on values are taken only from
                                    // post-wipe entries (PreWipe false). The reallocated-sector
                                    // check below sits outside that test, so it prints for pre-
                                    // and post-wipe entries alike, skipping any whose raw value is
                                    // "-1".
                                    foreach (SmartInfo si in operation.SmartInfo)
                                    {
                                        if (!si.PreWipe) // Show Post-Wipe SMART only, because pre/post usage can be different
                                        {
                                            switch (si.Name)
                                            {
                                                case "Power_Cycle_Count":
                                                    ShowInfoLine(ref pageY, "Power ON Counts", si.RawValue, ref bGreyBackground);
                                                    break;
                                                case "Power_On_Hours": //SSD/HDD
                                                    ShowInfoLine(ref pageY, "Power ON Hours", si.RawValue, ref bGreyBackground);
                                                    break;
                                            }
                                        }
                                        if (si.Name == "Reallocated_Sector_Ct" && si.RawValue.CompareTo("-1") != 0) // HDD only
                                            ShowInfoLine(ref pageY, "Reallocated Sectors", si.RawValue, ref bGreyBackground);
                                    }
                                }
                            }
                            else
                            {
                                //v3.0.0 New AuditLog fields
                                string sLine = string.Format("Vendor: {0}, Product: {1}, Serial: {2}, ", item.Vendor, item.Product, item.Serial);
                                // Builds one comma-joined value; firmware is inserted only when
                                // present and interface is appended last only when present, e.g.
                                // "Vendor: A, Product: B, Serial: C, Size: 500 GB, Interface:
                                // SATA".
                                if (item.Firmware.Length > 0) { sLine += string.Format("Firmware: {0}, ", item.Firmware); }
                                sLine += string.Format("Size: {0} GB", item.Gigabytes);
                                if (item.Interface.Length > 0) { sLine += string.Format(", Interface: {0}", item.Interface); }

                                // Each drive row is numbered 1-based from SystemIndex.
                                string sDrive = string.Format("Drive {0}", item.SystemIndex + 1);
                                ShowInfoLine(ref pageY, sDrive, sLine, ref bGreyBackground);
                            }
                        }
					}
                }

                //Wipe Information Header
                pageY -= lineheight;
                // The blank step above and this reset make the wipe section start one empty line
                // lower and with a shaded first row.
                bGreyBackground = true;

                // Any operation type other than Wipe, not only the two verify types, gets the
                // "Verify Information" title.
                string sWipeHeader = operation.DiskOperationType.Name == ACTION_WIPE ? "Wipe Information" : "Verify Information";
                // Only CurrentDiskOnly draws section titles on a blue band; the other line-by-line
                // levels draw plain bold titles.
                if (options.Hardware == QueryTool.Logging.HardwareDetails.CurrentDiskOnly)
                {
                    ShowHeaderLine(ref pageY, sWipeHeader, true);
                }
                else
                {
                    ShowHeaderLine(ref pageY, sWipeHeader, false);
                }

                // A type name that matches none of the three constants adds no method row.
                switch (operation.DiskOperationType.Name)
                {
                    case ACTION_WIPE:
                        ShowInfoLine(ref pageY, "Wipe Method", operation.PatternName, ref bGreyBackground);
                        break;
                    case ACTION_VERIFY:
                        ShowInfoLine(ref pageY, "Verify Method", ACTION_VERIFY, ref bGreyBackground);
                        break;
                    case ACTION_QUICK_VERIFY:
                        ShowInfoLine(ref pageY, "Verify Method", ACTION_QUICK_VERIFY, ref bGreyBackground);
                        break;
                }

                ShowInfoLine(ref pageY, "Software Used", operation.Tool, ref bGreyBackground);
                ShowInfoLine(ref pageY, "Kernel Version", operation.Kernel, ref bGreyBackground);
                ShowInfoLine(ref pageY, "Job UUID", operation.JobUUID, ref bGreyBackground);

                // The combined target-drive row is left out for CurrentDiskOnly; every other
                // line-by-line level includes it.
                if (options.Hardware != QueryTool.Logging.HardwareDetails.CurrentDiskOnly)
                {
					HardDisk disk = operation.HardDisk;
					// The drive is numbered 1-based, as in the drive list.
					string sLine = string.Format("{0} - Vendor: {1}, Model: {2}, Serial: {3}, Size: {4} GB", disk.SystemIndex + 1, disk.Vendor, disk.Product, disk.Serial, disk.Gigabytes);
					// SMART health text is appended only when the strings are non-empty, so a disk
					// without SMART data yields just the identity part.
					if (0 < operation.SmartOverallPre.Length)
					{
						sLine += string.Format(", Pre-wipe SMART health status: {0}", operation.SmartOverallPre);
					}
					if (0 < operation.SmartOverallPost.Length)
					{
						sLine += string.Format(", Post-wipe SMART health status: {0}", operation.SmartOverallPost);
					}
                    if (!string.IsNullOrEmpty(operation.LifeRemainingEstimation))
                    {
                        sLine += string.Format(", Estimated Life Remaining: {0}", operation.LifeRemainingEstimation);
                    }
					m_PDFpage.SetFontAndSize(m_PDFfontBold, 11);
					ShowInfoLine(ref pageY, "Target Drive", sLine, ref bGreyBackground);
                    m_PDFpage.SetFontAndSize(m_PDFfont, 11);
				}

                // The colour flag is raised only around the result row and lowered right after it,
                // so every later row is drawn in the default colour.
                m_bSetTextColor = true;
                if (operation.Success)
                {
                    m_TextColor = Colors.Green;
                    ShowInfoLine(ref pageY, "Action Result", "SUCCESS", ref bGreyBackground);
                }
                else
                {
                    m_TextColor = Colors.Red;
                    // A negative duration has negative components: a duration of minus 30 minutes
                    // has Minutes -30 and is reported as incomplete. A duration of minus 30
                    // seconds has Hours 0 and Minutes 0, so it is reported as FAILED.
                    if(operation.Duration.Hours < 0 || operation.Duration.Minutes < 0)
                    {
						// a negative duration means the report information is incomplete
						ShowInfoLine(ref pageY, "Action Result", "Incomplete report information", ref bGreyBackground);
                    }
                    else
                    {
						ShowInfoLine(ref pageY, "Action Result", "FAILED", ref bGreyBackground);
					}
				}
                m_bSetTextColor = false;

                ShowInfoLine(ref pageY, "UUID", operation.UUID, ref bGreyBackground);
                // The "R" format prints the RFC 1123 pattern with a GMT suffix.
                ShowInfoLine(ref pageY, "Time Started", operation.StartTime.ToString("R"), ref bGreyBackground);
                ShowInfoLine(ref pageY, "Duration", operation.Duration.ToString(), ref bGreyBackground);
                ShowInfoLine(ref pageY, "Dirty Sectors",operation.DirtySectors.ToString(), ref bGreyBackground);
                ShowInfoLine(ref pageY, "Drive Errors Detected",operation.Errors.ToString(), ref bGreyBackground);
                // A zero pass count is filled in from the pattern name through Utils and stored
                // back on the operation object, so later reads of NumPasses see the derived value.
                if (0 == operation.NumPasses)
                {
                    operation.NumPasses = Utils.GetPassesFromName(operation.PatternName);
                }
                ShowInfoLine(ref pageY, "Number of Passes", operation.NumPasses.ToString(), ref bGreyBackground);
                // Each special-erase pass count gets a row only when positive, so methods that
                // were not used leave no row.
                if (0 < operation.SecureErasePasses)
                {
                    ShowInfoLine(ref pageY, "Secure Erase Passes", operation.SecureErasePasses.ToString(), ref bGreyBackground);
                }
                if (0 < operation.SanitizeDeviceCryptoErasePasses)
                {
                    ShowInfoLine(ref pageY, "Sanitize Device Crypto Erase Passes", operation.SanitizeDeviceCryptoErasePasses.ToString(), ref bGreyBackground);
                }
				if (0 < operation.SanitizeDeviceBlockErasePasses)
				{
					ShowInfoLine(ref pageY, "Sanitize Device Block Erase Passes", operation.SanitizeDeviceBlockErasePasses.ToString(), ref bGreyBackground);
				}
				if (0 < operation.SanitizeDeviceOverwritePasses)
				{
					ShowInfoLine(ref pageY, "Sanitize Device Overwrite Passes", operation.SanitizeDeviceOverwritePasses.ToString(), ref bGreyBackground);
				}	
                if (0 < operation.OpalCryptoErasePasses)
                {
                    ShowInfoLine(ref pageY, "OPAL Crypto Erase Passes", operation.OpalCryptoErasePasses.ToString(), ref bGreyBackground);
                }
				// Sector counts get a row when zero or positive; a negative count suppresses its
				// row.
				if (0 <= operation.SectorsOverwritten)
				{
					ShowInfoLine(ref pageY, "Sectors Overwritten", operation.SectorsOverwritten.ToString(), ref bGreyBackground);
				}
				if (0 <= operation.SectorsNotOverwritten)
				{
					ShowInfoLine(ref pageY, "Sectors Not Overwritten", operation.SectorsNotOverwritten.ToString(), ref bGreyBackground);
				}
				if (0 <= operation.SectorsVerified)
				{
					ShowInfoLine(ref pageY, "Sectors Verified", operation.SectorsVerified.ToString(), ref bGreyBackground);
				}
				ShowInfoLine(ref pageY, "NIST Method Type", operation.NISTMethodType.Method, ref bGreyBackground);

                // Three yes/no flags joined in the order of the label, e.g. "Yes / No / No" for a
                // DCO that was found but neither removed nor locked.
                string str = string.Format("{0} / {1} / {2}", operation.DcoFound ? "Yes" : "No", operation.DcoRemoved ? "Yes" : "No", operation.DcoLocked ? "Yes" : "No"); 
                ShowInfoLine(ref pageY, "DCO found/removed/locked", str, ref bGreyBackground);

                str = string.Format("{0} / {1}", operation.HpaFound ? "Yes" : "No", operation.HpaRemoved ? "Yes" : "No"); 
                ShowInfoLine(ref pageY, "HPA found/removed", str, ref bGreyBackground);

                str = string.Format("{0} / {1}", operation.AmaxFound ? "Yes" : "No", operation.AmaxRemoved ? "Yes" : "No"); 
                ShowInfoLine(ref pageY, "AMAX found/removed", str, ref bGreyBackground);

                // v3.1.2
                PreTestLog ptl = operation.PreTestLog;
                // Pre-test rows appear only when the operation has a pre-test log; its status name
                // and id go on one line.
                if (null != ptl)
                {
                    str = string.Format("{0} - Index: {1}", ptl.OperationStatus.Name, ptl.OperationStatus.Id.ToString());
                    ShowInfoLine(ref pageY, "PreTest Result: ", str, ref bGreyBackground);
                    ShowInfoLine(ref pageY, "PreTest Sectors Read", ptl.SectorsRead.ToString(), ref bGreyBackground);
                    ShowInfoLine(ref pageY, "PreTest Duration Seconds", ptl.DurationSeconds.ToString(), ref bGreyBackground);
                }

                // The audit block needs permission on AuditLog. The audit is matched by the disk's
                // serial rather than by this operation, and ordering by ascending Id with
                // FindFirst picks the oldest audit for that serial.
                if(Utils.HasPermissionsTo<AuditLog>())
                {
					List<ICriterion> restraints = new System.Collections.Generic.List<ICriterion>();
					restraints.Add(Restrictions.Eq("HardDiskSerial", operation.HardDisk.Serial));
					AuditLog audit = ActiveRecordMediator<AuditLog>.FindFirst(new Order[] { Order.Asc("Id") }, restraints.ToArray());
					if(null != audit)
					{
                        // Two blank steps plus the one inside ShowHeaderLine separate the audit
                        // block from the rows above; shading restarts with a shaded row.
                        pageY -= lineheight;
                        bGreyBackground = true;
                        pageY -= lineheight;
                        const string sAuditHeader = "Audit Information";
                        ShowHeaderLine(ref pageY, sAuditHeader, true);
						ShowInfoLine(ref pageY, "Date", audit.AuditDateTime.ToString("R"), ref bGreyBackground);
						ShowInfoLine(ref pageY, "Results", audit.AuditLogResults.ToString(), ref bGreyBackground);
						ShowInfoLine(ref pageY, "Operation UUID", audit.OperationUUID, ref bGreyBackground);
						ShowInfoLine(ref pageY, "UUID", audit.UUID, ref bGreyBackground);
						ShowInfoLine(ref pageY, "Username", audit.Username, ref bGreyBackground);
                    }
				}

                // The user-fields section appears only when at least one of the five sources has
                // content.
                if (0 < operation.Username.Length ||
                    0 < operation.CustomComputerId.Length ||
                    0 < operation.CustomField.Length ||
                    0 < operation.JobFields.Count ||
                    0 < operation.CustomFields.Count)
                {
                    pageY -= lineheight;
                    bGreyBackground = true;
                    pageY -= lineheight;
                    if (options.Hardware == QueryTool.Logging.HardwareDetails.CurrentDiskOnly)
                    {
                        ShowHeaderLine(ref pageY, "User Fields", true);
                    }
                    else
                    {
                        ShowHeaderLine(ref pageY, "User Fields", false);
                    }

                    if (0 < operation.Username.Length)
                    {
                        ShowInfoLine(ref pageY, "User name", operation.Username, ref bGreyBackground);
                    }
                    if (0 < operation.CustomComputerId.Length)
                    {
                        ShowInfoLine(ref pageY, "Computer ID", operation.CustomComputerId, ref bGreyBackground);
                    }
                    if (0 < operation.CustomField.Length)
                    {
                        ShowInfoLine(ref pageY, "Custom field", operation.CustomField, ref bGreyBackground);
                    }

                    // Job fields take precedence; the legacy custom fields are printed only when
                    // there are no job fields. Each job field prints its own row, labelled by its
                    // name or, when the name is empty, by "Field" and its index.
                    if (0 < operation.JobFields.Count)
                    {
                        foreach (JobUserFields userField in operation.JobFields)
                        {
                            if (0 < userField.FieldName.Length)
                            {
                                str = string.Format("{0}", userField.FieldName);
                            }
                            else
                            {
                                str = string.Format("Field {0}", userField.FieldIndex);
                            }

                            ShowInfoLine(ref pageY, str, userField.FieldValue, ref bGreyBackground);
                        }
                    }
                    //v3.2 - NOTE: If User Fields are empty from v2 and prior version's we print v3.0+ Custom Fields
                    else if (0 < operation.CustomFields.Count)
                    {
                        // All custom-field pairs are joined into one row with a running index
                        // across all field objects; two pairs give "0: Site, Lab 1: Rack, 4". The
                        // row is skipped when the joined text stays empty.
                        int fieldIndex = 0;
                        str = "";
                        foreach (CustomFields customObject in operation.CustomFields)
                        {
                            foreach (KeyValuePair<string, string> kv in customObject.GetCustomFields())
                            {
                                if (0 < str.Length) { str += " "; }
                                str += string.Format("{0}: {1}, {2}", fieldIndex, kv.Key, kv.Value);
                                fieldIndex++;
                            }
                        }
                        if (0 < str.Length) { ShowInfoLine(ref pageY, "User Fields", str, ref bGreyBackground); }
                    }
                }
                // Only the Short level adds the machine section, placed after the user fields.
                if (options.Hardware == QueryTool.Logging.HardwareDetails.Short)
                {
                    //Machine Information Header
                    pageY -= lineheight;
                    bGreyBackground = true;
                    pageY -= lineheight;
                    ShowHeaderLine(ref pageY, "Machine Information", true);

                    string sLine = string.Format("Vendor: {0}, Model: {1}, Serial: {2}", computer.Vendor, computer.Model, computer.ComputerSerial);
                    ShowInfoLine(ref pageY, "Manufacturer", computer.Vendor, ref bGreyBackground);
                    ShowInfoLine(ref pageY, "Model", computer.Model, ref bGreyBackground);
                    ShowInfoLine(ref pageY, "Serial Number", computer.ComputerSerial, ref bGreyBackground);
                    if (0 < computer.Nics.Count)
                    {
                        for (int i = 0; i < computer.Nics.Count; i++)
                        {
                            // Only the first network card with a non-empty serial is printed, as
                            // the MAC address.
                            if (0 < computer.Nics[i].Serial.Length) // Print the first valid Mac address
                            {
                                ShowInfoLine(ref pageY, "Mac Address", computer.Nics[i].Serial, ref bGreyBackground);
                                break;
                            }
                        }
                    }                    
                }
            }

			// Print "Page 1/#" at the bottom of each page
			int pageIndex = 1;
			// Footers are drawn only after all content, so the total page count is final; each
			// footer is right-aligned 36 points from the right edge and 30 points above the
			// bottom, in grey 8-point text.
			foreach (HPdfPage page in m_pages)
			{
				string text = string.Format("Page {0}/{1}", pageIndex, m_pages.Count);
				float tw = page.TextWidth(text);
				page.BeginText();
				page.SetFontAndSize(m_PDFfont, 8);
				page.SetRGBFill(0.40f, 0.40f, 0.40f);
				page.TextOut(page.GetWidth() - tw - 36.0f, 30.0f, text);
				page.EndText();
				++pageIndex;
			}

			//Save the document
			if (File.Exists(filename))
			{
				File.Delete(filename);
			}
			m_pdf.SaveToFile(filename);
			//Clean up
			m_pdf.FreeDoc();
			m_pdf = null;
			// The watermark image belonged to the freed document.
			m_watermark = null;
			m_pages.Clear();
			// Removes the temporary header image; this runs even when extraction wrote nothing,
			// since File.Delete does not throw for a missing file.
			File.Delete(file);
		}

		/// <summary>
		/// Draws a separator as a filled rectangle one point tall (the negative height extends it
		/// downward) across the page, 12 points in from each side and 10 points below the current
		/// line, then moves the line down one row. The fill colour is left set for the next helper
		/// to replace.
		/// </summary>
		private void PrintHorizontalRule(ref float lineY, float pageW)
		{
			m_PDFpage.SetLineWidth(0.1f);
			new_TextColor = CalcColor(0xdd, 0xe6, 0xec);
			m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
			m_PDFpage.Rectangle(12.0f, lineY - 10, pageW - 24.0f, -1.0f);
			m_PDFpage.Fill();
			lineY -= lineheight;
		}

        /// <summary>
        /// Builds the condensed rows for a hardware-inventory operation: type, result, tool and
        /// kernel, IDs, start time and duration, then any user-field rows. Row order is the order
        /// printed, and the total count sets where the caller splits the two columns.
        /// </summary>
        private List<Tuple<string, string>> FormatInventoryInfo(DiskOperationLog operation)
        {
            List<Tuple<string, string>> opInfo = new List<Tuple<string, string>>();

            opInfo.Add(new Tuple<string, string>("Operation Type", "Hardware Inventory"));
            // Result text is chosen as in the line-by-line layout: success first, then a negative
            // hours or minutes component means incomplete, otherwise FAILED. ShowCondenseSection
            // colours these exact strings.
            if (operation.Success) { opInfo.Add(new Tuple<string, string>("Action Result", "SUCCESS")); }
            else if (operation.Duration.Hours < 0 || operation.Duration.Minutes < 0) { opInfo.Add(new Tuple<string, string>("Action Result", "Incomplete report information")); }
			else { opInfo.Add(new Tuple<string, string>("Action Result", "FAILED")); }
            opInfo.Add(new Tuple<string, string>("Software Used", operation.Tool));
            opInfo.Add(new Tuple<string, string>("Kernel Version", operation.Kernel));
            opInfo.Add(new Tuple<string, string>("Job UUID", operation.JobUUID));
            opInfo.Add(new Tuple<string, string>("UUID", operation.UUID));
            opInfo.Add(new Tuple<string, string>("Action Start Time", operation.StartTime.ToString("R")));
            opInfo.Add(new Tuple<string, string>("Action Duration", operation.Duration.ToString()));
            List<Tuple<string, string>> retUserFields = FormatUserFields(operation);
            if (retUserFields.Count > 0)
            {
                //do NOT add headers for this section
                opInfo.AddRange(retUserFields);
            }

            return opInfo;
        }

        /// <summary>
        /// Builds the condensed rows for a Detalys operation: result, tool, kernel, job ID and
        /// start time, followed by any user-field rows, but no UUID or duration row.
        /// </summary>
        private List<Tuple<string, string>> FormatDetalysInfo(DiskOperationLog operation)
        {
            List<Tuple<string, string>> opInfo = new List<Tuple<string, string>>();

            if (operation.Success) { opInfo.Add(new Tuple<string, string>("Action Result", "SUCCESS")); }
            else if (operation.Duration.Hours < 0 || operation.Duration.Minutes < 0) { opInfo.Add(new Tuple<string, string>("Action Result", "Incomplete report information")); }
            else { opInfo.Add(new Tuple<string, string>("Action Result", "FAILED")); }
            opInfo.Add(new Tuple<string, string>("Software Used", operation.Tool));
            opInfo.Add(new Tuple<string, string>("Kernel Version", operation.Kernel));
            opInfo.Add(new Tuple<string, string>("Job UUID", operation.JobUUID));
            opInfo.Add(new Tuple<string, string>("Action Start Time", operation.StartTime.ToString("R")));
            List<Tuple<string, string>> retUserFields = FormatUserFields(operation);
            if (retUserFields.Count > 0)
            {
                //do NOT add headers for this section
                opInfo.AddRange(retUserFields);
            }

            return opInfo;
        }

        /// <summary>
        /// Builds the condensed rows for wipe and verify operations. Multi-part values such as the
        /// target drive use "\n" between "Label: value" parts; ShowCondenseSection breaks lines at
        /// those newlines and colours the text after each part's first colon.
        /// </summary>
        private List<Tuple<string, string>> FormatWipeInfo(DiskOperationLog operation)
        {
            List<Tuple<string, string>> opInfo = new List<Tuple<string, string>>();

            // Only the exact Wipe, Verify and Quick Verify names add a method row; any other type
            // name starts the list with the result row.
            switch (operation.DiskOperationType.Name)
            {
                case ACTION_WIPE:
                    opInfo.Add(new Tuple<string, string>("Wipe Method", operation.PatternName));
                    break;
                case ACTION_VERIFY:
                    opInfo.Add(new Tuple<string, string>("Verify Method", ACTION_VERIFY));
                    break;
                case ACTION_QUICK_VERIFY:
                    opInfo.Add(new Tuple<string, string>("Verify Method", ACTION_QUICK_VERIFY));
                    break;
            }

			if (operation.Success) { opInfo.Add(new Tuple<string, string>("Action Result", "SUCCESS")); }
			else if (operation.Duration.Hours < 0 || operation.Duration.Minutes < 0) { opInfo.Add(new Tuple<string, string>("Action Result", "Incomplete report information")); }
			else { opInfo.Add(new Tuple<string, string>("Action Result", "FAILED")); }
			
			HardDisk hardDisk = operation.HardDisk;
            // Each part sits on its own line, for example "Vendor: A\nModel: B\nSerial: C\nSize:
            // 500 GB", so every part wraps and is coloured separately when drawn.
            string sTarget = string.Format("Vendor: {0}\nModel: {1}\nSerial: {2}\nSize: {3} GB", hardDisk.Vendor, hardDisk.Product, hardDisk.Serial, hardDisk.Gigabytes);
			if (0 < operation.SmartOverallPre.Length)
			{
                sTarget += string.Format("\nPre-wipe SMART health status: {0}", operation.SmartOverallPre);
			}
			if (0 < operation.SmartOverallPost.Length)
			{
                sTarget += string.Format("\nPost-wipe SMART health status: {0}", operation.SmartOverallPost);
			}
            if (!string.IsNullOrEmpty(operation.LifeRemainingEstimation))
            {
                sTarget += string.Format("\nEstimated Life Remaining: {0}", operation.LifeRemainingEstimation);
            }
            opInfo.Add(new Tuple<string, string>("Target Drive", sTarget));
            opInfo.Add(new Tuple<string, string>("Software Used", operation.Tool));
            opInfo.Add(new Tuple<string, string>("Kernel Version", operation.Kernel));
            opInfo.Add(new Tuple<string, string>("Job UUID", operation.JobUUID));
            opInfo.Add(new Tuple<string, string>("UUID", operation.UUID));
            opInfo.Add(new Tuple<string, string>("Action Start Time", operation.StartTime.ToString("R")));
            opInfo.Add(new Tuple<string, string>("Action Duration", operation.Duration.ToString()));
            opInfo.Add(new Tuple<string, string>("Dirty Sectors", operation.DirtySectors.ToString()));
            opInfo.Add(new Tuple<string, string>("Drive Errors Detected", operation.Errors.ToString()));
            // As in the line-by-line layout, a zero pass count is derived from the pattern name
            // and written back to the operation.
            if (0 == operation.NumPasses)
            {
                operation.NumPasses = Utils.GetPassesFromName(operation.PatternName);
            }
            opInfo.Add(new Tuple<string, string>("Number of Passes", operation.NumPasses.ToString()));
            if (0 < operation.SecureErasePasses)
            {
                opInfo.Add(new Tuple<string, string>("SecureErase Passes", operation.SecureErasePasses.ToString()));
            }
            if(0 < operation.SanitizeDeviceCryptoErasePasses)
            {
                opInfo.Add(new Tuple<string, string>("Sanitize Device Crypto Erase Passes", operation.SanitizeDeviceCryptoErasePasses.ToString()));
            }            
            if (0 < operation.SanitizeDeviceBlockErasePasses)
			{
				opInfo.Add(new Tuple<string, string>("Sanitize Device Block Erase Passes", operation.SanitizeDeviceBlockErasePasses.ToString()));
			}
            if (0 < operation.SanitizeDeviceOverwritePasses)
			{
				opInfo.Add(new Tuple<string, string>("Sanitize Device Overwrite Passes", operation.SanitizeDeviceOverwritePasses.ToString()));
			}
			if (0 < operation.OpalCryptoErasePasses)
            {
                opInfo.Add(new Tuple<string, string>("OPAL Crypto Erase Passes", operation.OpalCryptoErasePasses.ToString()));
            }		
            // TRIM passes have a row only in the condensed layout, and only when positive.
            if (0 < operation.TrimPasses)
            {
                opInfo.Add(new Tuple<string, string>("TRIM Passes", operation.TrimPasses.ToString()));
            }
			// Zero counts are shown and negative counts are left out.
			if (0 <= operation.SectorsOverwritten)
			{
				opInfo.Add(new Tuple<string, string>("Sectors Overwritten", operation.SectorsOverwritten.ToString()));
			}
			if (0 <= operation.SectorsNotOverwritten)
			{
				opInfo.Add(new Tuple<string, string>("Sectors Not Overwritten", operation.SectorsNotOverwritten.ToString()));
			}
			if (0 <= operation.SectorsVerified)
			{
				opInfo.Add(new Tuple<string, string>("Sectors Verified", operation.SectorsVerified.ToString()));
			}
            opInfo.Add(new Tuple<string, string>("NIST Method Type", operation.NISTMethodType.Method));
            
            // In this layout DCO found/removed and DCO locked are separate rows, unlike the single
            // three-part row of the line-by-line layout.
            sTarget = string.Format("{0} / {1}", operation.DcoFound ? "Yes" : "No", operation.DcoRemoved ? "Yes" : "No"); 
            opInfo.Add(new Tuple<string, string>("DCO Found / Removed", sTarget));
            
            sTarget = string.Format("{0}", operation.DcoLocked ? "Yes" : "No"); 
            opInfo.Add(new Tuple<string, string>("DCO Locked", sTarget));

            sTarget = string.Format("{0} / {1}", operation.HpaFound ? "Yes" : "No", operation.HpaRemoved ? "Yes" : "No"); 
            opInfo.Add(new Tuple<string, string>("HPA Found / Removed", sTarget));
            
            sTarget = string.Format("{0} / {1}", operation.AmaxFound ? "Yes" : "No", operation.AmaxRemoved ? "Yes" : "No"); 
            opInfo.Add(new Tuple<string, string>("AMAX Found / Removed", sTarget));
            
            // v3.1.2
            PreTestLog ptl = operation.PreTestLog;
            if (null != ptl)
            {
                sTarget = string.Format("{0} - Index: {1}", ptl.OperationStatus.Name, ptl.OperationStatus.Id.ToString());
                opInfo.Add(new Tuple<string, string>("PreTest Result: ", sTarget));
                opInfo.Add(new Tuple<string, string>("PreTest Sectors Read", ptl.SectorsRead.ToString()));
                opInfo.Add(new Tuple<string, string>("PreTest Duration Seconds", ptl.DurationSeconds.ToString()));
            }

            // FormatAuditInfo returns null when access is denied or no audit exists, and then no
            // audit row is added.
            Tuple<string, string> auditInfo = FormatAuditInfo(operation);
            if (null != auditInfo)
            {
                //do NOT add headers for this section
                opInfo.Add(auditInfo);
            }

            List<Tuple<string, string>> retUserFields = FormatUserFields(operation);
            if (retUserFields.Count > 0)
            {
                //do NOT add headers for this section
                opInfo.AddRange(retUserFields);
            }

            return opInfo;
        }

        /// <summary>
        /// Collects user-supplied fields as rows: user name, computer ID and custom field each get
        /// a row when non-empty. Job fields, or the legacy custom fields when there are no job
        /// fields, are merged into a single "User Fields" row. Returns an empty list when nothing
        /// is set, which callers test before appending.
        /// </summary>
        private List<Tuple<string, string>> FormatUserFields(DiskOperationLog operation)
        {
            List<Tuple<string, string>> condensedSection = new List<Tuple<string, string>>();

            if (0 < operation.Username.Length)
            {
                condensedSection.Add(new Tuple<string, string>("User name", operation.Username));
            }
            if (0 < operation.CustomComputerId.Length)
            {
                condensedSection.Add(new Tuple<string, string>("Computer ID", operation.CustomComputerId));
            }
            if (0 < operation.CustomField.Length)
            {
                condensedSection.Add(new Tuple<string, string>("Custom field", operation.CustomField));
            }

            if (0 < operation.JobFields.Count)
            {
                // Job fields are merged into one value, one "name: value" part per line, with a
                // newline after every part including the last; two fields give "Site: Lab\nRack:
                // 4\n".
                string sUserFields = "";
                foreach (JobUserFields userField in operation.JobFields)
                {
                    if (0 < userField.FieldName.Length)
                    {
                        sUserFields += userField.FieldName;
                    }
                    else
                    {
                        sUserFields += string.Format("Field {0}", userField.FieldIndex);
                    }
                    sUserFields += (": " + userField.FieldValue + "\n");
                }
                condensedSection.Add(new Tuple<string, string>("User Fields", sUserFields));
            }
            //v3.2 - NOTE: if User Fields are empty from v2 and prior version's we print v3.0+ Custom Fields
            else if (0 < operation.CustomFields.Count)
            {
                // Same joined format as the line-by-line layout, with a running index across all
                // custom-field objects. The row is added here even when the joined text is empty.
                int fieldIndex = 0;
                string sCustomFields = "";
                foreach (CustomFields customObject in operation.CustomFields)
                {
                    foreach (KeyValuePair<string, string> kv in customObject.GetCustomFields())
                    {
                        if (0 < sCustomFields.Length) { sCustomFields += " "; }
                        sCustomFields += string.Format("{0}: {1}, {2}", fieldIndex, kv.Key, kv.Value);
                        fieldIndex++;
                    }
                }
                condensedSection.Add(new Tuple<string, string>("User Fields", sCustomFields));
            }

            return condensedSection;
        }

        /// <summary>
        /// Returns one "Audit Information" row holding the oldest audit recorded for the
        /// operation's disk serial, one "Label: value" per line, or null when the user lacks
        /// permission or no audit exists.
        /// </summary>
        private Tuple<string, string> FormatAuditInfo(DiskOperationLog operation)
        {
            if (Utils.HasPermissionsTo<AuditLog>())
            {
                List<ICriterion> restraints = new List<ICriterion>();
                restraints.Add(Restrictions.Eq("HardDiskSerial", operation.HardDisk.Serial));
                AuditLog audit = ActiveRecordMediator<AuditLog>.FindFirst(new Order[] { Order.Asc("Id") }, restraints.ToArray());
                if (null != audit)
                {
                    string auditText = "Date: " + audit.AuditDateTime.ToString("R") + "\n";
                    auditText += "Results: " + audit.AuditLogResults.ToString() + "\n";
                    auditText += "Operation UUID: " + audit.OperationUUID + "\n";
                    auditText += "UUID: " + audit.UUID + "\n";
                    auditText += "Username: " + audit.Username;

                    return new Tuple<string, string>("Audit Information", auditText);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the condensed hardware rows. Computer, motherboard, CPUs, RAM, TPM, NICs and
        /// optical drives are always included. Drives are added only for levels above NoDisks, then
        /// display and multimedia adapters, USB ports and any Thunderbolt ports. Full and above
        /// also add storage controllers, batteries, input devices, BIOS and a detailed row per
        /// optical drive.
        /// </summary>
        private List<Tuple<string, string>> FormatHardwareInfo(DiskOperationLog operation, Computer computer, QueryTool.Logging.LogOptions options)
        {
            List<Tuple<string, string>> condensedSection = new List<Tuple<string, string>>();

            string sLine = string.Format("Vendor: {0}\nModel: {1}\nSerial: {2}", computer.Vendor, computer.Model, computer.ComputerSerial);
            condensedSection.Add(new Tuple<string, string>("Computer", sLine));

            sLine = string.Format("Vendor: {0}\nModel: {1}", computer.MotherboardVendor, computer.MotherboardModel);
            condensedSection.Add(new Tuple<string, string>("Motherboard", sLine));

            for (int cpu = 0; cpu < computer.Cpus.Count; cpu++)
            {
				condensedSection.Add(new Tuple<string, string>("Processor", computer.Cpus[cpu].Name + " " + computer.Cpus[cpu].Speed));
            }
			if (0 < computer.MemoryDetailsList.Count)
			{
                sLine = string.Format("{0}, {1}\nMemory Banks: {2}", computer.Memory, computer.MemoryDetailsList[0].Description, computer.MemoryDetailsList[0].MemoryBanks);
			} 
			else
			{
                sLine = string.Format("{0}", computer.Memory);
			}
			condensedSection.Add(new Tuple<string, string>("RAM", sLine));

            // The TPM row is added only when a TPM type is recorded.
            if (null != computer.TpmType)
            {
                condensedSection.Add(new Tuple<string, string>("TPM", computer.TpmType.Name));
            }

			for (int nic = 0; nic < computer.Nics.Count; nic++)
			{
                sLine = string.Format("{0}\n{1}\nMAC Address: {2}", computer.Nics[nic].Vendor, computer.Nics[nic].Product, computer.Nics[nic].Serial);
				condensedSection.Add(new Tuple<string, string>("NIC", sLine));
			}
			for (int cdrom = 0; cdrom < computer.OpticalDrives.Count; cdrom++)
			{
                condensedSection.Add(new Tuple<string, string>(computer.OpticalDrives[cdrom].Description, computer.OpticalDrives[cdrom].Product));
			}

            // The computer is reattached here unconditionally before its disk collection is read.
            if (options.Hardware > QueryTool.Logging.HardwareDetails.NoDisks)
			{
                computer.Reattach();
				IEnumerable<HardDisk> drives = computer.HardDisks;
                int index = 0;
				foreach (HardDisk drive in drives)
                {
                    // Drives whose vendor starts with "FAKE_" are skipped before the counter is
                    // advanced, so they take no number: real drives are numbered 1, 2, 3 in list
                    // order, whatever their SystemIndex.
                    if (drive.Vendor.StartsWith("FAKE_")) { continue; }; // v3.2
                    index++;
                    // A RAID container gets its own row followed by one row per member disk,
                    // numbered from 1 within that container.
                    if (0 < drive.RaidDisks.Count)
					{
						string sDisk = string.Format("Vendor: {0}\nModel: {1}\nSerial: {2}\nSize: {3} GB", drive.Vendor, drive.Product, drive.Serial, drive.Gigabytes);
						if (0 < drive.DriveMediaType.Length) { sDisk += string.Format("\nDrive Media Type: {0}\n", drive.DriveMediaType); }
						if (0 < drive.Firmware.Length) { sDisk += string.Format("\nFirmware Version: {0}", drive.Firmware); }
						string raid = string.Format("RAID Drive: {0}", index);
						condensedSection.Add(new Tuple<string, string>(raid, sDisk));
						int disk = 1;
						foreach (RaidDisk rd in drive.RaidDisks)
						{
                            sDisk = string.Format("Vendor: {0}\nModel: {1}\nSerial: {2}\nSize: {3} GB Location: {4}",
                                rd.Vendor, rd.Product, rd.Serial, rd.Gigabytes, rd.Location);
                            string sDiskNumber = string.Format("   + Disk: {0}", disk);
							condensedSection.Add(new Tuple<string, string>(sDiskNumber, sDisk));
							disk++;
						}
					}
					else
					{
						string sDisk = string.Format("Vendor: {0}\nModel: {1}\nSerial: {2}\n", drive.Vendor, drive.Product, drive.Serial);
						sDisk += string.Format("Size: {0} GB\n", drive.Gigabytes);
						if (0 < drive.DriveMediaType.Length) { sDisk += string.Format("Drive Media Type: {0}\n", drive.DriveMediaType); }
						if (0 < drive.Firmware.Length) { sDisk += string.Format("Firmware: {0}\n", drive.Firmware); }
                        // The EUI64 line is added only for drives whose media type is exactly
                        // "NVME" and that have a non-empty EUI64.
                        if (drive.DriveMediaType == "NVME" && drive.EUI64.Length > 0) { sDisk += string.Format("EUI64: {0}\n", drive.EUI64); }
                        if (0 < drive.Interface.Length) { sDisk += string.Format("\nInterface: {0}", drive.Interface); }

						string driveTitle = string.Format("Drive {0}", index);
						condensedSection.Add(new Tuple<string, string>(driveTitle, sDisk));
					}
				}
			}

			for (int adapter = 0; adapter < computer.VideoCards.Count; adapter++)
			{
                sLine = string.Format("Vendor: {0}\nModel: {1}", computer.VideoCards[adapter].Vendor, computer.VideoCards[adapter].Product);
				condensedSection.Add(new Tuple<string, string>("Display Adapter", sLine));
			}

			for (int adapter = 0; adapter < computer.MultimediaCards.Count; adapter++)
			{
                sLine = string.Format("Vendor: {0}\nModel: {1}", computer.MultimediaCards[adapter].Vendor, computer.MultimediaCards[adapter].Product);
				condensedSection.Add(new Tuple<string, string>("Multimedia Adapter", sLine));
			}

			// The USB row is always present, one line per generation, even when every count is
			// zero.
			StringBuilder sb = new StringBuilder();
            sb.Append("USB1 Ports: ");
            sb.Append(computer.UsbPorts);
            sb.Append("\nUSB2 Ports: ");
            sb.Append(computer.Usb2Ports);
            sb.Append("\nUSB3 Ports: ");
            sb.Append(computer.Usb3Ports);
			condensedSection.Add(new Tuple<string, string>("USB Ports", sb.ToString()));

			// The Thunderbolt row is added only when at least one Thunderbolt count is positive.
			if (0 < computer.ThunderboltPorts || 0 < computer.Thunderbolt2Ports || 0 < computer.Thunderbolt3Ports)
			{
                sLine = string.Format("Thunderbolt Ports: {0}\nThunderbolt 2 Ports: {1}\nThunderbolt 3 Ports: {2}",
                    computer.ThunderboltPorts, computer.Thunderbolt2Ports, computer.Thunderbolt3Ports);
				condensedSection.Add(new Tuple<string, string>("Thunderbold Ports", sLine));
			}
            // Optical drives already have a short row above; at Full and above each one also gets
            // a detailed row here.
            if (options.Hardware >= QueryTool.Logging.HardwareDetails.Full)
            {
                for (int cd = 0; cd < computer.OpticalDrives.Count; cd++)
                {
                    sLine = string.Format("Vendor: {0}\nModel: {1}\nDescription: {2}",
                        computer.OpticalDrives[cd].Vendor, computer.OpticalDrives[cd].Product, computer.OpticalDrives[cd].Description);
                    condensedSection.Add(new Tuple<string, string>("Optical Drive", sLine));
                }
                for (int ix = 0; ix < computer.StorageControllers.Count; ix++)
                {
                    sLine = string.Format("Vendor: {0}\nModel: {1}\nDescription: {2}",
                        computer.StorageControllers[ix].Vendor, computer.StorageControllers[ix].Product, computer.StorageControllers[ix].Description);
                    condensedSection.Add(new Tuple<string, string>("Storage Controller", sLine));
                }

                for (int batt = 0; batt < computer.Batteries.Count; batt++)
                {
                    sLine = string.Format("Vendor: {0}\nModel: {1}\nSerial: {2}\nType: {3}",
                        computer.Batteries[batt].Vendor, computer.Batteries[batt].Product, computer.Batteries[batt].SerialNumber, computer.Batteries[batt].Type);
                    // Capacity and cycle-count lines are added only when FullCapacity or
                    // CycleCount is positive.
                    if (computer.Batteries[batt].FullCapacity > 0)
                    {
                        sLine += string.Format("\nCapacity (Current/Full/Design): {0} / {1} / {2}",
                            computer.Batteries[batt].CurrentCapacity, computer.Batteries[batt].FullCapacity, computer.Batteries[batt].DesignCapacity);
                    }
                    if (computer.Batteries[batt].CycleCount > 0)
                    {
                        sLine += string.Format("\nCycle Count: {0}",
                            computer.Batteries[batt].CycleCount);
                    }
                    condensedSection.Add(new Tuple<string, string>("Battery", sLine));
                }

                for (int mouse = 0; mouse < computer.Mice.Count; mouse++)
                {
                    condensedSection.Add(new Tuple<string, string>("Mouse", computer.Mice[mouse].Product));
                }
                for (int kbd = 0; kbd < computer.Keyboards.Count; kbd++)
                {
                    condensedSection.Add(new Tuple<string, string>("Keyboard", computer.Keyboards[kbd].Product));
                }

                // Only the first BIOS entry is printed; revision and firmware revision lines are
                // added only when non-empty.
                if (0 < computer.BIOS.Count)
                {
                    sLine = string.Format("Vendor: {0}\nVersion: {1}", computer.BIOS[0].Manufacturer, computer.BIOS[0].Version);
                    if (computer.BIOS[0].Revision.Length > 0) { sLine += string.Format("\nRevision: {0}", computer.BIOS[0].Revision); }
                    if (computer.BIOS[0].FirmwareRevision.Length > 0) { sLine += string.Format("\nFirmware Revision: {0}", computer.BIOS[0].FirmwareRevision); }
                    condensedSection.Add(new Tuple<string, string>("BIOS", sLine));
                }
            }

            return condensedSection;
        }

        /// <summary>
        /// Picks one hardware test for the operation, groups its sub-tests by Type, and returns one
        /// row per type with Skipped, Pass or Fail as decided by DetermineOverallResultIndex.
        /// Returns an empty list when the computer has no tests or the chosen test has no
        /// sub-tests.
        /// </summary>
        private List<Tuple<string, string>> FormatHardwareTestInfo(Computer computer, DateTime opStartTime)
        {
            List<Tuple<string, string>> uiTestResults = new List<Tuple<string, string>>();

            //Loop through HardwareTestData to find one which was run within 180 seconds of the operation start
            if (0 == computer.HardwareTests.Count) { return uiTestResults; }
            HardwareTest computerTest = null;
            foreach (HardwareTest computerTestData in computer.HardwareTests)
            {
                // Seconds from the operation start to the test, negative when the test ran
                // earlier: a test 120 s after start gives 120 and qualifies, one 200 s before
                // gives -200 and does not; exactly ±180 is excluded. Later matches in list order
                // replace earlier ones, so the last match in the list is used.
                double nTimeDiff = computerTestData.TestTime.Subtract(opStartTime).TotalSeconds;
                if (nTimeDiff > -180.0 && nTimeDiff < 180.0)
                {
                    computerTest = computerTestData;
                }
            }
            // With no test inside the window, the last test in the list is used.
            if (computerTest == null) //Show latest
            {
                computerTest = computer.HardwareTests.Last();
            }

            //Normalize the list for UI 
            Dictionary<string, List<Tuple<string, string>>> kvTestResults = new Dictionary<string, List<Tuple<string, string>>>();
            // Groups sub-test (name, result) pairs under their Type, creating each list the first
            // time its type is seen.
            foreach (HardwareSubTest testDataItem in computerTest.SubTests)
            {
                if (!kvTestResults.ContainsKey(testDataItem.Type))
                {
                    kvTestResults[testDataItem.Type] = new List<Tuple<string, string>>();
                }
                kvTestResults[testDataItem.Type].Add(new Tuple<string, string>(testDataItem.Name, testDataItem.Result));
            }

            //Create UI Tuples from kv data
            foreach (KeyValuePair<string, List<Tuple<string, string>>> kvItem in kvTestResults)
            {
                if (0 < kvItem.Value.Count)
                {
                    // Every non-empty group gets exactly one of the three labels, since
                    // DetermineOverallResultIndex only returns 0, 1 or 2.
                    int overall = DetermineOverallResultIndex(kvItem.Value);
                    if (0 == overall)
                    {
                        uiTestResults.Add(new Tuple<string, string>(kvItem.Key, "Skipped"));
                    }
                    else if (1 == overall)
                    {
                        uiTestResults.Add(new Tuple<string, string>(kvItem.Key, "Pass"));
                    }
                    else if (2 == overall)
                    {
                        uiTestResults.Add(new Tuple<string, string>(kvItem.Key, "Fail"));
                    }
                }
            }

            return uiTestResults;
        }

        /// <summary>
        /// Reduces a group of sub-test results to 0 (Skipped), 1 (Pass) or 2 (Fail). Fail is final
        /// once seen; before that the last recognised result wins, and unrecognised strings change
        /// nothing. [Pass, Skipped] gives 0, [Pass, Fail, Pass] gives 2, and an empty list or
        /// ["Error"] gives 0.
        /// </summary>
        private int DetermineOverallResultIndex(List<Tuple<string, string>> tests)
        {
            int overallResultIndex = 0;

            foreach (Tuple<string, string> t in tests)
            {
                if (2 != overallResultIndex)
                {
                    if (t.Item2.Equals("Skipped"))
                    {
                        overallResultIndex = 0;
                    }
                    else if (t.Item2.Equals("Pass"))
                    {
                        overallResultIndex = 1;
                    }
                    else if (t.Item2.Equals("Fail"))
                    {
                        overallResultIndex = 2;
                    }
                }
            }

            return overallResultIndex;
        }

        /// <summary>
        /// Draws a section title in blue bold at the header size, 18 points from the left edge, one
        /// row below lineY. With include_result it appends " - " and the result, green for exactly
        /// "SUCCESS" and red otherwise. It leaves black fill and the regular 8-point font set for
        /// the condensed rows that follow.
        /// </summary>
        private void PrintHeader(ref float lineY, float pageW, string header, bool include_result, string result)
		{
			m_PDFpage.BeginText();
			new_TextColor = CalcColor(0x00, 0x61, 0xa9);
			m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
			m_PDFpage.SetFontAndSize(m_PDFfontBold, lineheight);
			lineY -= lineheight;
			m_PDFpage.MoveTextPos(18, lineY);
			m_PDFpage.ShowText(header);
			if(include_result)
			{
				string str = header;
				string str2 = " - ";
				float point_w = 0.0f;
				// The width fitted in the page width less margins is returned through point_w and
				// used as the x offset: first after the title for the dash, then after title plus
				// dash for the result.
				m_PDFpage.MeasureText(str, pageW - 24.0f, true, ref point_w);
				m_PDFpage.TextOut(18 + point_w, lineY, str2);
				str += str2;
				m_PDFpage.MeasureText(str, pageW - 24.0f, true, ref point_w);
				if(result == "SUCCESS")
				{
					new_TextColor = CalcColor(0x55, 0x99, 0x44);
					m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
					m_PDFpage.TextOut(18 + point_w, lineY, result);
				}
				else
				{
					new_TextColor = CalcColor(0xcc, 0x00, 0x00);
					m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
					m_PDFpage.TextOut(18 + point_w, lineY, result);
				}
			}
			m_PDFpage.EndText();
			new_TextColor = CalcColor(0x00, 0x00, 0x00);
			m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
			m_PDFpage.SetFontAndSize(m_PDFfont, 8);
		}

        /// <summary>
        /// Lays out label/value rows in two columns: labels at x 20 and values at x 115 in the left
        /// column, then x 312 and 407 in the right. After the mid-th row, drawing returns to the
        /// section's top y for the right column. Values wrap to 187 points; each row's band is 13
        /// points plus 14 for each extra line. lineY ends at the lower of the two column ends.
        /// </summary>
        private void ShowCondenseSection(ref float lineY, ref bool bGreyBackground, List<Tuple<string, string>> data, int mid)
        {
            float coldata = 20.0f;
            float colinfo = 115.0f;

            float resetlineY1 = lineY; // reset point
            float tempY1 = lineY;
            bool bNewPage = false;
            // pageFirst is the page where the current column began and pageToLast the most
            // recently added page; when a column ran onto a new page, the switch to the right
            // column moves back to pageFirst so both columns start level.
            HPdfPage pageFirst = m_PDFpage; // Define two page variables for multiple page operations.
            HPdfPage pageToLast = m_PDFpage;
            int count = 1;
            foreach (Tuple<string, string> item in data)
            {
                lineY -= lineheight;
                string value = item.Item2;
                string description = item.Item1;

                float adjTextHeight = 13;
                float textHeight = 13;
                ArrayList wrapArray = new ArrayList();
                string wrapValue = value;
                //get text width and get a list of text one line smaller than on the page
                bool errCond = true;
                // Splits the value into lines. Each pass asks how many characters of the rest fit
                // in 187 points, first with word wrapping and, when that fits nothing, without. If
                // the measured prefix holds a newline after its first character the line ends
                // there and the newline is dropped; otherwise the whole prefix becomes the line.
                // An empty value yields one empty line.
                while (errCond)
                {
                    float point_w = 0.0f;
                    int byteLen = (int)m_PDFpage.MeasureText(wrapValue, 187.0f, true, ref point_w);
                    if (0 >= byteLen)
                    {
                        byteLen = (int)m_PDFpage.MeasureText(wrapValue, 187.0f, false, ref point_w);
                    }

                    if (byteLen == wrapValue.Length) //it's the end
                    {
                        wrapArray.Add(wrapValue);
                        break;
                    }
                    else if (0 == byteLen)
                    {
                        // When nothing fits even without word wrapping, the loop stops and the
                        // unmeasured remainder is not drawn.
                        errCond = true;
                        break;
                    }
                    else
                    {
                        // Example: for "Vendor: A\nModel: B" with a measured prefix that contains
                        // the newline at index 9, the line is "Vendor: A" and wrapping continues
                        // with "Model: B".
                        int chkSpace = CheckForBreak(wrapValue, (uint)byteLen);
                        if (0 < chkSpace)
                        {
                            wrapArray.Add(wrapValue.Substring(0, chkSpace));
                            wrapValue = wrapValue.Substring(chkSpace + 1);
                        }
                        else
                        {
                            wrapArray.Add(wrapValue.Substring(0, byteLen)); //try adding one line to see what happens
                            wrapValue = wrapValue.Substring(byteLen);
                        }
                    }
                    // Each extra line adds one row step to the band height: a value split into
                    // three lines gives 13 + 14 + 14 = 41 points.
                    adjTextHeight += lineheight;//increase the text height to simulate the size of the line above -- 
                }
                //set description text area height on the page.
                textHeight = adjTextHeight;


                //check to see if it goes off the page
                if (lineY - textHeight < 36.0f)
                {
                    // The first overflow adds a page, draws the watermark on it, restarts shading
                    // and continues 36 points below its top. A later overflow, after the column
                    // switch has returned to the first page, moves to that added page and makes it
                    // the new first page.
                    if (!bNewPage)
                    { //New Page for the first time
                        m_PDFpage = m_pdf.AddPage();
                        m_pages.Add(m_PDFpage);
                        pageToLast = m_PDFpage;
                        m_PDFpage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_LETTER, HPdfPageDirection.HPDF_PAGE_PORTRAIT);
                        lineY = m_PDFpage.GetHeight() - 36.0f;
                        m_PDFpage.SetFontAndSize(m_PDFfont, 8);
                        DrawWatermark();
                        bGreyBackground = true;
                        bNewPage = true;
                    }
                    else
                    { // split on two Pages, reset to first page.
                        m_PDFpage = pageToLast;
                        pageFirst = m_PDFpage;
                        //continue on new page - no gray and there is less height to print on this one!
                        lineY = m_PDFpage.GetHeight() - 36.0f;
                        bNewPage = false;
                    }

                }

                //draw background
                if (bGreyBackground)
                {
                    // The band is drawn with half alpha in darken mode inside a saved graphics
                    // state, so the watermark stays visible through it and the blend state is
                    // undone by GRestore. The band's top is 11 points above the baseline (lineY -
                    // 3 + 14) and it is 284 points wide.
                    m_PDFpage.GSave();
                    HPdfExtGState gstate = m_pdf.CreateExtGState();
                    gstate.SetBlendMode(HPdfBlendMode.HPDF_BM_DARKEN);
                    gstate.SetAlphaFill(0.5f);
                    gstate.SetAlphaStroke(0.5f);
                    m_PDFpage.SetExtGState(gstate);
                    m_PDFpage.SetLineWidth(0.1f);
                    new_TextColor = CalcColor(0xdd, 0xe6, 0xec);
                    m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                    bGreyBackground = false; // -bg
                    m_PDFpage.Rectangle(coldata - 2.0f, lineY - 3.0f + lineheight, 284.0f, -textHeight);
                    m_PDFpage.Fill();
                    m_PDFpage.GRestore();
                    m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                }
                else
                {
                    bGreyBackground = true; // +bg
                }

                //draw background colors
                if (description == "Action Result" || description == "NIST Method Type")
                {
                    m_PDFpage.GSave();
                    HPdfExtGState gstate = m_pdf.CreateExtGState();
                    gstate.SetBlendMode(HPdfBlendMode.HPDF_BM_DARKEN);
                    gstate.SetAlphaFill(0.5f);
                    gstate.SetAlphaStroke(0.5f);
                    m_PDFpage.SetExtGState(gstate);
                    m_PDFpage.SetLineWidth(0.1f);

                    if(value == "SUCCESS" || value == "Clear" || value == "Purge")
                    {
                        new_TextColor = CalcColor(0xcc, 0xe2, 0x99);
                        m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                    }
                    else
                    {
                        new_TextColor = CalcColor(0xe7, 0xaa, 0xa0);
                        m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                    }
                    if (!(description == "NIST Method Type" && value == "Unknown"))
                    {//clearer if Unknown isn't covered
                        m_PDFpage.Rectangle(coldata - 2.0f, lineY - 3.0f + lineheight, 284.0f, -textHeight);
                        m_PDFpage.Fill();
                    }
                    m_PDFpage.GRestore();
                    m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                }

                //draw text
                m_PDFpage.BeginText();
                float tempValue1 = lineY; // line progression after the upper empty line
                float tempValue2 = lineY; // line progression after description line
                bool bFirst = true; // draw only first line of description
                new_TextColor = CalcColor(0x44, 0x53, 0x5b);
                m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                // The label is drawn once beside the first value line; tempValue1 steps down one
                // row for each further value line, while tempValue2 stays on the label's line.
                foreach (string line in wrapArray) //output lines of value
                {
                    if (!bFirst)
                    {
                        tempValue1 -= lineheight; //go to next line if it's the second line or greater for value text
                    }
                    //check split text
                    int splittexti = line.IndexOf(':');
                    if (splittexti != -1 && description != "Action Start Time" && description != "Action Duration")
                    {
                        if (description == "Target Drive")
                        {
                            m_PDFpage.SetFontAndSize(m_PDFfontBold, 8);
                        }
                        ++splittexti;
                        string left = line.Substring(0, splittexti);
                        float point_w = 0.0f;
                        m_PDFpage.MeasureText(left, 187, true, ref point_w);
                        string right = line.Substring(splittexti);
                        m_PDFpage.SetRGBFill(0x00, 0x00, 0x00);
                        m_PDFpage.TextOut(colinfo, tempValue1, left);
                        m_PDFpage.SetFontAndSize(m_PDFfont, 8);
                        if(right.IndexOf("PASSED") != -1 || right.IndexOf("Clear") != -1 || right.IndexOf("Purge") != -1)
                        {
                            new_TextColor = CalcColor(0x55, 0x99, 0x44);                            
                        }
                        else if(right.IndexOf("FAIL") != -1)
                        {
                            new_TextColor = CalcColor(0xcc, 0x00, 0x00);
                        }
                        else
                        {
                            new_TextColor = CalcColor(0x44, 0x53, 0x5b);
                        }
                        m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                        m_PDFpage.TextOut(colinfo + point_w, tempValue1, right);
                    }
                    //check for bold
                    else if (description == "Action Result" || description == "NIST Method Type")
                    {
                        // Without a colon, result and NIST lines are coloured by content: green
                        // for SUCCESS, Clear or Purge; red for FAIL, a cancellation or incomplete
                        // report; slate otherwise.
                        if (line.IndexOf("SUCCESS") != -1 || line.IndexOf("Clear") != -1 || line.IndexOf("Purge") != -1)
                        {
                            new_TextColor = CalcColor(0x55, 0x99, 0x44);
                        }
                        else if (line.IndexOf("FAIL") != -1 || line == "Canceled by User" || line == "Canceled on error" || line == "Incomplete report information")
                        {
                            new_TextColor = CalcColor(0xcc, 0x00, 0x00);
                        }
                        else
                        {
                            new_TextColor = CalcColor(0x44, 0x53, 0x5b);
                        }
                        m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                        m_PDFpage.TextOut(colinfo, tempValue1, line);
                    }
                    else
                    {
                        m_PDFpage.TextOut(colinfo, tempValue1, line);
                    }
                    new_TextColor = CalcColor(0x44, 0x53, 0x5b);
                    m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                    bFirst = false;
                }
                m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                //change font bold for "user data" and "Target Drive"
                if (description == "User Fields" || description == "Target Drive")
                {
                    m_PDFpage.SetFontAndSize(m_PDFfontBold, 8);
                }
                m_PDFpage.TextOut(coldata, tempValue2, description);
                m_PDFpage.SetFontAndSize(m_PDFfont, 8);

                // lineY ends at the lowest line drawn for this row, so the next row starts below
                // every wrapped value line.
                if (tempValue1 < lineY) // keep the lowest position for the next line
                {
                    lineY = tempValue1;
                }
                if (tempValue2 < lineY)
                {
                    // A PNG watermark is loaded only by CreateWatermark; the phone and tablet
                    // reports call DrawWatermark directly, so they draw none.
                    lineY = tempValue2;
                }

                m_PDFpage.EndText();

                // After the mid-th row the right column begins: resetlineY1 keeps where the left
                // column ended and lineY returns to the section's top.
                if (count == mid)
                {
                    coldata = 312.0f;
                    colinfo = 407.0f;
                    resetlineY1 = lineY;
                    lineY = tempY1;
                    if (bNewPage)
                    {
                        m_PDFpage = pageFirst; //reset to first page
                    }
                }
                ++count;
            }

            // Takes the lower of the left-column end and the right-column end, so content after
            // the section starts below both columns.
            if (resetlineY1 < lineY)
            {
                lineY = resetlineY1;
            }
        }

        /// <summary>
        /// Lays out groups in four columns, each group a blue title (the first tuple's Item1)
        /// followed by label/value rows. Groups fill the columns left to right in turn, and each
        /// later group starts under the previous group in the same column. Values wrap to 58 points
        /// with labels at the column's x and values 78 points to its right; only the first group
        /// gets pass/fail tints.
        /// </summary>
        private void ShowCondenseSection(ref float lineY, ref bool bGreyBackground, List<List<Tuple<string, string>>> data)
        {
            float coldata1 = 20.0f;
            float coldata2 = 98.0f;

            float resetlineY1 = lineY; // reset point
            float resetlineY2 = lineY;
            float resetlineY3 = lineY;
            float resetlineY4 = lineY;
            float tempY1 = lineY;
            float tempY2 = lineY;
            bool bNewPage = false;
            bool bNewPageBegin = false;
            HPdfPage pageFirst = m_PDFpage; // Define two page variables for multiple page operations.
            HPdfPage pageToLast = m_PDFpage;
            int datatype = 1;
            foreach (List<Tuple<string, string>> datum in data)
            {
                // Empty groups are skipped entirely; they take no column and do not advance the
                // rotation.
                if (0 == datum.Count) { continue; }
                string title = datum[0].Item1;

                lineY -= lineheight;
                m_PDFpage.BeginText();
                new_TextColor = CalcColor(0x00, 0x61, 0xa9);
                m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                m_PDFpage.SetFontAndSize(m_PDFfontBold, 10);
                m_PDFpage.TextOut(coldata1, lineY, title);
                m_PDFpage.EndText();
                new_TextColor = CalcColor(0x00, 0x00, 0x00);
                m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                m_PDFpage.SetFontAndSize(m_PDFfont, 8);

                // The first tuple only supplies the title, so rows start at index 1.
                foreach (var item in datum.GetRange(1, datum.Count - 1))
                {
                    lineY -= lineheight;

                    string value = item.Item2;
                    string description = item.Item1;

                    ArrayList wrapArray = new ArrayList();
                    string wrapValue = value;
                    float textHeight = 13;
                    float adjTextHeight = 13;
                    //get text width and get a list of text one line smaller than on the page
                    bool errCond = true;
                    // Same splitting as the two-column section, against a 58-point width.
                    while (errCond)
                    {
                        float point_w = 0.0f;
                        int byteLen = (int)m_PDFpage.MeasureText(wrapValue, 58.0f, true, ref point_w);
                        if (0 >= byteLen)
                        {
                            byteLen = (int)m_PDFpage.MeasureText(wrapValue, 58.0f, false, ref point_w);
                        }

                        if (byteLen == wrapValue.Length) //it's the end
                        {
                            wrapArray.Add(wrapValue);
                            break;
                        }
                        else if (0 == byteLen)
                        {
                            errCond = true;
                            break;
                        }
                        else
                        {
                            int chkSpace = CheckForBreak(wrapValue, (uint)byteLen);
                            if (0 < chkSpace)
                            {
                                wrapArray.Add(wrapValue.Substring(0, chkSpace));
                                wrapValue = wrapValue.Substring(chkSpace + 1);
                            }
                            else
                            {
                                wrapArray.Add(wrapValue.Substring(0, byteLen)); //try adding one line to see what happens
                                wrapValue = wrapValue.Substring(byteLen);
                            }
                        }
                        adjTextHeight += lineheight;//increase the text height to simulate the size of the line above -- 
                    }
                    //set description text area height on the page.
                    textHeight = adjTextHeight;


                    //check to see if it goes off the page
                    if (lineY - textHeight < 36.0f)
                    {
                        // Overflow handling matches the two-column section, except that the
                        // first-page reference is reset only after a full rotation of four columns
                        // has come back to the left column.
                        if (!bNewPage)
                        { //New Page for the first time
                            m_PDFpage = m_pdf.AddPage();
                            m_pages.Add(m_PDFpage);
                            pageToLast = m_PDFpage;
                            m_PDFpage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_LETTER, HPdfPageDirection.HPDF_PAGE_PORTRAIT);
                            lineY = m_PDFpage.GetHeight() - 36.0f;
                            m_PDFpage.SetFontAndSize(m_PDFfont, 8);
                            DrawWatermark();
                            bGreyBackground = true;
                            bNewPage = true;
                        }
                        else
                        { // split on two Pages
                            m_PDFpage = pageToLast;
                            //continue on new page
                            lineY = m_PDFpage.GetHeight() - 36.0f;
                        }
                        // overall reset after 4 columns
                        if (bNewPageBegin) 
                        { 
                            bNewPage = false; 
                            bNewPageBegin = false;
                            pageFirst = m_PDFpage;
                        }
                    }

                    //draw background
                    if (bGreyBackground)
                    {
                        m_PDFpage.GSave();
                        HPdfExtGState gstate = m_pdf.CreateExtGState();
                        gstate.SetBlendMode(HPdfBlendMode.HPDF_BM_DARKEN);
                        gstate.SetAlphaFill(0.5f);
                        gstate.SetAlphaStroke(0.5f);
                        m_PDFpage.SetExtGState(gstate);
                        m_PDFpage.SetLineWidth(0.1f);
                        new_TextColor = CalcColor(0xdd, 0xe6, 0xec);
                        m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                        bGreyBackground = false; // -bg
                        m_PDFpage.Rectangle(coldata1 - 2.0f, lineY - 3.0f + lineheight, 138.0f, -textHeight);
                        m_PDFpage.Fill();
                        m_PDFpage.GRestore();
                        m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        bGreyBackground = true; // +bg
                    }

                    //draw background colors
                    if (1 == datatype) //data type
                    {
                        m_PDFpage.GSave();
                        HPdfExtGState gstate = m_pdf.CreateExtGState();
                        gstate.SetBlendMode(HPdfBlendMode.HPDF_BM_DARKEN);
                        gstate.SetAlphaFill(0.5f);
                        gstate.SetAlphaStroke(0.5f);
                        m_PDFpage.SetExtGState(gstate);
                        m_PDFpage.SetLineWidth(0.1f);
                        if (value == "Pass")
                        {
                            new_TextColor = CalcColor(0xcc, 0xe2, 0x99);
                        }
                        else
                        {
                            new_TextColor = CalcColor(0xe7, 0xaa, 0xa0);
                        }
                        m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                        m_PDFpage.Rectangle(coldata1 - 2.0f, lineY - 3.0f + lineheight, 138.0f, -textHeight);
                        m_PDFpage.Fill();
                        m_PDFpage.GRestore();
                        m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                    }

                    //draw text
                    {
                        float tempValue1 = lineY; //line progression after the upper empty line
                        float tempValue2 = lineY; // line progression after description line
                        bool bFirst = true; // draw only first line of description.
                        m_PDFpage.BeginText();
                        m_PDFpage.SetFontAndSize(m_PDFfont, 8);
                        //value text - Pass/Fail split text bold
                        foreach (string line in wrapArray)
                        {
                            if (!bFirst)
                            {
                                tempValue1 -= lineheight; //go to the next line if it's the second line or greater for value text
                            }
                            // Value text is green when it contains "Pass" and red otherwise, so
                            // every value in this layout is coloured as a result.
                            if (line.IndexOf("Pass") != -1)
                            {
                                new_TextColor = CalcColor(0x55, 0x99, 0x44);
                            }
                            else
                            {
                                new_TextColor = CalcColor(0xcc, 0x00, 0x00);
                            }
                            m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                            m_PDFpage.TextOut(coldata2, tempValue1, line);
                            bFirst = false;
                        }

                        //Description text
                        m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                        m_PDFpage.TextOut(coldata1, tempValue2, description);
                        m_PDFpage.EndText();
                        if (tempValue1 < lineY) // keep the lowest position for the next line
                        {
                            lineY = tempValue1;
                        }
                        if (tempValue2 < lineY)
                        {
                            lineY = tempValue2;
                        }
                    }
                }

                resetlineY4 = lineY; // we end a japm

                ++datatype;
                // Rotates to the next column and to the y where that column last ended. Trace with
                // all ends starting at the top y L0: groups 1 to 4 start at L0 in columns 20, 166,
                // 312 and 458. Group 5 starts under group 1 (resetlineY2), group 6 under group 2
                // (resetlineY3), group 7 under group 3 (tempY1) and group 8 under group 4
                // (tempY2).
                switch (datatype % 4) //start to the newline position for the other data column. This is assuming that all the column has enough data to print.
                {
                    case 1: //reset of all column
                        coldata1 = 20.0f;
                        coldata2 = 98.0f;
                        tempY2 = resetlineY4;
                        lineY = resetlineY2;
                        if (bNewPage)
                        {
                            m_PDFpage = pageFirst; //reset to first page
                        }
                        break;
                    case 2: // col reset
                        coldata1 = 166.0f;
                        coldata2 = 244.0f;
                        resetlineY2 = resetlineY4;
                        lineY = resetlineY3;
                        if (bNewPage)
                        {
                            m_PDFpage = pageFirst; //reset to first page
                        }
                        break;
                    case 3: // col reset
                        coldata1 = 312.0f;
                        coldata2 = 390.0f;
                        resetlineY3 = resetlineY4;
                        lineY = tempY1;
                        if (bNewPage)
                        {
                            m_PDFpage = pageFirst; //reset to first page
                        }
                        break;
                    case 0: // col reset
                        coldata1 = 458.0f;
                        coldata2 = 536.0f;
                        tempY1 = resetlineY4;
                        lineY = tempY2;
                        if (bNewPage)
                        {
                            m_PDFpage = pageFirst; //reset to first page
                            bNewPageBegin = true; //allow overall reset
                        }
                        break;
                }
                // resetlineY1 tracks the lowest group end in any column, and lineY is set to it
                // when the section ends.
                if (resetlineY4 < resetlineY1) //overall keep the lowest line position
                {
                    resetlineY1 = resetlineY4;
                }
                

            } //HardwareInventory End

            lineY = resetlineY1;
        }

        /// <summary>
        /// Lays out single label/value cells in the same four-column rotation as the grouped
        /// layout, one cell per tuple: cells 1 to 4 across the top, cell 5 under cell 1, and so on.
        /// Every cell gets a tinted band: green for exactly "Pass", red for exactly "Fail", pale
        /// otherwise. Labels are bold 8 point, and values are 9 point placed 80 points to the
        /// right.
        /// </summary>
        private void ShowSimpleCondenseSection(ref float lineY, ref bool bGreyBackground, List<Tuple<string, string>> data)
        {
            float coldata1 = 20.0f;
            float coldata2 = 100.0f;

            float resetlineY1 = lineY; // reset point
            float resetlineY2 = lineY;
            float resetlineY3 = lineY;
            float resetlineY4 = lineY;
            float tempY1 = lineY;
            float tempY2 = lineY;
            bool bNewPage = false;
            bool bNewPageBegin = false;
            HPdfPage pageFirst = m_PDFpage; // Define two page variables for multiple page operations.
            HPdfPage pageToLast = m_PDFpage;
            int datatype = 1;
            foreach (Tuple<string, string> item in data)
            {
                lineY -= lineheight;
                string value = item.Item2;
                string description = item.Item1;
                // Each array starts with the whole text as its only entry; wrapping replaces the
                // last entry with the part that fits and appends the remainder.
                ArrayList valueArray = new ArrayList(); var valueIndex = valueArray.Add(value);
                ArrayList descriptionArray = new ArrayList(); var descriptionIndex = descriptionArray.Add(description);

                float textHeight = 13;
                float valHeight = 13;
                float descHeight = 13;

                string wrapValue = value;
                // Values wrap to 64 points at the measured length without any newline handling, so
                // no characters are dropped. Example: if 5 characters of "ABCDEFGH" fit, the array
                // becomes ["ABCDE", "FGH"] and the band grows by 14. Zero or full length ends the
                // loop.
                while (true)
                {
                    float wrapWidth = 0.0f;
                    int byteLen = (int)m_PDFpage.MeasureText(wrapValue, 64.0f, true, ref wrapWidth);
                    if (0 >= byteLen)
                    {
                        byteLen = (int)m_PDFpage.MeasureText(wrapValue, 64.0f, false, ref wrapWidth);
                    }

                    if (byteLen == wrapValue.Length || 0 >= byteLen) //it's the end - or error
                    {
                        break;
                    }
                    else
                    {
                        valHeight += lineheight;
                        valueArray[valueIndex] = wrapValue.Substring(0, byteLen);
                        wrapValue = wrapValue.Substring(byteLen);
                        valueIndex = valueArray.Add(wrapValue);
                    }
                }

                string wrapDescription = description;
                // Labels wrap the same way but to 74 points, so a long label can take more lines
                // than its value.
                while (true)
                {
                    float wrapWidth = 0.0f;
                    int byteLen = (int)m_PDFpage.MeasureText(wrapDescription, 74.0f, true, ref wrapWidth);
                    if (0 >= byteLen)
                    {
                        byteLen = (int)m_PDFpage.MeasureText(wrapDescription, 74.0f, false, ref wrapWidth);
                    }

                    if (byteLen == wrapDescription.Length || 0 >= byteLen) //it's the end - or error
                    {
                        break;
                    }
                    else
                    {
                        descHeight += lineheight;
                        descriptionArray[descriptionIndex] = wrapDescription.Substring(0, byteLen);
                        wrapDescription = wrapDescription.Substring(byteLen);
                        descriptionIndex = descriptionArray.Add(wrapDescription);
                    }
                }

                // The cell height is the taller of the wrapped label and value, at least 13
                // points.
                if (descHeight > textHeight) { textHeight = descHeight; }
                if (valHeight > textHeight) { textHeight = valHeight; }
                if (lineY - textHeight < 36.0f)
                {
                    if (!bNewPage)
                    { //New Page for the first time
                        m_PDFpage = m_pdf.AddPage();
                        m_pages.Add(m_PDFpage);
                        pageToLast = m_PDFpage;
                        m_PDFpage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_LETTER, HPdfPageDirection.HPDF_PAGE_PORTRAIT);
                        lineY = m_PDFpage.GetHeight() - 36.0f;
                        m_PDFpage.SetFontAndSize(m_PDFfont, 8);
                        DrawWatermark();
                        bGreyBackground = true;
                        bNewPage = true;
                    }
                    else
                    { // split on two Pages
                        m_PDFpage = pageToLast;
                        //continue on new page
                        lineY = m_PDFpage.GetHeight() - 36.0f;
                    }
                    // overall reset after 4 columns
                    if (bNewPageBegin)
                    {
                        bNewPage = false;
                        bNewPageBegin = false;
                        pageFirst = m_PDFpage;
                    }
                }


                {
                    // The band here is drawn for every cell, with no alternating shading; its
                    // colour comes only from the value.
                    m_PDFpage.GSave();
                    HPdfExtGState gstate = m_pdf.CreateExtGState();
                    gstate.SetBlendMode(HPdfBlendMode.HPDF_BM_DARKEN);
                    gstate.SetAlphaFill(0.5f);
                    gstate.SetAlphaStroke(0.5f);
                    m_PDFpage.SetExtGState(gstate);
                    m_PDFpage.SetLineWidth(0.1f);
                    if (value == "Pass")
                    {
                        new_TextColor = CalcColor(0xcc, 0xe2, 0x99);
                    }
                    else if(value == "Fail")
                    {
                        new_TextColor = CalcColor(0xe7, 0xaa, 0xa0);
                    }
                    else
                    {
                        new_TextColor = CalcColor(0xdd, 0xe6, 0xec);
                    }
                    m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                    m_PDFpage.Rectangle(coldata1 - 2.0f, lineY - 3.0f + lineheight, 138.0f, -textHeight);
                    m_PDFpage.Fill();
                    m_PDFpage.GRestore();
                    m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                }

                //draw text
                {
                    float tempValue1 = lineY; //line progression after the upper empty line
                    float tempValue2 = lineY; // line progression after description line
                    bool bFirst = true; // draw only first line of description.
                    m_PDFpage.BeginText();
                    m_PDFpage.SetFontAndSize(m_PDFfont, 9);

                    //value text
                    foreach (string line in valueArray)
                    {
                        if (!bFirst)
                        {
                            tempValue1 -= lineheight; //go to the next line if it's the second line or greater for value text
                        }
                        // Only an exact "Pass" or "Fail" line is coloured; any other value line is
                        // black, so a value broken by wrapping loses its colour.
                        if (line == "Pass")
                        {
                            new_TextColor = CalcColor(0x55, 0x99, 0x44);
                        }
                        else if (line == "Fail")
                        {
                            new_TextColor = CalcColor(0xcc, 0x00, 0x00);
                        }
                        else
                        {
                            new_TextColor = CalcColor(0x00, 0x00, 0x00);
                        }
                        m_PDFpage.SetRGBFill(new_TextColor.r, new_TextColor.g, new_TextColor.b);
                        m_PDFpage.TextOut(coldata2, tempValue1, line);
                        bFirst = false;
                    }

                    //Description text
                    bFirst = true;
                    m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                    m_PDFpage.SetFontAndSize(m_PDFfontBold, 8);
                    foreach (string line in descriptionArray)
                    {
                        if (!bFirst)
                        {
                            tempValue2 -= lineheight; //go to the next line if it's the second line or greater for value text
                        }
                        m_PDFpage.TextOut(coldata1, tempValue2, line);
                        bFirst = false;
                    }
                    m_PDFpage.EndText();
                    if (tempValue1 < lineY) // keep the lowest position for the next line
                    {
                        lineY = tempValue1;
                    }
                    if (tempValue2 < lineY)
                    {
                        lineY = tempValue2;
                    }
                }

                resetlineY4 = lineY; // we end a japm

                ++datatype;
                switch (datatype % 4) //start to the newline position for the other data column. This is assuming that all the column has enough data to print.
                {
                    case 1: //reset of all column
                        coldata1 = 20.0f;
                        coldata2 = 100.0f;
                        tempY2 = resetlineY4;
                        lineY = resetlineY2;
                        if (bNewPage)
                        {
                            m_PDFpage = pageFirst; //reset to first page
                        }
                        break;
                    case 2: // col reset
                        coldata1 = 166.0f;
                        coldata2 = 246.0f;
                        resetlineY2 = resetlineY4;
                        lineY = resetlineY3;
                        if (bNewPage)
                        {
                            m_PDFpage = pageFirst; //reset to first page
                        }
                        break;
                    case 3: // col reset
                        coldata1 = 312.0f;
                        coldata2 = 392.0f;
                        resetlineY3 = resetlineY4;
                        lineY = tempY1;
                        if (bNewPage)
                        {
                            m_PDFpage = pageFirst; //reset to first page
                        }
                        break;
                    case 0: // col reset
                        coldata1 = 458.0f;
                        coldata2 = 538.0f;
                        tempY1 = resetlineY4;
                        lineY = tempY2;
                        if (bNewPage)
                        {
                            m_PDFpage = pageFirst; //reset to first page
                            bNewPageBegin = true; //allow overall reset
                        }
                        break;
                }
                if (resetlineY4 < resetlineY1) //overall keep the lowest line position
                {
                    resetlineY1 = resetlineY4;
                }

            } //SimpleCondense end

            lineY = resetlineY1;
        }

		/// <summary>
		/// Converts 0-255 channel values to the 0-1 floats HPdf fills expect: 0x61 (97) becomes 97
		/// / 255 ≈ 0.380. Values outside 0-255 are not clamped.
		/// </summary>
		private static HPdfRGBColor CalcColor(int _Red, int _Green, int _Blue)
		{
			float red = (float)_Red;
			float green = (float)_Green;
			float blue = (float)_Blue;
			red = red / 255.0f;
			green = green / 255.0f;
			blue = blue / 255.0f;
			HPdfRGBColor hpdfColor;
			hpdfColor.r = red;
			hpdfColor.g = green;
			hpdfColor.b = blue;
			return hpdfColor;
		}

		/// <summary>
		/// Returns the index of the first newline within the first len characters, or 0 when there
		/// is none; ("ab\ncd", 5) gives 2. A newline at index 0 also returns 0, which callers treat
		/// as no break. len must not exceed the string's length.
		/// </summary>
		private int CheckForBreak(string line, uint len)
		{
			int retVal = 0;
			for (uint i = 0; i < len; ++i)
			{
				if (line[(int)i] == '\n')
				{
					retVal = (int)i;
					break;
				}
			}
			return retVal;
		}

        //v.2.1.0 new iOS dev report
        public void Create(IOSOperationLog operation, QueryTool.Logging.LogOptions options, string filename)
        {
            //Create new PDF Document
            m_pdf = new HPdfDoc();
            // This overload draws the iOS report in the line-by-line style only; the options
            // argument does not affect it.
            if (null == m_pdf)
            {
                throw new Exception("Unable to initialize PDF document.");
            }
            m_pdf.SetCompressionMode(HPdfDoc.HPDF_COMP_ALL);

            //Add a new Page to the document
            m_PDFfont = m_pdf.GetFont("Helvetica", null);
            m_PDFfontBold = m_pdf.GetFont("Helvetica-Bold", null);
            m_pages.Clear();
            m_PDFpage = m_pdf.AddPage();
            m_pages.Add(m_PDFpage);
            m_PDFpage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_LETTER, HPdfPageDirection.HPDF_PAGE_PORTRAIT);
            float height = m_PDFpage.GetHeight();
            float width = m_PDFpage.GetWidth();
            float pageY = height;
            //First Page
            DrawWatermark();
            string file = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".png";
            ExtractFileFromResource("AuditLogHeader.png", file);
            if (File.Exists(file))
            {
                HPdfImage image = m_pdf.LoadPngImageFromFile(file);
                // The header is placed 96 points below the top, with a 36-point margin on each
                // side, followed by a 24-point gap.
                pageY -= 96;
                m_PDFpage.DrawImage(image, 36.0f, pageY, width - 72.0f, 80);
                pageY -= 24;
            }
            else
            {
                string title = "Wipe Report";
                pageY -= 50;
                m_PDFpage.SetFontAndSize(m_PDFfont, 24);
                float tw = m_PDFpage.TextWidth(title);
                m_PDFpage.BeginText();
                m_PDFpage.TextOut((m_PDFpage.GetWidth() - tw) / 2.0f, pageY, title);
                m_PDFpage.EndText();
            }

            //Display pages
            bool bGreyBackground = true;
            //Device Information Header
            {
                // The section title is drawn directly in bold 12 point at x 36, without
                // ShowHeaderLine; the regular 11-point font is restored for the rows.
                m_PDFpage.BeginText();
                m_PDFpage.SetFontAndSize(m_PDFfontBold, 12);
                pageY -= lineheight;
                m_PDFpage.MoveTextPos(36, pageY);
                m_PDFpage.ShowText("Device Information");
                m_PDFpage.EndText();
            }
            m_PDFpage.SetFontAndSize(m_PDFfont, 11);

            IOSDevice device = operation.IOSDevice;
            //Device 
            ShowInfoLine(ref pageY, "Serial", device.Serial, ref bGreyBackground);
            ShowInfoLine(ref pageY, "IMEI", device.IMEI, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Model", device.Model, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Product", device.Product, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Vendor", device.Vendor, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Generation", device.Generation, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Color", device.Color, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Memory", device.Memory, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Radio", device.Radio, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Consumer Model", device.ConsumerModel, ref bGreyBackground);
            ShowInfoLine(ref pageY, "OS Version", device.OSVersion, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Wifi MAC", device.WifiMAC, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Bluetooth MAC", device.BluetoothMAC, ref bGreyBackground);

            //Wipe Information Header
            pageY -= lineheight;
            bGreyBackground = true;
            {
                m_PDFpage.BeginText();
                m_PDFpage.SetFontAndSize(m_PDFfontBold, 12);
                pageY -= lineheight;

                string sWipeHeader = "Wipe Information";
                m_PDFpage.MoveTextPos(36, pageY);
                m_PDFpage.SetLineWidth(0.1f);
                m_PDFpage.ShowText(sWipeHeader);
                m_PDFpage.SetRGBFill(0.0f, 0.0f, 1.0f);
                m_PDFpage.EndText();
            }
            m_PDFpage.SetFontAndSize(m_PDFfont, 11);

            ShowInfoLine(ref pageY, "Wipe Pattern", operation.PatternName, ref bGreyBackground);
            // Only a failed result is coloured red; a success stays in the default colour because
            // the flag is left false.
            if (!operation.Success)
            {
                m_bSetTextColor = true;
                m_TextColor = Colors.Red;
            }
            ShowInfoLine(ref pageY, "Wipe Result", operation.Success ? "Success" : "Failed", ref bGreyBackground);
            m_bSetTextColor = false;
            // The UUID row is left out when the UUID is null or empty.
            if (!string.IsNullOrEmpty(operation.UUID))
            {
                ShowInfoLine(ref pageY, "UUID", operation.UUID, ref bGreyBackground);
            }
            ShowInfoLine(ref pageY, "Start Time", operation.StartTime.ToString("R"), ref bGreyBackground);
            ShowInfoLine(ref pageY, "End Time", operation.EndTime.ToString("R"), ref bGreyBackground);
            ShowInfoLine(ref pageY, "Overwrite Passes", operation.OverwritePasses.ToString(), ref bGreyBackground);
            ShowInfoLine(ref pageY, "Overwrite Fails", operation.OverWriteFails.ToString(), ref bGreyBackground);
            ShowInfoLine(ref pageY, "Verify Passes", operation.VerifyPasses.ToString(), ref bGreyBackground);
            ShowInfoLine(ref pageY, "Verify Fails", operation.VerifyFails.ToString(), ref bGreyBackground);


            // Print "Page 1/#" at the bottom of each page
            int pageIndex = 1;
            foreach (HPdfPage page in m_pages)
            {
                string text = string.Format("Page {0}/{1}", pageIndex, m_pages.Count);
                float tw = page.TextWidth(text);
                page.BeginText();
                page.SetFontAndSize(m_PDFfont, 8);
                page.SetRGBFill(0.40f, 0.40f, 0.40f);
                page.TextOut(page.GetWidth() - tw - 36.0f, 30.0f, text);
                page.EndText();
                ++pageIndex;
            }

            //Save the document
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            m_pdf.SaveToFile(filename);
            //Clean up
            m_pdf.FreeDoc();
            m_pdf = null;
            m_pages.Clear();
            File.Delete(file);
        }
        /// <summary>
        /// Draws the Android report with the same structure as the iOS overload: header image or
        /// title, a device section and a wipe section, then footers, save and cleanup. The options
        /// argument does not affect it.
        /// </summary>
        public void Create(AndroidOperationLog operation, QueryTool.Logging.LogOptions options, string filename)
        {
            //Create new PDF Document
            m_pdf = new HPdfDoc();
            if (null == m_pdf)
            {
                throw new Exception("Unable to initialize PDF document.");
            }
            m_pdf.SetCompressionMode(HPdfDoc.HPDF_COMP_ALL);

            //Add a new Page to the document
            m_PDFfont = m_pdf.GetFont("Helvetica", null);
            m_PDFfontBold = m_pdf.GetFont("Helvetica-Bold", null);
            m_pages.Clear();
            m_PDFpage = m_pdf.AddPage();
            m_pages.Add(m_PDFpage);
            m_PDFpage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_LETTER, HPdfPageDirection.HPDF_PAGE_PORTRAIT);
            float height = m_PDFpage.GetHeight();
            float width = m_PDFpage.GetWidth();
            float pageY = height;
            //First Page
            DrawWatermark();
            string file = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".png";
            ExtractFileFromResource("AuditLogHeader.png", file);
            if (File.Exists(file))
            {
                HPdfImage image = m_pdf.LoadPngImageFromFile(file);
                pageY -= 96;
                m_PDFpage.DrawImage(image, 36.0f, pageY, width - 72.0f, 80);
                pageY -= 24;
            }
            else
            {
                string title = "Wipe Report";
                pageY -= 50;
                m_PDFpage.SetFontAndSize(m_PDFfont, 24);
                float tw = m_PDFpage.TextWidth(title);
                m_PDFpage.BeginText();
                m_PDFpage.TextOut((m_PDFpage.GetWidth() - tw) / 2.0f, pageY, title);
                m_PDFpage.EndText();
            }

            //Display pages
            bool bGreyBackground = true;
            //Device Information Header
            {
                m_PDFpage.BeginText();
                m_PDFpage.SetFontAndSize(m_PDFfontBold, 12);
                pageY -= lineheight;
                m_PDFpage.MoveTextPos(36, pageY);
                m_PDFpage.ShowText("Device Information");
                m_PDFpage.EndText();
            }
            m_PDFpage.SetFontAndSize(m_PDFfont, 11);

            AndroidDevice device = operation.AndroidDevice;
            //Device 
            ShowInfoLine(ref pageY, "Manufacturer", device.Manufacturer, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Model", device.Model, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Operating System", device.OperatingSystem, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Build Version", device.BuildVersion, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Device ID", device.DeviceID, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Serial Number", device.SerialNumber, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Wifi Address", device.WifiAddress, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Product Type", device.ProductType, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Product Version", device.ProductVersion, ref bGreyBackground);
            ShowInfoLine(ref pageY, "IMEI", device.IMEI, ref bGreyBackground);
            ShowInfoLine(ref pageY, "IMSI", device.IMSI, ref bGreyBackground);
            ShowInfoLine(ref pageY, "ECID", device.ECID, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Handset Memory Size", device.HandsetMemorySize, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Memory Card Size", device.MemoryCardSize, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Memory Card Serial Number", device.MemoryCardSerial, ref bGreyBackground);

            //Wipe Information Header
            pageY -= lineheight;
            bGreyBackground = true;
            {
                m_PDFpage.BeginText();
                m_PDFpage.SetFontAndSize(m_PDFfontBold, 12);
                pageY -= lineheight;

                string sWipeHeader = "Wipe Information";
                m_PDFpage.MoveTextPos(36, pageY);
                m_PDFpage.ShowText(sWipeHeader);
                m_PDFpage.EndText();
            }
            m_PDFpage.SetFontAndSize(m_PDFfont, 11);

            // The result string "1" means success; any other value, an empty one included, is
            // printed as Failed in red.
            if (operation.Result.CompareTo("1") != 0)
            {
                m_bSetTextColor = true;
                m_TextColor = Colors.Red;
            }
            ShowInfoLine(ref pageY, "Wipe Result", operation.Result.CompareTo("1") == 0 ? "Success" : "Failed", ref bGreyBackground);
            m_bSetTextColor = false;
            // Start and end are each split into a time row and a date row using the current
            // culture's long formats.
            ShowInfoLine(ref pageY, "Start Time", operation.StartTime.ToLongTimeString(), ref bGreyBackground);
            ShowInfoLine(ref pageY, "Start Date", operation.StartTime.ToLongDateString(), ref bGreyBackground);
            ShowInfoLine(ref pageY, "End Time", operation.EndTime.ToLongTimeString(), ref bGreyBackground);
            ShowInfoLine(ref pageY, "End Date", operation.EndTime.ToLongDateString(), ref bGreyBackground);
            ShowInfoLine(ref pageY, "Wipe Passes", operation.WipePasses.ToString(), ref bGreyBackground);
            ShowInfoLine(ref pageY, "Wipe Type", operation.WipeType, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Internal Memory Wiped", operation.InternalMemoryWiped, ref bGreyBackground);
            ShowInfoLine(ref pageY, "External Memory Wiped", operation.ExternalMemoryWiped, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Device Info Version", operation.DeviceInfoVersion, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Data Wipe Version", operation.DataWipeVersion, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Username", operation.Username, ref bGreyBackground);
            ShowInfoLine(ref pageY, "License ID", operation.LicenseId, ref bGreyBackground);
            ShowInfoLine(ref pageY, "Wipe ID", operation.WipeID, ref bGreyBackground);
            ShowInfoLine(ref pageY, "License Name", operation.LicenseName, ref bGreyBackground);

            // Print "Page 1/#" at the bottom of each page
            int pageIndex = 1;
            foreach (HPdfPage page in m_pages)
            {
                string text = string.Format("Page {0}/{1}", pageIndex, m_pages.Count);
                float tw = page.TextWidth(text);
                page.BeginText();
                page.SetFontAndSize(m_PDFfont, 8);
                page.SetRGBFill(0.40f, 0.40f, 0.40f);
                page.TextOut(page.GetWidth() - tw - 36.0f, 30.0f, text);
                page.EndText();
                ++pageIndex;
            }

            //Save the document
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            m_pdf.SaveToFile(filename);
            //Clean up
            m_pdf.FreeDoc();
            m_pdf = null;
            m_pages.Clear();
            File.Delete(file);
        }

        //Common & Helpers

        private void ShowHeaderLine(ref float lineY, string text, bool bBlueBackground)
        {
            // Draws a section title in bold 12 point one row below lineY. With the flag it sits on
            // a blue band 537 points wide in near-white text at x 38 and the line moves down one
            // extra point; without it, it is drawn at x 36 in the current fill. Unlike
            // ShowInfoLine it never starts a new page, and it leaves the regular 11-point font
            // set.
            int blockHeight = 14;
            //adjust font size for new page
            m_PDFpage.SetFontAndSize(m_PDFfontBold, 12);
            //draw background
            lineY -= lineheight;
            if (bBlueBackground)
            {
                m_PDFpage.SetLineWidth(0.1f);
                m_PDFpage.SetRGBFill(0.0f, 0.38f, 0.659f);
                m_PDFpage.Rectangle(37, lineY - 3.0f + lineheight, 537, -blockHeight);
                m_PDFpage.Fill();
                m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
            }
            //draw text
            m_PDFpage.BeginText();
            if (bBlueBackground)
            {
                m_PDFpage.MoveTextPos(38, lineY);
                m_PDFpage.SetRGBFill(0.990f, 0.990f, 0.990f);
            }
            else
            {
                m_PDFpage.MoveTextPos(36, lineY);
            }
            m_PDFpage.ShowText(text);
            m_PDFpage.EndText();
            if (bBlueBackground)
            {
                lineY -= 1.0f;  //makes it a little more compact.
            }
            //change font size back for the next line
            m_PDFpage.SetFontAndSize(m_PDFfont, 11);
        }

        /// <summary>
        /// Draws one label/value row of the line-by-line layouts: label at x 44 and value at x 190,
        /// wrapped to 372 points at 11 point. The whole wrapped block moves to a new page if it
        /// would cross the 36-point bottom margin. lineY ends on the last value line drawn.
        /// </summary>
        private void ShowInfoLine(ref float lineY, string desc, string value, ref bool bGreyBackground)
        {
            int blockHeight = 13;
            float width = 372.0f;
            lineY -= lineheight;

            //text needs to be wrap before we print, because it could go off the page.(if it's a custom user data!)
            m_PDFpage.SetFontAndSize(m_PDFfont, 11);
            ArrayList wrapArray = new ArrayList();
            string wrapValue = value;
            bool errCond = true;
            // The value is cut at each measured length without newline handling. Each extra line
            // adds 14 to the block height, so a value needing three lines gives 13 + 28 = 41
            // points. If nothing fits even without word wrapping, the rest is not drawn.
            while (errCond)
            {
                float wrapWidth = 0.0f;
                uint wrapByteLen = m_PDFpage.MeasureText(wrapValue, width, true, ref wrapWidth);
                if (0 >= wrapByteLen)
                {
                    wrapByteLen = m_PDFpage.MeasureText(wrapValue, width, false, ref wrapWidth);
                }

                if (wrapByteLen == wrapValue.Length) //it's the end
                {
                    wrapArray.Add(wrapValue);
                    break;
                }
                else if (0 == wrapByteLen)
                {
                    errCond = true;
                    break;
                }
                else
                {
                    blockHeight += 14; //increase the blockHeight becuase output is one line smaller than the value
                    wrapArray.Add(wrapValue.Substring(0, (int)wrapByteLen));
                    wrapValue = wrapValue.Substring((int)wrapByteLen, wrapValue.Length - ((int)wrapByteLen));
                }
            }

            //check to see if it goes off the page
            if (lineY - blockHeight < 36.0f)
            {
                m_PDFpage = m_pdf.AddPage();
                m_pages.Add(m_PDFpage);
                m_PDFpage.SetSize(HPdfPageSizes.HPDF_PAGE_SIZE_LETTER, HPdfPageDirection.HPDF_PAGE_PORTRAIT);
                lineY = m_PDFpage.GetHeight() - 72.0f;
                m_PDFpage.SetFontAndSize(m_PDFfont, 11);
                DrawWatermark();
                bGreyBackground = true;
            }
            //draw background
            if (bGreyBackground)
            {
                // A pale band, 532 points wide from x 42, is drawn at half alpha in darken mode
                // inside a saved state so the watermark shows through; the fill is reset to black
                // afterwards.
                m_PDFpage.GSave();
                HPdfExtGState gstate = m_pdf.CreateExtGState();
                gstate.SetBlendMode(HPdfBlendMode.HPDF_BM_DARKEN);
                gstate.SetAlphaFill(0.5f);
                gstate.SetAlphaStroke(0.5f);
                m_PDFpage.SetExtGState(gstate);
                m_PDFpage.SetLineWidth(0.1f);
                m_PDFpage.SetRGBFill(0.950f, 0.950f, 0.950f);
                m_PDFpage.Rectangle(42, lineY - 3.0f + lineheight, 532, -blockHeight);
                m_PDFpage.Fill();
                m_PDFpage.GRestore();
                m_PDFpage.SetRGBFill(0.0f, 0.0f, 0.0f);
                bGreyBackground = false;
            }
            else
            {
                bGreyBackground = true;
            }

            //draw text
            m_PDFpage.BeginText();
            m_PDFpage.TextOut(44, lineY, desc);
            // The fill in effect before any override is saved and restored after the value lines,
            // so the colour flag affects only this row's value text.
            HPdfRGBColor temp = m_PDFpage.GetRGBFill();
            if (m_bSetTextColor)
            {
                if (m_TextColor == Colors.Red)
                {
                    m_PDFpage.SetRGBFill(1.0f, 0.0f, 0.0f);
                }
                else if (m_TextColor == Colors.Green)
                {
                    m_PDFpage.SetRGBFill(0f, 0.502f, 0f);
                }
                else if (m_TextColor == Colors.White)
                {
                    m_PDFpage.SetRGBFill(0.990f, 0.990f, 0.990f);
                }
            }

            bool bFirst = true;
            foreach (string line in wrapArray)
            {
                if (!bFirst)
                {
                    lineY -= lineheight; //go to the next line if it's the second line!
                }
                m_PDFpage.TextOut(190, lineY, line);
                bFirst = false;
            }

            if (m_bSetTextColor)
            {
                m_PDFpage.SetRGBFill(temp.r, temp.g, temp.b);
            }
            m_PDFpage.EndText();
        }

        /// <summary>
        /// Extracts a PNG resource to a temporary file, loads it into the current document as the
        /// watermark and draws it on the current page, then deletes the file. If the resource is
        /// missing, nothing is loaded and m_watermark keeps its previous value.
        /// </summary>
        private void CreateWatermark(string resource)
        {
            string file = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".png";
            ExtractFileFromResource(resource, file);
            if (File.Exists(file))
            {
                m_watermark = m_pdf.LoadPngImageFromFile(file);
                DrawWatermark();
            }
            File.Delete(file);
        }

        /// <summary>
        /// Draws the watermark at half its pixel size, centred horizontally and 25 points below
        /// vertical centre. On a 612 by 792 page a 400 by 600 image is drawn 200 by 300 at x (612 -
        /// 200) / 2 = 206 and y (792 - 300) / 2 - 25 = 221. The arithmetic is unsigned, so it
        /// expects the half-size image to fit on the page.
        /// </summary>
        private void DrawWatermark()
        {
            if (null != m_watermark)
            {
                uint image_w = m_watermark.GetWidth();
                uint image_h = m_watermark.GetHeight();
                int pageH = (int)(m_PDFpage.GetHeight());
                uint pageX = ((uint)(m_PDFpage.GetWidth()) - (image_w / 2)) / 2;
                uint pageY = ((uint)(pageH - (image_h / 2)) / 2) - 25;
                m_PDFpage.DrawImage(m_watermark, pageX, pageY, image_w / 2, image_h / 2);
            }
        }

        /// <summary>
        /// Copies an embedded resource named under the assembly's image namespace to the given
        /// path, creating or overwriting the file. When the resource does not exist nothing is
        /// written, and callers check File.Exists before using the file.
        /// </summary>
        private void ExtractFileFromResource(string resource, string filename)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            const string NAMESPACE = "QueryTool.Images.";
            Stream strmLogo = assembly.GetManifestResourceStream(NAMESPACE + resource);
            if (strmLogo != null)
            {
                BinaryWriter bw = new BinaryWriter(new FileStream(filename, FileMode.Create));

                byte[] data = new byte[strmLogo.Length];
                strmLogo.Read(data, 0, data.Length);
                bw.Write(data);
                bw.Close();
            }
        }
    }
}
