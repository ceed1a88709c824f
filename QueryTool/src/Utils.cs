/*
 * Shared helpers for wipe-pattern names, version parsing, file-dialog filters and NHibernate
 * criteria built from typed text. SplitOnDetectedDelimiter feeds the string overload of Filter,
 * which turns that text into an IN or contains restriction. HasPermissionsTo probes the database
 * with a one-row query, and OrDefault substitutes a placeholder for blank strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NHibernate.Criterion;
using Castle.ActiveRecord;
using QueryToolModels;

using LogOptions = QueryTool.Logging.LogOptions;
namespace QueryTool
{
    public static class Utils
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so several spellings of one pattern are listed;
        /// any name not listed, including a different casing such as "single overwrite", returns 0.
        /// </summary>
        public static byte GetPassesFromName(string patternName)
        {
            switch (patternName)
            {
                case "Standard overwrite":
                case "Single Overwrite (Recommended)":
                case "Single overwrite":
                case "HMG IS5 - Baseline":
                case "HMG IS5 Baseline":
                case "GOST P50739-95 version 2":
                case "NIST 800-88r1":
                    return 1;
                case "SecureErase + 1 / NNSA NAP 14.1-C":
                case "Smart SSD":
                case "BSI-2011-VS":
                case "SSD Smarter wipe":
                    return 2;
                case "DoD 5220.22-M - 3 Pass":
                case "DOD 5220.22-M (3 Pass)":
                case "HMG IS5 - Enhanced":
                case "AR380-19":
                case "AFSSI 5020":
                case "NAVSO P-5239-26":
                case "NCSC-TG-025":
                case "DSD ACSI-33 (X0-PD)":
                case "Canadian CSEC ITSG-06":
                case "SSD Smart wipe":
                    return 3;
                case "DoD 5220.22-M - 7 Pass":
                case "DOD 5220.22-M (7 Pass)":
                case "Canadian OPS-II":
                case "German VSITR":
                    return 7;
                case "AFSSI 8580":
                    return 18;
                default:
                    return 0;
            }
        }


        /// <summary>
        /// Codes run '1' to '9', 'A' to 'I', then 'N', 'O', 'Y' and 'Z'; letters are
        /// case-sensitive, and any other character, such as 'a', returns a pair of empty strings.
        /// </summary>
        public static (string wipePatternName, string wipePatternNameShortened) GetWipePatternNameFromIndex(char wipePatternIndex)
        {

            switch (wipePatternIndex)
            {
                case '1':
                    return ("Single Overwrite", "Single Overwrite");
                case '2':
                    return ("Department of Defense 5220.22-M - 3 Pass", "DoD 5220.22-M - 3 Pass");
                case '3':
                    return ("Department of Defense 5220.22-M - 7 Pass", "DoD 5220.22-M - 7 Pass");
                case '4':
                    return ("HMG Infosec Standard #5 - Baseline", "HMG IS5 - Baseline");
                case '5':
                    return ("HMG Infosec Standard #5 - Enhanced", "HMG IS5 - Enhanced");
                case '6':
                    return ("Canadian RCMP TSSIT OPS-II Standard Wipe", "Canadian OPS-II");
                case '7':
                    return ("U.S. Army AR380-19", "AR380-19");
                case '8':
                    return ("U.S. Air Force System Security Instructions 5020", "AFSSI 5020");
                case '9':
                    return ("German VSITR Standard", "German VSITR");
                case 'A':
                    return ("Navy Staff Office Publication (NAVSO P-5239-26)", "NAVSO P-5239-26");
                case 'B':
                    return ("The National Computer Security Center (NCSC-TG-025)", "NCSC-TG-025");
                case 'C':
                    return ("Russian Standard, GOST P50739-95 Version 2", "GOST P50739-95 version 2");
                case 'D':
                    return ("Australian Defense Signals Directorate ACSI-33 (X0-PD)", "ADSD ACSI-33 (X0-PD)");
                case 'E':
                    return ("SecureErase + 1 overwrite with verify or NNSA NAP 14.1-C", "SecureErase + 1 / NNSA NAP 14.1-C");
                case 'F':
                    return ("Canadian CSEC ITSG-06", "Canadian CSEC ITSG-06");
                case 'G':
                    return ("U.S. Air Force System Security Instructions 8580", "AFSSI 8580");
                case 'H':
                    return ("BSI-2011-VS", "BSI-2011-VS");
                case 'I':
                    return ("SSD Smart Wipe", "SSD Smart Wipe");
                case 'N':
                    return ("NIST 800 - 88r1(recommended)", "NIST 800-88r1");
                case 'O':
                    return ("NIST 800-88r1 - 3 Pass", "NIST 800-88r1 - 3 Pass");
                case 'Y':
                    return ("Hardware Inventory only - NO WIPE", "Hardware Inventory only - NO WIPE");
                case 'Z':
                    return ("Custom overwrite pattern", "Custom overwrite pattern");
                default:
                    return ("", "");

            }


        }

        public static Version GetVersionStringAsVersion(string versionString)
        {

            // Removing "64-bit" first stops its digits from being read as the version: "Tool
            // 64-bit 3.1" becomes "Tool  3.1" and parses as 3.1.0 rather than 64.
            if (versionString.Contains("64-bit"))
                versionString = versionString.Replace("64-bit", "");

            // Only the first run of digits and dots that follows a space is used, so "Windows 10
            // Pro 10.0.19041" yields 10.0.0.
            var match = Regex.Match(versionString, @" ([0-9.]+)");

            if (match.Success)
            {

                int major = 0;
                int minor = 0;
                int build = 0;

                // Trim drops the leading space the pattern captures; pieces past the third are
                // ignored and missing ones stay 0.
                var versionSplit = match.Value.Trim().Split('.');

                if (versionSplit.Length >= 1)
                    major = Convert.ToInt32(versionSplit[0]);

                if (versionSplit.Length >= 2)
                    minor = Convert.ToInt32(versionSplit[1]);

                if (versionSplit.Length >= 3)
                    build = Convert.ToInt32(versionSplit[2]);

                return new Version(major, minor, build);
            }
            // With no space-preceded number, the parameterless Version, 0.0, is returned.
            return new Version();




        }

        /// <summary>
        /// Builds a file-dialog filter of alternating name and pattern entries: one option named
        /// "Text" with Extension ".txt" gives "Text|*.txt", two give "Text|*.txt|Csv|*.csv", and an
        /// empty list gives an empty string. The extension is appended straight after "*", so it
        /// needs its own dot.
        /// </summary>
        public static string MakeLogOptionsFilter(List<LogOptions> options)
        {

            string filter = "";

            foreach (var option in options)
            {

                if (filter.Length > 0)
                    filter += "|";

                filter += string.Join("|", new string[] { option.Name, "*" + option.Extension });


            }
            return filter;
        }


        /// <summary>
        /// Counts every delimiter across all lines and splits each line on whichever occurs most;
        /// with no delimiter present the lines themselves are returned. Example: "a;b;c,d" counts
        /// ';' 2 and ',' 1, giving "a", "b", "c,d".
        /// </summary>
        public static List<string> SplitOnDetectedDelimiter(string input, IEnumerable<char> delimiters = null)
        {
            delimiters = delimiters ?? new[] { ',', ':', ';', '\t' };

            // Empty entries are dropped, so blank lines and the gap inside "\r\n" produce no
            // pieces.
            IEnumerable<string> lines = input.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            var frequency = new Dictionary<char, int>();
            // Dictionary.Add throws on a repeated character, so the delimiter list must not
            // contain duplicates.
            delimiters.ToList().ForEach(
                delimiter => frequency.Add(delimiter, 0)
            );

            // Iterates over a copied list of entries so that counts can be written back into the
            // dictionary inside the loop.
            frequency.ToList().ForEach(
                delimiter => frequency[delimiter.Key] = lines.Sum(line => line.Count(p => p == delimiter.Key))
            );

            // OrderByDescending is stable, so on a tie the delimiter listed first wins: a comma
            // beats a semicolon with equal counts. An empty delimiter list makes First throw.
            var bestMatch = frequency.OrderByDescending(x => x.Value).First();
            if (bestMatch.Value > 0)
            {
                var pieces = new List<string>();
                // Pieces are not trimmed, so "a, b" yields "a" and " b".
                lines.ToList().ForEach(line => pieces.AddRange(line.Split(new char[] { bestMatch.Key }, StringSplitOptions.RemoveEmptyEntries)));
                return pieces;
            }
            return lines.ToList();
        }






        /// <summary>
        /// Several pieces become an exact IN match. A single piece becomes a case-insensitive
        /// contains match. A value made only of delimiters or line breaks yields no pieces and
        /// adds no restriction.
        /// </summary>
        public static void Filter(this DetachedCriteria criteria, string propertyName, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {

                // Pieces are passed on as split, spaces included, so "x, y" makes the IN list "x"
                // and " y".
                var split = SplitOnDetectedDelimiter(value);
                if (split.Count > 1)
                {
                    criteria.Add(Restrictions.In(propertyName, split));
                }
                else if (split.Count == 1)
                {
                    criteria.Add(new InsensitiveLikeExpression(propertyName, split.First(), MatchMode.Anywhere));
                }


            }
        }


        /// <summary>
        /// A null value adds no restriction; otherwise the property must equal the value exactly.
        /// </summary>
        public static void Filter(this DetachedCriteria criteria, string propertyName, int? value)
        {
            if (value != null)
                criteria.Add(Restrictions.Eq(propertyName, value.Value));
        }



        /// <summary>
        /// Asks for at most one row of T (offset 0, limit 1) and reports whether the query ran; any
        /// exception, whatever its cause, gives false.
        /// </summary>
        public static bool HasPermissionsTo<T>() where T : WcModel<T>
        {
            try
            {
                var criteria = DetachedCriteria.For<T>();
                ActiveRecordMediator<T>.SlicedFindAll(0, 1, criteria);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Only null or empty counts as missing; a whitespace-only string such as " " is returned
        /// unchanged.
        /// </summary>
        public static string OrDefault(this string str, string def = "Unavailable")
        {

            if (!string.IsNullOrEmpty(str))
            {
                return str;

            }
            return def;
        }
    }
}
