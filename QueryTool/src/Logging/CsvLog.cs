/*
 * Appends one disk-operation record as a single row of a CSV file, and writes a header row first
 * only when the file did not exist before the call. Create opens the file in append mode, then
 * WriteHeader and WriteRecord emit fields in matching order, so the two methods must stay in step
 * column by column. Repeated groups (CPUs, NICs, optical drives, hard drives, video and multimedia
 * cards, user fields) have fixed widths set by the Max constants. The header always writes that
 * many columns, and the record pads unused slots with empty strings and leaves out items past the
 * limit. Operations whose type name contains "Hardware" get "N/A" in every disk-specific column.
 */
using System.IO;
using System.Linq;
using System.Text;
using CsvHelper;
using QueryToolModels;

namespace QueryTool.Logging
{
    class CsvLog 
    {
        /// <summary>
        /// Slot counts for the repeated column groups. WriteHeader and WriteRecord both loop to
        /// these, so changing one widens or narrows both together. A header is only written for a
        /// new file, so appending to an older file after changing a count puts its rows out of line
        /// with that file's header.
        /// </summary>
        private const int MaxProcessors = 4;
        private const int MaxNetworkCards = 4;
        private const int MaxOpticalDrives = 4;
        private const int MaxHardDrives = 16;
        private const int MaxVideoCards = 2;
        private const int MaxMultimediaCards = 1;
        private const int MaxUserFields = 10;

        /// <summary>
        /// Opens, writes and closes the file in one call; each record is written out when the using
        /// blocks dispose the writers.
        /// </summary>
        public static void Create(DiskOperationLog operation, LogOptions options, string filename)
        {
            // Checked before the StreamWriter is created, because opening in append mode creates a
            // missing file, and a later check would always find it.
            var existed = File.Exists(filename);
            using (var sw = new StreamWriter(filename, true, Encoding.UTF8))
            using(var csv = new CsvWriter(sw))
            {
                // Only a new file gets the header; an existing file receives data rows only.
                if (!existed)
                {
                    WriteHeader(csv);
                }
                WriteRecord(csv, operation);
            }
        }

        /// <summary>
        /// Writes the column names in exactly the order WriteRecord fills them, then ends the row.
        /// Counted groups expand by number; for example, MaxProcessors = 4 yields "CPU 1" through
        /// "CPU 4".
        /// </summary>
        public static void WriteHeader(CsvWriter csv)
        {
            csv.WriteField("Computer ID");
            csv.WriteField("Kernel Version");
            csv.WriteField("Custom field");
            csv.WriteField("Date/Time");
            csv.WriteField("Drive #");
            csv.WriteField("Vendor");
            csv.WriteField("Drive Model");
            csv.WriteField("Drive Serial");
            csv.WriteField("Drive Size");
            csv.WriteField("Action Result");
            csv.WriteField("Action Duration");
            csv.WriteField("User name");
            csv.WriteField("Action");
            csv.WriteField("Number of wipes");
            csv.WriteField("Drive Errors");
            csv.WriteField("Dirty Sectors");
            csv.WriteField("Motherboard Vendor");
            csv.WriteField("Motherboard Product");
            for (var i = 1; i <= MaxProcessors; i++)
            {
                csv.WriteField($"CPU {i}");
            }
            csv.WriteField("RAM");
            for (var i = 1; i <= MaxNetworkCards; i++)
            {
                csv.WriteField($"NIC {i}");
            }
            for (var i = 1; i <= MaxOpticalDrives; i++)
            {
                csv.WriteField($"Optical Drive {i}");
            }
            for (var i = 1; i <= MaxHardDrives; i++)
            {
                csv.WriteField($"Hard Drive {i}");
            }
            for (var i = 1; i <= MaxVideoCards; i++)
            {
                csv.WriteField($"Video Card {i}");
            }
            for (var i = 1; i <= MaxMultimediaCards; i++)
            {
                csv.WriteField($"Multimedia Card {i}");
            }
            csv.WriteField("USB1 Ports");
            csv.WriteField("USB2 Ports");
            csv.WriteField("Motherboard Test");
            csv.WriteField("Processor Test");
            csv.WriteField("Memory Test");
            csv.WriteField("Display Test");
            csv.WriteField("Keyboard Test");
            csv.WriteField("Computer Vendor");
            csv.WriteField("Computer Model");
            csv.WriteField("Computer Serial");
            csv.WriteField("HPA Detected");
            csv.WriteField("HPA Removed");
            csv.WriteField("DCO Detected");
            csv.WriteField("DCO Removed");
            csv.WriteField("Secure Erase Passes");
            csv.WriteField("Secure Erase Enhanced Passes");
            // Each user-field slot makes two columns, value then name, so ten slots make twenty
            // columns, matching the value-then-name order in WriteRecord.
            for (var i = 1; i <= MaxUserFields; i++)
            {
                csv.WriteField($"user{i}");
                csv.WriteField($"user{i}-name");
            }
            csv.WriteField("Action Start Time");
            csv.WriteField("Action End Time");
            csv.WriteField("USB3 Ports");
            csv.WriteField("Wipe Pattern");
            csv.WriteField("SSD whitelist support level");
            csv.WriteField("Software Used");
            csv.WriteField("UUID");
            csv.WriteField("Job UUID");
            csv.WriteField("Pre-wipe test result");
            csv.WriteField("Pre-wipe test duration(seconds)");
            csv.WriteField("Pre-wipe test sectors read");
            csv.WriteField("Sanitize Crypto Erase Passes");
            csv.WriteField("Sanitize Block Erase Passes");
            csv.WriteField("Sanitize Overwrite Passes");
            csv.WriteField("Sectors Overwritten");
            csv.WriteField("Sectors Not Overwritten");
            csv.WriteField("Sectors Verified");
            csv.WriteField("DCO-Locked");
            csv.WriteField("NIST Method Type");
            csv.WriteField("AMAX Detected");
            csv.WriteField("AMAX Removed");
            csv.WriteField("OPAL Crypto Erase Passes");
            csv.NextRecord();
        }

        /// <summary>
        /// Writes one data row whose fields must line up one-to-one with WriteHeader. Each of the
        /// three Hardware checks writes the same count in either branch (12, 6 and 11 fields), so
        /// every column after them stays aligned.
        /// </summary>
        public static void WriteRecord(CsvWriter csv, DiskOperationLog operation)
        {
            csv.WriteField(operation.CustomComputerId);
            csv.WriteField(operation.Kernel);
            csv.WriteField(operation.CustomField);
            // Short form: day-month-year and 24-hour time without seconds. The long start and end
            // times are written near the end of the row.
            csv.WriteField(operation.StartTime.ToString("dd-MM-yyyy HH:mm"));

            var hd = operation.HardDisk;

            // A type name containing "Hardware" (a case-sensitive substring match) gets "N/A" in
            // all twelve drive and action columns. hd is still dereferenced below for its
            // Computer, so HardDisk must be set in both cases.
            if (operation.DiskOperationType.Name.Contains("Hardware"))
            {
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
            }
            else
            {
                csv.WriteField(hd.SystemIndex);
                csv.WriteField(hd.Vendor);
                csv.WriteField(hd.Product);
                csv.WriteField(hd.Serial);
                // Converts with a factor of 1000, so a 2 GB disk is written as "2000 MB".
                csv.WriteField($"{hd.Gigabytes * 1000f} MB");
                csv.WriteField(operation.Success ? "Success" : "Failure");
                csv.WriteField(operation.Duration.ToString());
                csv.WriteField(operation.Username);
                csv.WriteField(operation.DiskOperationType.Name);
                csv.WriteField(operation.NumPasses);
                csv.WriteField(operation.Errors);
                csv.WriteField(operation.DirtySectors);
            }

            var computer = hd.Computer;
            // Reattaches the computer when ConnectedToSession reports false. This happens before
            // any of its collections (Cpus, Nics, HardDisks and so on) are read below.
            if (!computer.ConnectedToSession())
            {
                computer.Reattach();
            }

            csv.WriteField(computer.MotherboardVendor);
            csv.WriteField(computer.MotherboardModel);
            // Each slot loop writes exactly the Max count of cells: one per item present, then
            // empty strings. For example, two CPUs give two filled cells and two empty ones, and a
            // fifth CPU would not be written.
            for (var i = 0; i < MaxProcessors; i++)
            {
                if (computer.Cpus.Count > i)
                {
                    var cpu = computer.Cpus[i];
                    csv.WriteField($"{cpu.Name}, Speed: {cpu.Speed}, Cores: {cpu.NumCores}, L1 Cache: {cpu.L1Cache}, L2 Cache: {cpu.L2Cache}");
                }
                else
                {
                    csv.WriteField("");
                }
            }
            // Only the first memory entry is reported; the header has a single RAM column.
            if (computer.MemoryDetailsList.Count > 0)
            {
                var memory = computer.MemoryDetailsList[0];
                csv.WriteField($"{memory.Capacity}, Memory banks: {memory.MemoryBanks}, {memory.Description}");
            }
            else
            {
                csv.WriteField("");
            }
            for (var i = 0; i < MaxNetworkCards; i++)
            {
                if (computer.Nics.Count > i)
                {
                    var nic = computer.Nics[i];
                    csv.WriteField($"Vendor: {nic.Vendor}, Product: {nic.Product}, MAC Address: {nic.Serial}");
                }
                else
                {
                    csv.WriteField("");
                }
            }
            for (var i = 0; i < MaxOpticalDrives; i++)
            {
                if (computer.OpticalDrives.Count > i)
                {
                    OpticalDrive optical = computer.OpticalDrives[i];
                    csv.WriteField(optical.Product);
                }
                else
                {
                    csv.WriteField("");
                }
            }
            // Lists up to sixteen of the computer's disks, which may include disks other than the
            // one this operation ran on.
            for (var i = 0; i < MaxHardDrives; i++)
            {
                if (computer.HardDisks.Count > i)
                {
                    var hardDrive = computer.HardDisks[i];
                    csv.WriteField($"{hardDrive.Vendor}, Product: {hardDrive.Product}, Serial: {hardDrive.Serial}, Size: {hardDrive.Gigabytes} GB");
                }
                else
                {
                    csv.WriteField("");
                }
            }
            for (var i = 0; i < MaxVideoCards; i++)
            {
                if (computer.VideoCards.Count > i)
                {
                    var video = computer.VideoCards[i];
                    csv.WriteField($"Vendor: {video.Vendor}, Product: {video.Product}");
                }
                else
                {
                    csv.WriteField("");
                }
            }
            for (var i = 0; i < MaxMultimediaCards; i++)
            {
                if (computer.MultimediaCards.Count > i)
                {
                    var multimedia = computer.MultimediaCards[i];
                    csv.WriteField($"Vendor: {multimedia.Vendor}, Product: {multimedia.Product}");
                }
                else
                {
                    csv.WriteField("");
                }
            }
            csv.WriteField(computer.UsbPorts);
            csv.WriteField(computer.Usb2Ports);
            // The five test columns (motherboard, processor, memory, display, keyboard) always
            // receive the constant "Pass".
            csv.WriteField("Pass");
            csv.WriteField("Pass");
            csv.WriteField("Pass");
            csv.WriteField("Pass");
            csv.WriteField("Pass");

            csv.WriteField(computer.Vendor);
            csv.WriteField(computer.Model);
            csv.WriteField(computer.ComputerSerial);

            // Six columns: HPA and DCO detected/removed as 1 or 0, then the two secure-erase pass
            // columns.
            if (operation.DiskOperationType.Name.Contains("Hardware"))
            {
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
            }
            else
            {
                csv.WriteField(operation.HpaFound ? 1 : 0);
                csv.WriteField(operation.HpaRemoved ? 1 : 0);
                csv.WriteField(operation.DcoFound ? 1 : 0);
                csv.WriteField(operation.DcoRemoved ? 1 : 0);
                csv.WriteField(0);
                csv.WriteField(operation.SecureErasePasses);
            }

            var jobFields = operation.JobFields;
            for (var i = 0; i < MaxUserFields; i++)
            {
                // Slots beyond the job's field count get two empty cells; fields past the tenth
                // are not written.
                if (jobFields.Count > i)
                {
                    JobUserFields field = jobFields[i];
                    csv.WriteField(field.FieldValue);
                    csv.WriteField(field.FieldName);
                }
                else
                {
                    csv.WriteField("");
                    csv.WriteField("");
                }
            }

            // Long form with the weekday and month names from the current culture. The backslashes
            // make "at" literal text rather than format characters; t alone is the AM/PM
            // designator.
            csv.WriteField(operation.StartTime.ToString(@"dddd, dd MMMM yyyy \a\t HH:mm:ss"));
            csv.WriteField(operation.EndTime.ToString(@"dddd, dd MMMM yyyy \a\t HH:mm:ss"));
            csv.WriteField(computer.Usb3Ports);
            csv.WriteField(operation.PatternName);

            csv.WriteField(operation.SSDSuportLevel);
            csv.WriteField(operation.Tool);
            csv.WriteField(operation.UUID);
            csv.WriteField(operation.JobUUID);

            //pre-wipe test
            var preTest = operation.PreTestLog;
            // Without a pre-wipe test log, the three columns get "Undefined", 0 and 0 so the row
            // keeps its width.
            if (preTest != null)
            {
                csv.WriteField(preTest.OperationStatus.Name);
                csv.WriteField(preTest.DurationSeconds);
                csv.WriteField(preTest.SectorsRead);
            } else {
                csv.WriteField("Undefined");
                csv.WriteField(0);
                csv.WriteField(0);
            }


            // Eleven columns: the three sanitize pass counts, three sector counts, DCO-locked,
            // NIST method, AMAX detected/removed and OPAL passes.
            if (operation.DiskOperationType.Name.Contains("Hardware"))
            {
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
                csv.WriteField("N/A");
            }
            else
            {
                csv.WriteField(operation.SanitizeDeviceCryptoErasePasses);
                csv.WriteField(operation.SanitizeDeviceBlockErasePasses);
                csv.WriteField(operation.SanitizeDeviceOverwritePasses);
                csv.WriteField(operation.SectorsOverwritten);
                csv.WriteField(operation.SectorsNotOverwritten);
                csv.WriteField(operation.SectorsVerified);
                csv.WriteField(operation.DcoLocked ? 1 : 0);
                csv.WriteField(operation.NISTMethodType.Method);

                csv.WriteField(operation.AmaxFound ? 1 : 0);
                csv.WriteField(operation.AmaxRemoved ? 1 : 0);
                csv.WriteField(operation.OpalCryptoErasePasses);
            }

            // Ends the row; the next Create call on the same file appends its row below this one.
            csv.NextRecord();
        }

    }
}
