/*
 * Builds a self-contained HTML report for one disk operation and writes it to a file. Create picks
 * per-operation images and emits the head with inline CSS and base64-embedded images. It then
 * builds lists of label/value pairs for operation, hardware and hardware-test data through the
 * Format methods and renders them with the two ShowCondenseSection overloads. Operation and
 * hardware pairs go into a table with two pairs per row, whose shading is carried by one ref bool
 * shared across both sections; hardware tests go into a table with four pairs per row.
 * FormatColumn and FormatRow turn each pair into two cells, HTML-encoding text and colouring
 * results by keywords such as SUCCESS, FAIL, Pass and Fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using QueryTool.Logging;

namespace QueryTool
{
	/// <summary>
	/// Holds no state: every member is static or constant, so each Create call builds its output
	/// from scratch.
	/// </summary>
	class HtmlLog
	{
		/// <summary>
		/// These names are matched exactly against operation.DiskOperationType.Name to choose the
		/// images and to choose which Format method fills the operation section.
		/// </summary>
		private const string ACTION_WIPE = "Wipe";
		private const string ACTION_VERIFY = "Verify";
		private const string ACTION_QUICK_VERIFY = "Quick Verify";
		private const string ACTION_HARDWARE = "Hardware";
		private const string ACTION_DETALYS = "Detalys";

		private const string HTML_DOCTYPE_HEADER = "<!DOCTYPE html>";
		private const string HTML_HEAD_BEGIN = "<head>";
		private const string HTML_HEAD_END = "</head>";
		private const string HTML_TITLE_BEGIN = "<title>";
		private const string HTML_TITLE_END = "</title>";
		private const string HTML_STYLE_BEGIN = "<style>";
		private const string HTML_STYLE_END = "</style>";
		private const string HTML_HEADER = "<html>";
		/// <summary>
		/// A format template; Create fills {0} with JAVASCRIPT_BODY_EVENTS so the body tag carries
		/// the onload, onresize and onpageshow handlers.
		/// </summary>
		private const string HTML_BODY_BEGIN_FORMAT = "<body {0}>";
		private const string HTML_BODY_END = "</body>";
		private const string HTML_FOOTER = "</html>";
		private const string HTML_ENCODED_SPACE = "&nbsp;";
		/// <summary>
		/// Four non-breaking space entities that make a four-space indent; in this class only
		/// FormatHardwareInfo uses it, as a prefix on RAID member disk labels.
		/// </summary>
		private const string HTML_ENCODED_TAB = "&nbsp;&nbsp;&nbsp;&nbsp;";
		private const string HTML_TABLE_BEGIN = "<table>";
		private const string HTML_TABLE_END = "</table>";
		private const string HTML_TR_BEGIN = "<tr>";
		private const string HTML_TR_END = "</tr>";
		private const string HTML_TD_END = "</td>";
		private const string HTML_GROUP_HEADER = "h2";
		private const string HTML_GROUP_HEADER_BEGIN = "<h2>";
		private const string HTML_GROUP_HEADER_END = "</h2>";


		private const string AUDIT_LOG_ICON_FILE_NAME = "AuditLogIcon.ico";
		private const string AUDIT_LOG_HEADER_CONTINUATION_FILE_NAME = "AuditLogHeaderContinuation.png";
		/// <summary>
		/// The number in parentheses is the character count of the URL that follows it, 14 for
		/// about:internet.
		/// </summary>
		private const string MARK_OF_THE_WEB = "<!-- saved from url=(0014)about:internet -->\r\n";

		private const string HTML_COLOR_STRING_BLACK = "black";

		// Header image dimensions
		private const string IMAGE_MAX_WIDTH = "725";

		/// <summary>
		/// Initial vertical offset of the body watermark, in pixels, so the watermark starts below
		/// the header until FixBackgroundImage replaces it with the header image's real height.
		/// </summary>
		private const int DEFAULT_LOGO_IMAGE_HEIGHT = 120;
		private const string CSS_GROUP_HEADER_FORMATTING =
			HTML_GROUP_HEADER + "\r\n" +
			"{\r\n" +
				"margin-bottom:5px;\r\n" +
			"}";
		private const string LOG_HEADER_IMG_ID = "logHeader";
		private const string JAVASCRIPT_FIX_BACKGROUND_POS_FUNCTION = "FixBackgroundImage";
		/// <summary>
		/// FixBackgroundImage is defined by the script that GetJavaScriptHtml appends at the end of
		/// the body, so it has been parsed by the time onload or onpageshow fire.
		/// </summary>
		private const string JAVASCRIPT_BODY_EVENTS = "onload=\"FixBackgroundImage()\" " +
														"onresize=\"FixBackgroundImage()\" " +
														"onpageshow=\"FixBackgroundImage()\"";

		/// <summary>
		/// Sets the header image to the IMAGE_MAX_WIDTH of 725px with proportional height; the
		/// script later narrows it when the body is narrower than that.
		/// </summary>
		private const string CSS_LOG_HEADER_IMG_ID =
			"#" + LOG_HEADER_IMG_ID + "\r\n" +
			"{\r\n" +
				"display: block;\r\n" +
				"height: auto;\r\n" +
				"width: " + IMAGE_MAX_WIDTH + "px;\r\n" +
			"}\r\n";
		private const string HEADER_IMG_DIV_ID_NAME = "headerImageDiv";

		/// <summary>
		/// A string.Format template, which is why the literal CSS braces are doubled; {0} receives
		/// the background declarations built by GetHeaderImgDivIdCSS.
		/// </summary>
		private const string CSS_HEADER_IMG_DIV_ID_FORMAT =
			"#" + HEADER_IMG_DIV_ID_NAME + "{{\r\n" +
				"height: auto;\r\n" +
				"width: 100%;\r\n" +
				"background-repeat: repeat-x;\r\n" +
				"background-size: auto 100%;\r\n" +
				"{0}\r\n" +
			"}}\r\n";

		private const string DIV_ID = "<div id=\"" + HEADER_IMG_DIV_ID_NAME + "\">";

		// Text colors chosen to work on a white background.
		private const string HTML_COLOR_STRING_RED = "#CC0000;";
		/// <summary>
		/// Each colour value carries its own trailing semicolon, so it can be appended straight
		/// after "color: " in a style attribute or CSS rule without adding one.
		/// </summary>
		private const string HTML_COLOR_STRING_GREEN = "#559944;";
		private const string HTML_COLOR_STRING_BLUE = "#0061A9;";
		private const string HTML_COLOR_STRING_GRAY = "#44535B;";

		// Table column widths
		private const string CSS_TABLE_FORMATTING =
			"table\r\n" +
			"{\r\n" +
				"width:100%;\r\n" +
				"border-collapse: collapse;\r\n" +
			"}";

		// Table 2 Columns
		private const string CSS_COL1_CLASS_NAME = "col1";
		/// <summary>
		/// Width of the label cell in the two-column table; FormatColumn writes each label into a
		/// cell of this class and each value into a cell of class col2.
		/// </summary>
		private const string CSS_COL1_CLASS_DEF =
			"." + CSS_COL1_CLASS_NAME + "\r\n" +
			"{\r\n" +
				"width:170px;\r\n" +
			"}";

		private const string CSS_COL2_CLASS_NAME = "col2";
		private const string CSS_COL2_CLASS_DEF =
			"." + CSS_COL2_CLASS_NAME + "\r\n" +
			"{\r\n" +
				"width:330px;\r\n" +
			"}";

		// Table 4 columns
		private const string CSS_COL3_CLASS_NAME = "col3";
		/// <summary>
		/// Used for both the label cells and the value cells of the four-column hardware-test table
		/// built by FormatRow.
		/// </summary>
		private const string CSS_COL3_CLASS_DEF =
			"." + CSS_COL3_CLASS_NAME + "\r\n" +
			"{\r\n" +
				"width:100px;\r\n" +
			"}";

		// HR Formatting
		private const string CSS_HR_FORMATTING =
			"hr\r\n" +
			"{\r\n" +
				"color: " + HTML_COLOR_STRING_GRAY + "\r\n" +
				"background-color: " + HTML_COLOR_STRING_GRAY + "\r\n" +
			"}";

		// TD Formatting
		private const string CSS_TD_FORMATTING =
			"td\r\n" +
			"{\r\n" +
				"vertical-align:top;\r\n" +
				"padding-left:5px;\r\n" +
				"padding-right:5px;\r\n" +
			"}";
		
		private const string CSS_TABLE_TD_TH_FORMATTING =
			"table, th, td\r\n" +
			"{\r\n" +
				"border: 0;\r\n" +
			"}";

		/// <summary>
		/// FormatColumn and FormatRow place these class names before the column class, giving class
		/// lists like "bgGray col1". In result rows, red marks failure and green marks success, and
		/// both take precedence over grey.
		/// </summary>
		private const string CSS_TD_GRAY_BACKGROUND = "bgGray";
		private const string CSS_TD_GRAY_BACKGROUND_DEF =
			"." + CSS_TD_GRAY_BACKGROUND + "\r\n" +
			"{\r\n" +
				"background-color: rgba(221, 230, 236, 0.4);\r\n" +
			"}";

		private const string CSS_TD_RED_BACKGROUND = "bgRed";
		private const string CSS_TD_LIGHT_RED_DEF =
			"." + CSS_TD_RED_BACKGROUND + "\r\n" +
			"{\r\n" +
				"background-color: rgba(231, 170, 160, 0.6);\r\n" +
			"}";

		private const string CSS_TD_GREEN_BACKGROUND = "bgGreen";
		private const string CSS_TD_LIGHT_GREEN_DEF =
			"." + CSS_TD_GREEN_BACKGROUND + "\r\n" +
			"{\r\n" +
				"background-color: rgba(204, 226, 153, 0.6);\r\n" +
			"}";

		/// <summary>
		/// Emitted verbatim as an HTML comment near the top of the report, so the text is visible
		/// only in the page source.
		/// </summary>
		private const string HOW_TO_PRINT = "<!-- How to print this report:\r\n" +
										   "By default, web browsers don't print background images and background colors,\r\n" +
										   "which means that this HTML report won't have the table colors and watermark\r\n" +
										   "when printed.  However, most major web browsers have an option that allows for\r\n" +
										   "background colors and images to be printed. Using that option will allow for\r\n" +
										   "the contents of the HTML page to be printed with the table colors and the\r\n" +
										   "watermark.\r\n\r\n" +
										   "Below are some examples of how to enable the printing of background colors\r\n" +
										   "and images:\r\n" +
										   "**Firefox**\r\n" +
										   "With the report opened, open the menu and select \"Print\". From the Print menu,\r\n" +
										   "select \"Page Setup\".  From Page Setup, under options select \"Print Background\r\n" +
										   "(colors and images)\". Then print the report.\r\n\r\n" +
										   "**Google Chrome**\r\n" +
										   "With the report opened, right-click on the report and select \"Print...\".\r\n" +
										   "Then, from the print page select \"More Settings\". Under the Options section,\r\n" +
										   "select \"Background graphics\". Then print the report.\r\n\r\n" +
										   "**Internet Explorer**\r\n" +
										   "When the report is opened, select \"File->Page Setup...\". Then select\r\n" +
										   "\"Print Background Colors and Images\". Then print the report.\r\n\r\n" +
										   "**Opera**\r\n" +
										   "With the report opened, right-click on the report and select \"Print...\".\r\n" +
										   "Then, from the print page select \"More Options\". Under the Options section,\r\n" +
										   "select \"Background graphics\". Then print the report.\r\n" +
										   "-->";



		/// <summary>
		/// Writes the file in HTML format.
		/// </summary>
		/// <param name="operation">DiskOperationLog containing the operation details.</param>
		/// <param name="options">LogOptions determined by the current local log policy.</param>
		public static void Create( QueryToolModels.DiskOperationLog operation, LogOptions options, string filename )
		{
			// For tool strings containing "Windows" whose version, as returned by
			// Utils.GetVersionStringAsVersion, is below 1.9.3, this sets options.Hardware to None.
			// That makes the check before the hardware section fail, so no hardware or test data
			// is written.
			if( operation.Tool.Contains( "Windows" ) )
			{
				Version v193 = new Version( 1, 9, 3 );
				if( Utils.GetVersionStringAsVersion( operation.Tool ).CompareTo( v193 ) < 0 )
				{
					options.Hardware = HardwareDetails.None;
				}
			}

			// The default image set; Detalys, Hardware and VeriDrive operations swap in their own
			// resource names, and Detalys keeps the default continuation image. Any name missing
			// from the assembly resources only drops that image, because ImageToBase64 then
			// returns an empty string.
			var backgroundImageName = "AuditLogWatermark.png";
			var headerImageName = "AuditLogHeader.png";
			var headerContinuationImageName = AUDIT_LOG_HEADER_CONTINUATION_FILE_NAME;
			if (operation.DiskOperationType.Name == ACTION_DETALYS)
			{
				backgroundImageName = "AuditLogWatermark-Detalys.png";
				headerImageName = "AuditLogHeader-Detalys.png";
			}
			else if (operation.DiskOperationType.Name == ACTION_HARDWARE)
			{
				backgroundImageName = "AuditLogWatermark-HardwareInventory.png";
				headerImageName = "AuditLogHeader-HardwareInventory.png";
				headerContinuationImageName = "AuditLogHeaderContinuation-HardwareInventory.png";
			}
			else if (operation.DiskOperationType.Name == "VeriDrive")
			{
				backgroundImageName = "AuditLogWatermark-Veridrive.png";
				headerImageName = "AuditLogHeader-Veridrive.png";
				headerContinuationImageName = "AuditLogHeaderContinuation-Veridrive.png";
			}

			// Construct the HTML report using a StringBuilder.
			var htmlFile = new StringBuilder();
			// Passed by ref to both two-column sections, so shading continues from the operation
			// table into the hardware table instead of restarting.
			var bGreyBackground = true;

			htmlFile.AppendLine( HTML_DOCTYPE_HEADER );
			htmlFile.AppendLine( MARK_OF_THE_WEB );
			htmlFile.AppendLine( HOW_TO_PRINT );
			htmlFile.AppendLine( HTML_HEADER );
			htmlFile.AppendLine( HTML_HEAD_BEGIN );
			// GetIconHTML returns an empty string when the icon resource is absent, leaving only a
			// blank line in the head.
			htmlFile.AppendLine( GetIconHTML() );
			htmlFile.AppendLine( HTML_TITLE_BEGIN );
			htmlFile.AppendLine( "WipeDrive Report" );
			htmlFile.AppendLine( HTML_TITLE_END );
			// All CSS is inline and every image is a base64 data URI, so the written file displays
			// without any other files beside it.
			htmlFile.AppendLine( HTML_STYLE_BEGIN );
			htmlFile.AppendLine( CSS_TABLE_FORMATTING );
			htmlFile.AppendLine( CSS_GROUP_HEADER_FORMATTING );
			// Produces the body rule with the watermark and font; if the watermark resource is
			// missing, the whole body rule is left out, font included.
			htmlFile.AppendLine( GetBackgroundImageCss( backgroundImageName ) );
			htmlFile.AppendLine( CSS_COL1_CLASS_DEF );
			htmlFile.AppendLine( CSS_HR_FORMATTING );
			htmlFile.AppendLine( CSS_TD_FORMATTING );
			htmlFile.AppendLine( CSS_COL2_CLASS_DEF );
			htmlFile.AppendLine( CSS_COL3_CLASS_DEF );
			htmlFile.AppendLine( CSS_TABLE_TD_TH_FORMATTING );
			htmlFile.AppendLine( CSS_TD_GRAY_BACKGROUND_DEF );
			htmlFile.AppendLine( CSS_TD_LIGHT_RED_DEF );
			htmlFile.AppendLine( CSS_TD_LIGHT_GREEN_DEF );
			htmlFile.AppendLine( CSS_LOG_HEADER_IMG_ID );
			htmlFile.AppendLine( GetHeaderImgDivIdCSS( headerContinuationImageName ) );
			htmlFile.AppendLine( HTML_STYLE_END );
			htmlFile.AppendLine( HTML_HEAD_END );
			var html_body = string.Format( HTML_BODY_BEGIN_FORMAT, JAVASCRIPT_BODY_EVENTS );
			htmlFile.AppendLine( html_body );
			htmlFile.AppendLine( DIV_ID );

			// Get the base64-encoded string for the PNG header.
			var base64Str = ImageToBase64( headerImageName );
			if (base64Str.Length > 0)
			{
				// The id written here must equal LOG_HEADER_IMG_ID, because both the CSS rule and
				// FixBackgroundImage find the image by that id.
				htmlFile.Append("<img id=\"logHeader\" alt=\"");
				htmlFile.Append("Audit Log Header\" src=\"data:image/png;base64,");
				htmlFile.AppendLine(base64Str + "\" >");
			}
			else // If the header image wasn't added use the tool name as the header.
			{
				// The tool text is HTML-encoded because it comes from the operation record and is
				// placed directly into markup.
				htmlFile.AppendLine("<h1>" + WebUtility.HtmlEncode(operation.Tool) + "</h1>");
			}
			htmlFile.AppendLine("</div>");

			// Ensure the users session is still connected.
			var computer = operation.HardDisk.Computer;
			// FormatHardwareInfo and FormatHardwareTestInfo read this computer's data below, so
			// this check runs before any section is built.
			if (!computer.ConnectedToSession())
			{
				computer.Reattach();
			}


			htmlFile.AppendLine(MakeHeader("Operation Information", false, null));

			List<Tuple<string, string>> valuesPair;
			// Detalys and Hardware get their own pair lists; every other type name, including
			// Wipe, Verify, Quick Verify and VeriDrive, goes through FormatWipeInfo.
			if (operation.DiskOperationType.Name == ACTION_DETALYS )
			{
				valuesPair = FormatDetalysInfo( operation );
			}
			else if (operation.DiskOperationType.Name == ACTION_HARDWARE)
			{
				valuesPair = FormatInventoryInfo( operation );
			}
			else
			{
				valuesPair = FormatWipeInfo( operation, options );
			}
			// Rounds up so the left half gets the extra item. Seven pairs give mid 4, putting
			// pairs 1 to 4 on the left and 5 to 7 on the right, with the right side of the fourth
			// row blank. Zero pairs give mid 0 and an empty table.
			int mid = (valuesPair.Count + 1) / 2;
			htmlFile.AppendLine(ShowCondenseSection( valuesPair, mid, ref bGreyBackground ));

			// Determine if computer information should be added to the log
			if (options.Hardware != HardwareDetails.None)
			{
				htmlFile.AppendLine("<hr>");
				htmlFile.AppendLine(MakeHeader("Hardware Information", false, null));

				valuesPair = FormatHardwareInfo( operation, computer, options );
				mid = (valuesPair.Count + 1) / 2;
				htmlFile.AppendLine(ShowCondenseSection( valuesPair, mid, ref bGreyBackground ));

				if (computer.HardwareTests.Count != 0)
				{
					var hardwareTests = FormatHardwareTestInfo(computer, operation.StartTime);
					// The rule and heading are appended only after this check, so a run that
					// yields no rows leaves no empty heading behind.
					if (hardwareTests.Count > 0)
					{
						htmlFile.AppendLine("<hr>");
						htmlFile.AppendLine(MakeHeader("Hardware Test Overview", false, null));
						htmlFile.AppendLine(ShowCondenseSection(hardwareTests));
					}
				}
			}
		// The script defining FixBackgroundImage sits at the very end of the body, after the
		// header image it looks up.
		htmlFile.AppendLine( GetJavaScriptHtml() );
		htmlFile.AppendLine( HTML_BODY_END );
		htmlFile.AppendLine( HTML_FOOTER );

			// Replaces any existing file with the whole report in one write, using
			// File.WriteAllText's default UTF-8 encoding.
			File.WriteAllText( filename, htmlFile.ToString() );
		}

		/// <summary>
		/// Wraps the text in an h2 with a blue span. When include_result is true it adds " -
		/// result", in green for exactly "SUCCESS" and in red for anything else, null included.
		/// Every call in this class passes false, so only the blue title is produced. Neither text
		/// nor result is HTML-encoded here.
		/// </summary>
		private static string MakeHeader(string text, bool include_result, string result)
		{
			// <h2>
			// <span ...>text - <span ...>result</span></span>
			// </h2>

			StringBuilder sb = new StringBuilder();
			sb.Append( HTML_GROUP_HEADER_BEGIN );
			sb.Append( "<span style=\"color: " + HTML_COLOR_STRING_BLUE + "\">" );
			sb.Append( text );
			if( include_result )
			{
				sb.Append( " - " );
				sb.Append( "<span style=\"color: " );
				if( result == "SUCCESS" )
				{
					sb.Append( HTML_COLOR_STRING_GREEN );
				}
				else
				{
					sb.Append( HTML_COLOR_STRING_RED );
				}
				sb.Append( "\">" );
				sb.Append( result );
				sb.Append( "</span>" );
			}
			sb.Append( "</span>" );
			sb.Append( HTML_GROUP_HEADER_END );
			return sb.ToString();
		}

		/// <summary>
		/// Builds the operation pairs for a hardware inventory run. The result row has three
		/// outcomes: SUCCESS when Success is set; "Incomplete report information" when the hour or
		/// minute component of the duration is negative, since -00:05:00 has Minutes -5; and FAILED
		/// otherwise. FormatColumn colours all three by these exact strings, so changing the
		/// wording changes the cell colour.
		/// </summary>
		private static List<Tuple<string, string>> FormatInventoryInfo( QueryToolModels.DiskOperationLog operation )
		{
			var valuesPair = new List<Tuple<string, string>>();
			valuesPair.Add(new Tuple<string, string>("Operation Type", "Hardware Inventory"));
			if (operation.Success)
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "SUCCESS"));
			}
			else if (operation.Duration.Hours < 0 || operation.Duration.Minutes < 0)
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "Incomplete report information"));
			}
			else
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "FAILED"));
			}

			valuesPair.Add(new Tuple<string, string>("Software Used", operation.Tool));
			valuesPair.Add(new Tuple<string, string>("Kernel Version", operation.Kernel));
			valuesPair.Add(new Tuple<string, string>("Job UUID", operation.JobUUID));
			valuesPair.Add(new Tuple<string, string>("UUID", operation.UUID));
			// The "R" format gives an RFC 1123 string that includes hh:mm:ss. FormatColumn skips
			// its colon split for this label, so the time is not broken apart.
			valuesPair.Add(new Tuple<string, string>("Action Start Time", operation.StartTime.ToString("R")));
			valuesPair.Add(new Tuple<string, string>("Action Duration", operation.Duration.ToString()));

			var userFields = FormatUserFields( operation );
			if( userFields.Count > 0 )
			{
				valuesPair.AddRange( userFields );
			}

			return valuesPair;
		}

		/// <summary>
		/// Same result rule as FormatInventoryInfo, but with no Operation Type, UUID or duration
		/// rows.
		/// </summary>
		private static List<Tuple<string, string>> FormatDetalysInfo( QueryToolModels.DiskOperationLog operation )
		{
			var valuesPair = new List<Tuple<string, string>>();

			if (operation.Success)
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "SUCCESS"));
			}
			else if (operation.Duration.Hours < 0 || operation.Duration.Minutes < 0)
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "Incomplete report information"));
			}
			else
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "FAILED"));
			}

			valuesPair.Add(new Tuple<string, string>("Software Used", operation.Tool));
			valuesPair.Add(new Tuple<string, string>("Kernel Version", operation.Kernel));
			valuesPair.Add(new Tuple<string, string>("Job UUID", operation.JobUUID));
			valuesPair.Add(new Tuple<string, string>("Action Start Time", operation.StartTime.ToString("R")));

			var userFields = FormatUserFields( operation );
			if( userFields.Count > 0 )
			{
				valuesPair.AddRange( userFields );
			}

			return valuesPair;
		}

		/// <summary>
		/// Builds the operation pairs for wipe and verify runs. List order sets the table layout:
		/// the first half of the pairs fills the left side in ShowCondenseSection, so inserting a
		/// row shifts later rows from one side to the other.
		/// </summary>
		private static List<Tuple<string, string>> FormatWipeInfo( QueryToolModels.DiskOperationLog operation, LogOptions options )
		{
			var valuesPair = new List<Tuple<string, string>>();

			// Depending on the operation the Wipe Method is replaced with the
			// appropriate data.
			switch( operation.DiskOperationType.Name )
			{
				// Only these three type names add a method row; other names, such as VeriDrive,
				// start directly with the result row.
				case ACTION_WIPE:
					valuesPair.Add(new Tuple<string, string>("Wipe Method", operation.PatternName));
					break;
				case ACTION_VERIFY:
					valuesPair.Add(new Tuple<string, string>("Verify Method", ACTION_VERIFY));
					break;
				case ACTION_QUICK_VERIFY:
					valuesPair.Add(new Tuple<string, string>("Verify Method", ACTION_QUICK_VERIFY));
					break;
			}

			if (operation.Success)
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "SUCCESS"));
			}
			else if (operation.Duration.Hours < 0 || operation.Duration.Minutes < 0)
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "Incomplete report information"));
			}
			else
			{
				valuesPair.Add(new Tuple<string, string>("Action Result", "FAILED"));
			}

			// If SMART values read, overlay the health in the list of values.
			// Post-wipe SMART test results.
			QueryToolModels.HardDisk hd = operation.HardDisk;
			// Target Drive is one value made of \n-separated "Label: value" lines. FormatColumn
			// splits it into lines, bolds each label, and colours values containing PASSED, Clear
			// or Purge green and values containing FAIL red; this is how the SMART status lines
			// get their colour.
			var tempStr = string.Format("Vendor: {0}\nModel: {1}\nSerial: {2}\nSize: {3} GB",
								   hd.Vendor, hd.Product, hd.Serial, hd.Gigabytes);
			if (operation.SmartOverallPre.Length > 0)
			{
				tempStr += string.Format("\nPre-wipe SMART health status: {0}", operation.SmartOverallPre);
			}
			if (operation.SmartOverallPost.Length > 0)
			{
				tempStr += string.Format("\nPost-wipe SMART health status: {0}", operation.SmartOverallPost);
			}
			if (!string.IsNullOrEmpty(operation.LifeRemainingEstimation))
			{
				tempStr += string.Format("\nEstimated Life Remaining: {0}", operation.LifeRemainingEstimation);
			}
			valuesPair.Add(new Tuple<string, string>("Target Drive", tempStr));

			valuesPair.Add(new Tuple<string, string>("Software Used", operation.Tool));
			valuesPair.Add(new Tuple<string, string>("Kernel Version", operation.Kernel));
			valuesPair.Add(new Tuple<string, string>("Job UUID", operation.JobUUID));
			valuesPair.Add(new Tuple<string, string>("UUID", operation.UUID));
			valuesPair.Add(new Tuple<string, string>("Action Start Time", operation.StartTime.ToString("R")));
			valuesPair.Add(new Tuple<string, string>("Action Duration", operation.Duration.ToString()));
			valuesPair.Add(new Tuple<string, string>("Dirty Sectors", operation.DirtySectors.ToString()));
			valuesPair.Add(new Tuple<string, string>("Drive Errors Detected", operation.Errors.ToString()));
			// A recorded pass count of zero is replaced by the count Utils.GetPassesFromName
			// returns for the pattern name, and that value is written back into
			// operation.NumPasses.
			if( operation.NumPasses == 0 )
			{
				operation.NumPasses = Utils.GetPassesFromName( operation.PatternName );
			}
			valuesPair.Add(new Tuple<string, string>("Number of Passes", operation.NumPasses.ToString()));
			// Method-specific pass counts appear only when positive, so a drive that never ran a
			// given method shows no row for it.
			if (0 < operation.SecureErasePasses)
			{
				valuesPair.Add(new Tuple<string, string>("SecureErase Passes", operation.SecureErasePasses.ToString()));
			}
			if (0 < operation.SanitizeDeviceCryptoErasePasses)
			{
				valuesPair.Add(new Tuple<string, string>("Sanitize Device Crypto Erase Passes", operation.SanitizeDeviceCryptoErasePasses.ToString()));
			}
			if (0 < operation.SanitizeDeviceBlockErasePasses)
			{
				valuesPair.Add(new Tuple<string, string>("Sanitize Device Block Erase Passes", operation.SanitizeDeviceBlockErasePasses.ToString()));
			}
			if (0 < operation.SanitizeDeviceOverwritePasses)
			{
				valuesPair.Add(new Tuple<string, string>("Sanitize Device Overwrite Passes", operation.SanitizeDeviceOverwritePasses.ToString()));
			}
			if (0 < operation.OpalCryptoErasePasses)
			{
				valuesPair.Add(new Tuple<string, string>("OPAL Crypto Erase Passes", operation.OpalCryptoErasePasses.ToString()));
			}
			if (0 < operation.TrimPasses)
			{
				valuesPair.Add( new Tuple<string, string>("TRIM Passes", operation.TrimPasses.ToString()));
			}
			// Sector counts use zero or more as the test, so a count of zero is still shown and
			// only negative values drop the row.
			if (0L <= operation.SectorsOverwritten)
			{
				valuesPair.Add( new Tuple<string, string>("Sectors Overwritten", operation.SectorsOverwritten.ToString()));
			}
			if (0L <= operation.SectorsNotOverwritten)
			{
				valuesPair.Add( new Tuple<string, string>("Sectors Not Overwritten", operation.SectorsNotOverwritten.ToString()));
			}
			if (0L <= operation.SectorsVerified)
			{
				valuesPair.Add( new Tuple<string, string>("Sectors Verified", operation.SectorsVerified.ToString()));
			}
			// FormatColumn gives this row a background from its first line: green when it contains
			// Clear or Purge, red when it contains FAIL.
			valuesPair.Add(new Tuple<string, string>("NIST Method Type", operation.NISTMethodType.Method)); // NIST Method Type

			// Each pair reads "found / removed" as Yes or No, so found but not removed gives "Yes
			// / No". The text has no colon, so it is printed as plain grey text.
			tempStr = string.Format("{0} / {1}", operation.DcoFound ? "Yes" : "No", operation.DcoRemoved ? "Yes" : "No");
			valuesPair.Add(new Tuple<string, string>("DCO Found / Removed", tempStr));
			valuesPair.Add(new Tuple<string, string>("DCO Locked", operation.DcoLocked ? "Yes" : "No"));
			tempStr = string.Format("{0} / {1}", operation.HpaFound ? "Yes" : "No", operation.HpaRemoved ? "Yes" : "No");
			valuesPair.Add(new Tuple<string, string>("HPA Found / Removed", tempStr));
			tempStr = string.Format("{0} / {1}", operation.AmaxFound ? "Yes" : "No", operation.AmaxRemoved ? "Yes" : "No");
			valuesPair.Add(new Tuple<string, string>("AMAX Found / Removed", tempStr));

			if (operation.PreTestLog != null)
			{
				var preTest = operation.PreTestLog;
				// The value reads "<status name> - Index: <id>"; its colon makes FormatColumn
				// print everything up to and including "Index:" in black and the id after it in
				// grey.
				tempStr = string.Format("{0} - Index: {1}", preTest.OperationStatus.Name, preTest.OperationStatus.Id.ToString());
				valuesPair.Add(new Tuple<string, string>("PreTest Result: ", tempStr));
				valuesPair.Add(new Tuple<string, string>("PreTest Sectors Read", preTest.SectorsRead.ToString()));
				valuesPair.Add(new Tuple<string, string>("PreTest Duration Seconds", preTest.DurationSeconds.ToString()));
			}

			// FormatAuditInfo returns null when the user lacks permission or no audit record
			// exists for the drive serial; in either case no row is added.
			var auditInfo = FormatAuditInfo( operation );
			if( auditInfo != null )
			{
				valuesPair.Add( auditInfo );
			}

			var userFields = FormatUserFields( operation );
			if( userFields.Count > 0 )
			{
				valuesPair.AddRange( userFields );
			}

			return valuesPair;
		}

		/// <summary>
		/// Returns zero to four pairs: one row each for a non-empty user name, computer ID and
		/// custom field, then at most one "User Fields" row. JobFields take precedence over
		/// CustomFields, whose text is built only when there are no JobFields.
		/// </summary>
		private static List<Tuple<string, string>> FormatUserFields( QueryToolModels.DiskOperationLog operation )
		{
			var tempList = new List<Tuple<string, string>>();

			// Add any user fields.
			if (operation.Username.Length > 0)
			{
				tempList.Add(new Tuple<string, string> ("User name", operation.Username));
			}
			if (operation.CustomComputerId.Length > 0)
			{
				tempList.Add(new Tuple<string, string> ("Computer ID", operation.CustomComputerId));
			}
			if (operation.CustomField.Length > 0)
			{
				tempList.Add(new Tuple<string, string> ("Custom field", operation.CustomField));
			}
			// Add any JobFields (user fields that are defined by Custom Field Job Settings)
			if( operation.JobFields.Count > 0 )
			{
				String tempStr = "";
				// Each job field becomes a "Name: value" line ending in \n, with "Field <index>"
				// used when the name is blank. A field named Asset with value 42 and an unnamed
				// field 2 with value X give "Asset: 42\nField 2: X\n", and the trailing \n leaves
				// an empty last line after splitting.
				foreach( var field in operation.JobFields )
				{
					if( 0 < field.FieldName.Length )
					{
						tempStr += field.FieldName;
					}
					else
					{
						tempStr += string.Format( "Field {0}", field.FieldIndex );
					}
					tempStr += ": " + field.FieldValue + "\n";

				}
				tempList.Add( new Tuple<string, string>( "User Fields", tempStr ) );
			}
			else if (operation.CustomFields.Count > 0)
			{
				var count = 0;
				var tempStr = "";
				// All custom fields are flattened into one space-separated line, numbered from 0
				// across every field, for example "0: Dept, IT 1: Site, North". FormatColumn then
				// splits that single line only at its first colon.
				foreach( var field in operation.CustomFields )
				{
					foreach( var pair in field.GetCustomFields() )
					{
						if( tempStr.Length > 0 )
						{
							tempStr += " ";
						}

						tempStr += string.Format( "{0}: {1}, {2}", count, pair.Key, pair.Value );
						count++;
					}
				}

				tempList.Add( new Tuple<string, string>( "User Fields", tempStr ) );
			}

			return tempList;
		}

		private static Tuple<string, string> FormatAuditInfo( QueryToolModels.DiskOperationLog operation )
		{
			// Queries AuditLog rows whose HardDiskSerial equals the operation drive's serial,
			// sorts them by Id ascending and takes the first, which is the one with the lowest Id.
			// The query runs only when Utils.HasPermissionsTo for AuditLog is true. The value is
			// five "Label: value" lines for FormatColumn to split; the last has no trailing \n.
			if( Utils.HasPermissionsTo<QueryToolModels.AuditLog>() )
			{
				// Get Audit Log information based on serial
				var criteria = new List<NHibernate.Criterion.ICriterion>{
					NHibernate.Criterion.Restrictions.Eq( "HardDiskSerial", operation.HardDisk.Serial )
				};
				var auditLog = Castle.ActiveRecord.ActiveRecordMediator< QueryToolModels.AuditLog >
					.FindFirst( new NHibernate.Criterion.Order[]{ NHibernate.Criterion.Order.Asc( "Id" ) }, criteria.ToArray() );

				if( auditLog != null )
				{
					var str = "Date: " + auditLog.AuditDateTime.ToString( "R" ) + "\n";
					str += "Results: " + auditLog.AuditLogResults + "\n";
					str += "Operation UUID: " + auditLog.OperationUUID + "\n";
					str += "UUID: " + auditLog.UUID + "\n";
					str += "Username: " + auditLog.Username ;

					return new Tuple<string, string>( "Audit Information", str );
				}
			}
			return null;
		}

		private static List<Tuple<string, string>> FormatHardwareInfo( QueryToolModels.DiskOperationLog operation, QueryToolModels.Computer computer, LogOptions options )
		{
			// Builds the hardware pairs in a fixed order: computer, motherboard, one row per CPU,
			// RAM, one per NIC, one per optical drive, then drives when the detail level allows,
			// display and multimedia adapters, and USB port counts. Repeated labels such as
			// Processor or NIC are allowed, and each becomes its own row.
			var valuesPair = new List<Tuple<string, string>>();
			var tempStr = string.Format( "Vendor: {0}\nModel: {1}\nSerial: {2}", computer.Vendor, computer.Model, computer.ComputerSerial );

			valuesPair.Add( new Tuple<string, string>( "Computer", tempStr ) );

			tempStr = string.Format( "Vendor: {0}\nModel: {1}", computer.MotherboardVendor, computer.MotherboardModel );
			valuesPair.Add( new Tuple<string, string>( "Motherboard", tempStr ) );

			for( int i = 0; i < computer.Cpus.Count; i++ )
			{
				valuesPair.Add(new Tuple<string, string>("Processor", computer.Cpus[i].Name + " " + computer.Cpus[i].Speed));
			}

			if (computer.MemoryDetailsList.Count > 0)
			{
				// Only the first memory details entry is described; with no entries the row shows
				// just the Memory value.
				tempStr = string.Format("{0}, {1}\nMemory Banks: {2}", computer.Memory, computer.MemoryDetailsList[0].Description, computer.MemoryDetailsList[0].MemoryBanks);
			}
			else
			{
				tempStr = string.Format("{0}", computer.Memory);
			}
			valuesPair.Add(new Tuple<string, string>("RAM", tempStr));

			for( int i = 0; i < computer.Nics.Count; i++ )
			{
				// FormatColumn wraps the "MAC Address:" label in its own black span instead of
				// encoding it; the address itself comes from the NIC's Serial.
				tempStr = string.Format( "{0}\n{1}\nMAC Address: {2}",
										 computer.Nics[i].Vendor, computer.Nics[i].Product, computer.Nics[i].Serial );
				valuesPair.Add(new Tuple<string, string>("NIC", tempStr));
			}

			for( int i = 0; i < computer.OpticalDrives.Count; i++ )
			{
				var optical = computer.OpticalDrives[i];
				// Optical drives use their own description as the row label instead of a fixed
				// one.
				valuesPair.Add(new Tuple<string, string>(optical.Description, optical.Product));
			}

			//Add hard drives to list, including any RAID enclosures
			if (options.Hardware > HardwareDetails.Short)
			{
				// Each drive is numbered from SystemIndex + 1, so a disk with index 0 appears as
				// Drive 1.
				foreach (QueryToolModels.HardDisk disk in computer.HardDisks)
				{
					//filter out the "false" device that FusionIO reports to the buss
					if (disk.Vendor.StartsWith("FAKE_"))
						continue;

					//Check for contents of RAID disks
					if (disk.RaidDisks.Count > 0)
					{
						//RAID enclosure data...
						tempStr = string.Format( "Vendor: {0}\nModel: {1}\nSerial: {2}\nSize: {3} GB",
											disk.Vendor, disk.Product, disk.Serial, disk.Gigabytes );
						// An enclosure row is labelled "RAID Drive: <n>" and is followed by its
						// member disks, numbered from 1 in RaidDisks order. The colon in the label
						// has no effect on layout, because only values are split at colons.
						var tempStr2 = string.Format( "RAID Drive: {0}", disk.SystemIndex + 1 );
						valuesPair.Add( new Tuple<string, string>( tempStr2, tempStr ) );

						//Physical disk data for RAID enclosure
						int indx = 1;
						foreach (QueryToolModels.RaidDisk rdisk in disk.RaidDisks)
						{
							tempStr = string.Format( "Vendor: {0}\nProduct: {1}\nSerial: {2}\nSize: {3} GB\nLocation: {4}",
												rdisk.Vendor, rdisk.Product, rdisk.Serial, rdisk.Gigabytes, rdisk.Location );
							// The entity-encoded tab prefix indents member disks under their
							// enclosure. EncodeDescription keeps this prefix unescaped; otherwise
							// it would be shown as literal "&nbsp;" text.
							var tempstr2 = HTML_ENCODED_TAB + string.Format( "Disk: {0}", indx );
							valuesPair.Add(new Tuple<string, string>(tempstr2, tempStr));
							indx++;
						}
					}
					else
					{
						//Normal disk data
						tempStr = string.Format( "Vendor: {0}\nProduct: {1}\nSerial: {2}\n",
											 disk.Vendor, disk.Product, disk.Serial );
						// Optional lines are added only when non-empty, and each ends with \n. The
						// Size line has none, so it comes last unless Interface follows, and that
						// line brings its own leading \n.
						if( disk.DriveMediaType.Length > 0 )
						{
							tempStr += string.Format( "Drive Media Type: {0}\n", disk.DriveMediaType );
						}
						// For NVME drives we print the optional EUI-64 record.
						if (disk.DriveMediaType == "NVME" && disk.EUI64.Length > 0)
						{
							tempStr += string.Format("EUI64: {0}\n", disk.EUI64);
						}
						if( disk.Firmware.Length > 0 )
						{
							tempStr += string.Format( "Firmware: {0}\n", disk.Firmware );
						}
						tempStr += string.Format( "Size: {0} GB", disk.Gigabytes );
						if( disk.Interface.Length > 0 )
						{
							tempStr += string.Format( "\nInterface: {0}", disk.Interface );
						}
						var tempStr2 = string.Format( "Drive {0}", (disk.SystemIndex + 1) );

						valuesPair.Add(new Tuple<string, string>(tempStr2, tempStr));
					}
				}
			}

			for( int i = 0; i < computer.VideoCards.Count; i++ )
			{
				tempStr = string.Format( "Vendor: {0}\nModel: {1}", computer.VideoCards[i].Vendor, computer.VideoCards[i].Product );
				valuesPair.Add(new Tuple<string, string>("Display Adapter", tempStr));
			}

			for( int i = 0; i < computer.MultimediaCards.Count; i++ )
			{
				tempStr = string.Format( "Vendor: {0}\nModel: {1}", computer.MultimediaCards[i].Vendor, computer.MultimediaCards[i].Product );
				valuesPair.Add(new Tuple<string, string>("Multimedia Adapter", tempStr));
			}

			// Process all Ports available
			var tempSb = new StringBuilder();
			// Port counts are printed as given, and each of the three lines, such as "USB1 Ports:
			// 2", splits at its colon into a black label and a grey count.
			tempSb.Append("USB1 Ports: ");
			tempSb.Append(computer.UsbPorts);
			tempSb.Append("\nUSB2 Ports: ");
			tempSb.Append(computer.Usb2Ports);
			tempSb.Append("\nUSB3 Ports: ");
			tempSb.Append(computer.Usb3Ports);

			valuesPair.Add(new Tuple<string, string>("USB Ports", tempSb.ToString()));
			return valuesPair;
		}

		private static List<Tuple<string, string>> FormatHardwareTestInfo(QueryToolModels.Computer computer, DateTime opStartTime)
		{
			// Summarises one hardware test run as one Skipped, Pass or Fail pair per test type.
			// The chosen run is one whose TestTime lies strictly within 180 seconds either side of
			// opStartTime. When several runs qualify, the last in list order wins, because the
			// loop never stops early; when none do, the last test in the list is used.
			var valuesPair = new List<Tuple<string, string>>();

			if (computer.HardwareTests.Count == 0)
			{
				return valuesPair;
			}

			// Find a matching test time within 3 mins (180 secs) of the operation start time
			QueryToolModels.HardwareTest reportTest = null;
			foreach (var test in computer.HardwareTests)
			{
				var diff = (test.TestTime - opStartTime).TotalSeconds;
				if (diff > -180 && diff < 180)
				{
					reportTest = test;
				}
			}

			// If no reported time found then default to most recent test time available
			if (reportTest == null)
			{
				reportTest = computer.HardwareTests.Last();
			}

			// Sort the tests by type
			var mTests = new Dictionary<string, List<Tuple<string, string>>>();
			foreach (var subTest in reportTest.SubTests)
			{
				if (!mTests.ContainsKey(subTest.Type))
				{
					mTests[subTest.Type] = new List<Tuple<string, string>>();
					mTests[subTest.Type].Add(new Tuple<string, string>(subTest.Type, ""));
				}
				mTests[subTest.Type].Add(new Tuple<string, string>(subTest.Name, subTest.Result));
			}
			foreach (var mTestType in mTests)
			{
				if (mTestType.Value.Count == 0)
				{
					continue;
				}

				// Each type becomes one pair; for example, a Memory group with one Pass and one
				// Fail sub-test yields ("Memory", "Fail").
				switch (DetermineOverallResultIndex(mTestType.Value))
				{
					case 0:
						valuesPair.Add(new Tuple<string, string>(mTestType.Key, "Skipped"));
						break;
					case 1:
						valuesPair.Add(new Tuple<string, string>(mTestType.Key, "Pass"));
						break;
					case 2:
						valuesPair.Add(new Tuple<string, string>(mTestType.Key, "Fail"));
						break;
				}
			}

			return valuesPair;
		}

		/// <summary>
		/// Returns the overall result of the hardware test:
		/// 0 = "Skipped"
		/// 1 = "Pass"
		/// 2 = "Fail"
		/// </summary>
		/// <param name="tests">The list of results that will make the overall result.</param>
		/// <returns>Index value of the overall result:
		/// 0 = "Skipped"
		/// 1 = "Pass"
		/// 2 = "Fail"
		/// </returns>
		private static int DetermineOverallResultIndex(List<Tuple<string, string>> tests)
		{
			// Starts at Skipped, and each recognised result overwrites the running value. A Fail
			// ends the loop, so any Fail makes the group Fail. Otherwise the last recognised
			// result wins: Pass then Skipped gives 0, and Skipped then Pass gives 1. Unrecognised
			// strings, empty ones included, change nothing, and matching is exact and
			// case-sensitive.
			var overallResultIndex = 0;
			foreach( var test in tests )
			{
				if (overallResultIndex == 2)
				{
					break;
				}

				if (test.Item2.Equals("Skipped"))
				{
					overallResultIndex = 0;
				}
				else if (test.Item2.Equals("Pass"))
				{
					overallResultIndex = 1;
				}
				else if (test.Item2.Equals("Fail"))
				{
					overallResultIndex = 2;
				}
			}

			return overallResultIndex;
		}

		/// <summary>
		/// Builds a side-by-side two-column table from the text.
		/// </summary>
		/// <param name="data">A list of Tuples of strings to be added to the HTML content.</param>
		/// <param name="mid">Where the dividing line is done.</param>
		/// <param name="bGreyBackground">Starting value of row shading.</param>
		/// <returns></returns>
		private static string ShowCondenseSection( List<Tuple<string, string>> data, int mid, ref bool bGreyBackground )
		{
			// Splits data by position: the first mid items go to the left side and the rest to the
			// right, and row i pairs left item i with right item i. Rows are counted from the left
			// list, so mid must be at least half the count; otherwise right items beyond the left
			// list's length are never drawn.
			var htmlFile = new StringBuilder();
			var firstData = new List<Tuple<string, string>>();
			var lastData = new List<Tuple<string, string>>();
			var index = 1;

			foreach( var item in data )
			{
				if( index <= mid )
				{
					firstData.Add(item);
				}
				else
				{
					lastData.Add(item);
				}
				index++;
			}

			htmlFile.AppendLine(HTML_TABLE_BEGIN);
			// Each row must have the same number of entries for the HTML to work

			for (int i = 0; i < firstData.Count; i++)
			{
				var firstIn = firstData[i];
				var description1 = firstIn.Item1;
				var value1 = firstIn.Item2;

				string description2, value2;
				// When the right list is shorter, the index lookup throws, and the right half of
				// the row gets empty strings, which render as blank cells.
				try
				{
					var lastIn = lastData[i];
					description2 = lastIn.Item1;
					value2 = lastIn.Item2;
				}
				catch (Exception)
				{
					description2 = "";
					value2 = "";
				}

				bool fBold1 = false;
				bool fBold2 = false;

				// Bold is keyed on these two exact labels. In FormatColumn, Target Drive also
				// bolds each line's label, while User Fields bolds only its description.
				if( description1 == "User Fields" || description1 == "Target Drive" )
				{
					fBold1 = true;
				}

				if( description2 == "User Fields" || description2 == "Target Drive" )
				{
					fBold2 = true;
				}

				AddTableRow_TwoColumns( htmlFile, description1, value1, description2, value2, fBold1, fBold2, ref bGreyBackground );

				// FormatColumn toggles the flag once per pair, twice per row, which returns it to
				// its starting value; this toggle then flips it per row. Starting from true, row 1
				// shades its left pair and row 2 its right pair, giving a checkerboard.
				bGreyBackground = !bGreyBackground;
			}
			htmlFile.AppendLine(HTML_TABLE_END);

			return htmlFile.ToString();
		}

		/// <summary>
		/// Builds a four-column table from the text.
		/// </summary>
		/// <param name="data">A list of Tuples of strings to be added to the HTML content.</param>
		/// <returns></returns>
		private static string ShowCondenseSection( List<Tuple<string, string>> data )
		{
			// Deals items into four columns one at a time, always to the shortest, which from
			// equal starts is round robin. Six items give columns of 2, 2, 1 and 1, so row 1 holds
			// items 1 to 4 and row 2 holds items 5 and 6 followed by two empty pairs.
			var columns = new List<List<Tuple<string, string>>>();
			for (int i = 0; i < 4; i++)
			{
				columns.Add(new List<Tuple<string, string>>());
			}

			foreach( var item in data )
			{
				columns[FindShortestColumnIndex( columns )].Add( item );
			}


			StringBuilder htmlFile = new StringBuilder();
			htmlFile.AppendLine( HTML_TABLE_BEGIN );
			{
				bool bColored;
				var lineCount = Math.Max(Math.Max(columns[0].Count, columns[1].Count), Math.Max(columns[2].Count, columns[3].Count));
				// Each row must have the same number of entries for the HTML to work
				for (int i = 0; i < lineCount; i++)
				{
					var descriptions = new[] { "", "", "", "" };
					var values = new[] { "", "", "", "" };
					for (int j = 0; j < columns.Count; j++)
					{
						try
						{
							// Past the end of a shorter column the lookup throws, and that slot
							// keeps the pre-filled empty strings.
							descriptions[j] = columns[j][i].Item1;
							values[j] = columns[j][i].Item2;
						}
						catch (Exception)
						{
							//Blank Space
						}
					}

					// Alternate colors Rows
					bColored = false;
					// Even rows start shaded, and FormatRow flips the flag after each pair. Within
					// a row, either pairs 1 and 3 or pairs 2 and 4 can be grey, alternating from
					// row to row.
					if( (i % 2) == 0 )
					{
						bColored = true;
					}
					AddTableRow_FourColumns( htmlFile, descriptions, values, ref bColored );
				}
			}
			htmlFile.AppendLine( HTML_TABLE_END );

			return htmlFile.ToString();
		}

		private static int FindShortestColumnIndex( List<List<Tuple<string, string>>> columns )
		{
			// Returns the first column whose count equals the minimum; IndexOf on these lists
			// compares references, so it finds that exact column.
			var min = Math.Min(Math.Min(columns[0].Count, columns[1].Count), Math.Min(columns[2].Count, columns[3].Count));
			foreach( var column in columns )
			{
				if( min == column.Count )
				{
					return columns.IndexOf(column);
				}
			}

			return 0;
		}

		/// <summary>
		/// Appends a table row to the end of the HTML file.
		/// </summary>
		/// <param name="htmlFile">StringBuilder containing the HTML content</param>
		/// <param name="desc1">First row description</param>
		/// <param name="value1">First row value</param>
		/// <param name="desc2">Second row description</param>
		/// <param name="value2">Second row value</param>
		private static void AddTableRow_TwoColumns( StringBuilder htmlFile,
													string desc1, string value1,
													string desc2, string value2,
													bool c1Bold, bool c2Bold,
													ref bool bGreyBackground )
		{
			htmlFile.Append(HTML_TR_BEGIN);
			// Values are split on \n so FormatColumn can render each line with <br> between lines.
			// An empty value still yields one empty line, which FormatColumn needs in order to
			// close the value cell's style attribute.
			var lines = value1.Split(new[] { '\n' });
			FormatColumn( htmlFile, lines, desc1, c1Bold, ref bGreyBackground );
			lines = value2.Split(new[] { '\n' });
			FormatColumn( htmlFile, lines, desc2, c2Bold, ref bGreyBackground );
			htmlFile.AppendLine(HTML_TR_END);
		}

		/// <summary>
		/// Appends a 4-column table row to the end of the HTML file
		/// </summary>
		/// <param name="htmlFile">StringBuilder containing the HTML content</param>
		/// <param name="descriptions">Row descriptions</param>
		/// <param name="values">Row values</param>
		/// <param name="bColored">Color this row or not</param>
		private static void AddTableRow_FourColumns( StringBuilder htmlFile, string[] descriptions, string[] values, ref bool bColored )
		{
			// Each of the four pairs produces two cells, eight per row, and FormatRow toggles the
			// shared bColored flag after every pair.
			htmlFile.Append(HTML_TR_BEGIN);
			for (int i = 0; i < 4; i++)
			{
				FormatRow( htmlFile, values[i], descriptions[i], ref bColored );
			}
			htmlFile.AppendLine(HTML_TR_END);
		}

		/// <summary>
		/// Format the column for the log
		/// </summary>
		/// <param name="htmlFile">String of HTML to format.</param>
		/// <param name="lines"></param>
		/// <param name="desc"></param>
		/// <param name="bold"></param>
		private static void FormatColumn( StringBuilder htmlFile, string[] lines, string desc, bool bold, ref bool bGreyBackground )
		{
           // Builds a label cell and a value cell for one pair and flips bGreyBackground once. For
           // Action Result and NIST Method Type, the first value line picks green (SUCCESS, Clear,
           // Purge) or red (FAIL, the two Canceled texts, Incomplete report information), and grey
           // applies only when neither matched and the flag asks for shading. All other labels are
           // grey or unshaded by the flag alone.
           var color_class = "";
           if (desc == "Action Result" || desc == "NIST Method Type")
			{
				var overridden_bg_color = false;
				if (lines[0].IndexOf("SUCCESS") != -1 || lines[0].IndexOf("Clear") != -1 || lines[0].IndexOf("Purge") != -1)
				{
					color_class = CSS_TD_GREEN_BACKGROUND + " ";
					overridden_bg_color = true;
				}
				else if (lines[0].IndexOf("FAIL") != -1 || lines[0] == "Canceled on error" || lines[0] == "Canceled by User" || lines[0] == "Incomplete report information")
				{
					color_class = CSS_TD_RED_BACKGROUND + " ";
					overridden_bg_color = true;
				}

				// The flag still toggles for result rows when a colour overrides grey, which keeps
				// the checkerboard in step for later rows.
				if (bGreyBackground)
				{
					if (!overridden_bg_color)
					{
						color_class = CSS_TD_GRAY_BACKGROUND + " ";
					}

					bGreyBackground = false;
				}
				else if (!bGreyBackground)
				{
					bGreyBackground = true;
				}
			}
			else if (bGreyBackground)
			{
				color_class = CSS_TD_GRAY_BACKGROUND + " ";
				bGreyBackground = false;
			}
			else if (!bGreyBackground)
			{
				bGreyBackground = true;
			}


			// Generate first column
			// <td> description1 </td>
			htmlFile.Append("<td class=\"" + color_class + CSS_COL1_CLASS_NAME + "\">");
			htmlFile.Append(bold ? "<b>" : "");
			htmlFile.Append(EncodeDescription(desc));
			htmlFile.Append(bold ? "</b>" : "");
			htmlFile.Append(HTML_TD_END);

			// Generate second column
			// <td> value1 </td>
			htmlFile.Append("<td class=\"" + color_class + CSS_COL2_CLASS_NAME + "\" style=\"color:");

			// Indicate if the line colors haven't been set yet.  Also
			// use this to indicate that the color is black instead of
			// dark-gray.
			var bForceBlackText = true;
			// The value cell's style attribute is left open at "color:" and the first line closes
			// it: black for a "Label: value" line, or a result or grey colour for a plain line.
			// Later lines get their colours from their own spans.
			var iLine = 1;
			foreach( var line in lines )
			{
				var ColoredLine = "";
				// Splits at the first colon, so "Serial: 1234" gives the label "Serial:" and the
				// value " 1234". Start time and duration are excluded because their values use
				// colons as time separators.
				var lastspace = line.IndexOf(":");
				if (lastspace != -1 &&
					(desc != "Action Start Time" && desc != "Action Duration"))
				{
					lastspace += 1;
					var tempStr = line.Substring( 0, lastspace );
					var tempStr2 = line.Substring( lastspace );
					if (bForceBlackText)
					{
						htmlFile.Append("black\">");
						bForceBlackText = false;
					}
					// These two labels are wrapped in a black span without encoding; every other
					// label is HTML-encoded.
					if (tempStr == "MAC Address:" || tempStr == "Memory Banks:")
					{
						tempStr = "<span style=\"color: " + HTML_COLOR_STRING_BLACK + "\">" + tempStr + "</span>";
					}
					else
					{
						tempStr = WebUtility.HtmlEncode(tempStr);
					}
					// Labels are bold only in bold pairs other than User Fields, so Target Drive
					// labels are bold while custom field names are not.
					ColoredLine = ((bold && desc != "User Fields") ? "<b>" : "") + tempStr + ((bold && desc != "User Fields") ? "</b>" : "");
                    // Select color based on BB/BCS/GP
                    if (tempStr2.IndexOf("PASSED") != -1 || tempStr2.IndexOf("Clear") != -1 || tempStr2.IndexOf("Purge") != -1)
					{
						ColoredLine += "<span style=\"color: " + HTML_COLOR_STRING_GREEN + "\">";
					}
					else if (tempStr2.IndexOf("FAIL") != -1)
					{
						ColoredLine += "<span style=\"color: " + HTML_COLOR_STRING_RED + "\">";
					}
					else
					{
						ColoredLine += "<span style=\"color: " + HTML_COLOR_STRING_GRAY + "\">";
					}

					ColoredLine += WebUtility.HtmlEncode(tempStr2);
					ColoredLine += "</span>";

					// Whenever the value has more than one line, <br> follows every line, the last
					// one included.
					htmlFile.Append(ColoredLine + (lines.Length > 1 ? "<br>" : ""));
				}
				else
				{
					// Only the first line closes the open style attribute, and for result labels
					// it picks the text colour with the same keywords used for the background.
					if (iLine == 1)
					{
                        // Action Result is on the line
                        if (desc == "Action Result" || desc == "NIST Method Type")
						{
                           if (line.IndexOf("SUCCESS") != -1 || line.IndexOf("Clear") != -1 || line.IndexOf("Purge") != -1)
							{
								htmlFile.Append("" + HTML_COLOR_STRING_GREEN + "\">");
							}
							else if (line.IndexOf("FAIL") != -1 || line == "Canceled on error" || line == "Canceled by User" || line == "Incomplete report information")
							{
								htmlFile.Append("" + HTML_COLOR_STRING_RED + "\">");
							}
							else // Need to close off the style attribute
							{
								htmlFile.Append("" + HTML_COLOR_STRING_GRAY + "\">");
							}
						}
						else  // Need to close off the style attribute
						{
							htmlFile.Append("" + HTML_COLOR_STRING_GRAY + "\">");
						}
					}

					// Once any line has been written the attribute is closed, so a later colon
					// line must not write "black" again.
					bForceBlackText = false;
					htmlFile.Append(WebUtility.HtmlEncode(line) + (lines.Length > 1 ? "<br>" : "")); // HTML linebreaks
				}
				iLine++;
			}

			htmlFile.Append(HTML_TD_END);
		}

		/// <summary>
		/// Emits the label and value cells for one four-column pair and flips bColored. A value
		/// containing Pass or Fail, matched as a case-sensitive substring, gets a green or red
		/// background and text. Otherwise the pair is grey only when the value is non-empty and the
		/// flag is set, so padding cells stay white. Both cells share the same class prefix.
		/// </summary>
		static void FormatRow( StringBuilder htmlFile, string val, string desc, ref bool bColored )
		{
			String acolor;
			String opentag;

			if (val.IndexOf("Pass") != -1)
			{
				acolor = CSS_TD_GREEN_BACKGROUND + " ";
				opentag = HTML_COLOR_STRING_GREEN + "\">";
			}
			else if (val.IndexOf("Fail") != -1)
			{
				acolor = CSS_TD_RED_BACKGROUND + " ";
				opentag = HTML_COLOR_STRING_RED + "\">";
			}
			else
			{
				opentag = "\">";
				acolor = "";
				if (val != "" & bColored)
				{
					acolor = CSS_TD_GRAY_BACKGROUND + " ";
				}
			}

			bColored = !bColored;

			// Generate third column
			htmlFile.Append("<td class=\"" + acolor + CSS_COL3_CLASS_NAME + "\">");
			htmlFile.Append(WebUtility.HtmlEncode(desc) + HTML_TD_END);

			// Generate fourth column
			htmlFile.Append("<td class=\"" + acolor + CSS_COL3_CLASS_NAME + "\" style=\"color: " + opentag);
			htmlFile.Append(WebUtility.HtmlEncode(val) + HTML_TD_END);
		}

		private static string EncodeDescription( string desc )
		{
			// The ordinal comparison matches the prefix exactly, and only the text after it goes
			// through WebUtility.HtmlEncode. Every label passes through here before it is written,
			// whether or not it has the prefix.
			if( desc.StartsWith( HTML_ENCODED_TAB, StringComparison.Ordinal ) )
			{
				return HTML_ENCODED_TAB + WebUtility.HtmlEncode( desc.Substring( HTML_ENCODED_TAB.Length ) );
			}
			return WebUtility.HtmlEncode( desc );
		}

		private static string GetIconHTML()
		{
			// Returns a link element carrying the icon as a data URI, or an empty string when the
			// icon resource is missing.
			var iconStringBuilder = new StringBuilder();
			var base64Str = ImageToBase64( AUDIT_LOG_ICON_FILE_NAME );
			if( base64Str.Length > 0 )
			{
				iconStringBuilder.Append( "<link rel=\"icon\" type=\"image/x-icon\" href=\"data:image/x-icon;base64," );
				iconStringBuilder.Append( base64Str );
				iconStringBuilder.Append( "\">\r\n" );
			}

			return iconStringBuilder.ToString();
		}

		private static string GetBackgroundImageCss( string resource )
		{
			var cssBackgroundstringBuilder = new StringBuilder();
			// Encode the image in base64 for embedded HTML-CSS.
			var base64Str = ImageToBase64( resource );
			// Without the image no rule is returned, so the page falls back to the browser's
			// default body margin and font.
			if( base64Str.Length > 0 )
			{
				// Body formatting with background-image.
				cssBackgroundstringBuilder.AppendLine( "body" );
				cssBackgroundstringBuilder.AppendLine( "{" );
				cssBackgroundstringBuilder.Append( "background-image: url(\"data:image/png;base64," );
				cssBackgroundstringBuilder.Append( base64Str );
				cssBackgroundstringBuilder.AppendLine( "\");" );
				cssBackgroundstringBuilder.AppendLine( "background-repeat: repeat-y;" );
				// Offset the image using the header image sized for the default condition
				cssBackgroundstringBuilder.AppendLine( "background-position: 0px " + DEFAULT_LOGO_IMAGE_HEIGHT.ToString() + "px;" );
				cssBackgroundstringBuilder.AppendLine( "margin-top: 0;" );
				cssBackgroundstringBuilder.AppendLine( "font-family: \"Open Sans\", Helvetica, Arial, sans-serif;" );
				cssBackgroundstringBuilder.AppendLine( "}" );
			}

			return cssBackgroundstringBuilder.ToString();
		}

		private static string GetHeaderImgDivIdCSS( string resource )
		{
			// Fills the {0} slot of the header div rule; the StringBuilder itself is passed to
			// string.Format, which writes its text. With the continuation image, the image tiles
			// across the div, scaled to the div's height.
			var cssStringBuilder = new StringBuilder();
			var base64Str = ImageToBase64( resource );
			if( base64Str.Length > 0 )
			{
				cssStringBuilder.Append( "background-image: url(\"data:image/png;base64," );
				cssStringBuilder.Append( base64Str );
				cssStringBuilder.AppendLine( "\");" );

				cssStringBuilder.AppendLine( "background-repeat: repeat-x;" );
				cssStringBuilder.AppendLine( "background-size: auto 100%;" );
			}
			else
			{	// If the header continuation image isn't available make
				// the background color white so that the body image doesn't
				// show.
				cssStringBuilder.AppendLine( "background-color: white" + ";" );
			}

			return string.Format( CSS_HEADER_IMG_DIV_ID_FORMAT, cssStringBuilder );
		}

		private static string GetJavaScriptHtml()
		{
			// FixBackgroundImage moves the body watermark down to the rendered height of the
			// header image. It also sets the image width to the body width, capped at
			// IMAGE_MAX_WIDTH: a 600px-wide body gives a 600px image, while a 900px body gives
			// 725px.
			var scriptStringBuilder = new StringBuilder();
			scriptStringBuilder.AppendLine( "<script>" );
			scriptStringBuilder.AppendLine( "function FixBackgroundImage()" );
			scriptStringBuilder.AppendLine( "{" );
			scriptStringBuilder.Append("  document.body.style.backgroundPosition = (\"0px \" + document.getElementById(\"");
			scriptStringBuilder.AppendLine( LOG_HEADER_IMG_ID + "\").height + \"px\");" );
			// Emitting the constant as a JavaScript number makes C# and the script share the 725px
			// cap; the separate ";" line only ends that statement.
			scriptStringBuilder.AppendLine( "var MAX_WIDTH = " + IMAGE_MAX_WIDTH );
			scriptStringBuilder.AppendLine( ";" );
			scriptStringBuilder.AppendLine( "var targetWidth = document.body.clientWidth;" );
			scriptStringBuilder.AppendLine( "if(targetWidth > MAX_WIDTH)" );
			scriptStringBuilder.AppendLine( "{" );
			scriptStringBuilder.AppendLine( "targetWidth = MAX_WIDTH;" );
			scriptStringBuilder.AppendLine( "}" );
			scriptStringBuilder.Append( "document.getElementById(\"" + LOG_HEADER_IMG_ID );
			scriptStringBuilder.AppendLine( "\").style.width = (targetWidth + \"px\");" );
			scriptStringBuilder.AppendLine( "}" );
			scriptStringBuilder.AppendLine( "</script>" );

			return scriptStringBuilder.ToString();
		}


		/// <summary>
		/// Returns an embedded image as a Base64 string.
		/// </summary>
		/// <param name="resourceName">Resource name of the embedded image.</param>
		/// <returns>Embedded image as a Base64 string.</returns>
		private static string ImageToBase64( string resourceName )
		{
			// Looks up the manifest resource named "QueryTool.Images." plus the file name in this
			// assembly. A missing resource yields an empty string, which every caller checks by
			// length to skip its image. The using block disposes the stream on both paths.
			using (var stream = Assembly.GetExecutingAssembly()
					.GetManifestResourceStream("QueryTool.Images." + resourceName))
			{
				if (stream == null)
				{
					return "";
				}

				var bytes = new byte[stream.Length];
				stream.Read(bytes, 0, (int)stream.Length);

				return Convert.ToBase64String(bytes);
			}
		}
	}
}
