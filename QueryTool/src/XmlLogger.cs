/*
 * Writes an XML report file from a stored operation record, with one public Create overload each
 * for a disk operation, an Android wipe and an iOS wipe. Each overload adds a UTF-8 declaration
 * and a root element to the shared document field, builds its elements under that root, and ends
 * by saving the document to the given filename. The disk overload may first add a hardware
 * inventory of the operation's computer, governed by LogOptions.Hardware and the tool version. It
 * then adds a Jobs section with one Operation element per log record, either the given record or
 * every record sharing its JobUUID. The private helpers build text elements, SMART entries and the
 * grouped hardware-test element for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Castle.ActiveRecord;
using NHibernate.Criterion;
using QueryToolModels;
using QueryTool.Logging;
namespace QueryTool {
  /// <summary>
  /// Every element is created through the document field, so each node belongs to that one document
  /// and can be appended anywhere in its tree before the final Save.
  /// </summary>
  class XmlLogger {
    /// <summary>
    /// Each Create call appends a declaration and a root element to this document, and an
    /// XmlDocument takes only one of each, so one instance can produce one report.
    /// </summary>
    private XmlDocument document = new XmlDocument();

    /// <summary>
    /// Makes a detached element owned by the document; nothing appears in the output until a caller
    /// appends it to a node that is in the tree or becomes part of it later.
    /// </summary>
    private XmlElement CreateElement(string name, String text) {
      XmlElement ele = document.CreateElement(name);
      // Null or empty text leaves the element without content, so it is saved as an empty element
      // such as <Notes />. Containers are created by passing "" for this reason, and missing field
      // values still produce their tag rather than being dropped.
      if (text != null && text.Length > 0)
        ele.InnerText = text;
      return ele;
    }

    /// <summary>
    /// Builds one SMARTAttribute element with ten children in fixed order, ID through RawValue.
    /// Only SmartId is converted with ToString; the rest are passed as strings, so an empty value
    /// yields an empty child, not a missing one.
    /// </summary>
    private XmlElement GetSMARTAttribute(SmartInfo info) {
      XmlElement att = CreateElement("SMARTAttribute", "");
      att.AppendChild(CreateElement("ID", info.SmartId.ToString()));
      att.AppendChild(CreateElement("Name", info.Name));
      att.AppendChild(CreateElement("Flag", info.Flags));
      att.AppendChild(CreateElement("Value", info.Value));
      att.AppendChild(CreateElement("Worst", info.Worst));
      att.AppendChild(CreateElement("Threshold", info.Threshold));
      att.AppendChild(CreateElement("Type", info.Type));
      att.AppendChild(CreateElement("Updated", info.Updated));
      att.AppendChild(CreateElement("WhenFailed", info.WhenFailed));
      att.AppendChild(CreateElement("RawValue", info.RawValue));
      return att;
    }

    /// <summary>
    /// Groups the test's sub-tests by their Type and nests them three levels deep: HardwareTest,
    /// then one element per type, then one element per sub-test holding Result and Notes. The group
    /// lists are filled before any XML is built, so sub-tests of one type end up together even when
    /// they are interleaved in test.SubTests.
    /// </summary>
    private XmlElement FormatHardwareTest(HardwareTest test) {
      Dictionary<string, List<Tuple<string, string, string>>> subTestsByType = new Dictionary<string, List<Tuple<string, string, string>>>();
      foreach (HardwareSubTest subTest in test.SubTests) {
        if (!subTestsByType.ContainsKey(subTest.Type)) subTestsByType[subTest.Type] = new List<Tuple<string, string, string>>();
        // The name becomes an element name, so spaces are removed: a sub-test named "Memory Check"
        // becomes <MemoryCheck>. Type is used unchanged as an element name and therefore must
        // already be a valid XML name, or XmlDocument.CreateElement throws an XmlException. Two
        // sub-tests with the same name and type produce two sibling elements with the same tag.
        subTestsByType[subTest.Type].Add(new Tuple<string, string, string>(subTest.Name.Replace(" ", ""), subTest.Result, subTest.Notes));
      }

      XmlElement testEle = CreateElement("HardwareTest", "");
      foreach (KeyValuePair<string, List<Tuple<string, string, string>>> pair in subTestsByType) {
        if (pair.Value.Count > 0) {
          XmlElement typeEle = CreateElement(pair.Key, "");
          foreach (Tuple<string, string, string> detail in pair.Value) {
            XmlElement detailEle = CreateElement(detail.Item1, "");
            detailEle.AppendChild(CreateElement("Result", detail.Item2));
            detailEle.AppendChild(CreateElement("Notes", detail.Item3));
            typeEle.AppendChild(detailEle);
          }
          testEle.AppendChild(typeEle);
        }
      }
      return testEle;
    }

    /// <summary>
    /// Writes the report for one disk operation. The sections are built in order: the Report
    /// element with product, kernel and group identifiers, an optional HardwareTest and Hardware
    /// inventory, then Jobs with a single Job holding the job-level fields and the Operation
    /// elements. The isWindows flag both gates the hardware section by tool version and leaves
    /// fields out of each generic Operation.
    /// </summary>
    public void Create(DiskOperationLog operation, LogOptions options, string filename) {

      // String.Contains is an ordinal, case-sensitive match, so only a Tool string containing
      // "Windows" with that exact casing selects the Windows handling.
      bool isWindows = operation.Tool.Contains("Windows");

      if (isWindows) {
        // For a Windows tool whose parsed version sorts below 1.9.3, for example 1.9.2 or 1.8.10,
        // Hardware on the options argument is set to None, and the whole Hardware section,
        // including HardwareTest, is skipped. Later versions keep the requested level.
        System.Version WindowsHwCmpEleRevision = new Version(1, 9, 3);
        if (Utils.GetVersionStringAsVersion(operation.Tool).CompareTo(WindowsHwCmpEleRevision) < 0)
          options.Hardware = HardwareDetails.None;
      }

      // The declaration is appended before the root element, the position XmlDocument requires for
      // a declaration node; it writes version 1.0 and UTF-8 with no standalone attribute.
      XmlDeclaration declar = document.CreateXmlDeclaration("1.0", "UTF-8", null);
      document.AppendChild(declar);

      XmlElement reports = document.CreateElement("Reports");
      document.AppendChild(reports);

      // The Report element stays detached while it is filled and is attached to Reports only just
      // before saving.
      XmlElement report = document.CreateElement("Report");
      report.SetAttribute("Product", operation.Tool);
      report.AppendChild(CreateElement("KernelVersion", operation.Kernel));
      report.AppendChild(CreateElement("GroupUUID", operation.GroupUUID));

      // The comparison uses the enum's underlying values, so any level above None enables the
      // section; the NoDisks level still builds everything except the Devices list.
      if (options.Hardware > HardwareDetails.None) {
        Computer computer = operation.HardDisk.Computer;
        // Reattach runs only when the computer is not connected to the session, before any of its
        // collections are read.
        if (!computer.ConnectedToSession())
          computer.Reattach();

        if (computer.HardwareTests.Count > 0) {
          HardwareTest test = null;
          // Picks the test whose TestTime lies strictly within 180 seconds either side of the
          // operation's StartTime. When several qualify, the last one in the list wins because
          // test keeps being overwritten. With a start of 10:00:00, tests at 09:58:00 (diff -120)
          // and 10:02:30 (diff 150) both match and the second is used, while one at 10:03:00 (diff
          // 180) does not match.
          foreach (HardwareTest hardwareTest in computer.HardwareTests) {
            double diff = (hardwareTest.TestTime - operation.StartTime).TotalSeconds;
            if (diff > -180 && diff < 180)
              test = hardwareTest;
          }
          // When no test is close enough in time, the last test in the collection is used instead,
          // so a HardwareTest element is written whenever the computer has any tests.
          if (test == null)
            test = computer.HardwareTests.Last();
          report.AppendChild(FormatHardwareTest(test));
        }

        XmlElement hardware = CreateElement("Hardware", "");
        // Each text field is passed through OrDefault with "Unavailable" as its fallback argument;
        // the numeric counts further down are written with ToString instead.
        hardware.AppendChild(CreateElement("ComputerVendor", computer.Vendor.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("ComputerModel", computer.Model.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("ComputerSerial", computer.ComputerSerial.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("MotherboardVendor", computer.MotherboardVendor.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("MotherboardModel", computer.MotherboardModel.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("MotherboardAssetTag", computer.MotherboardAssetTag.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("MotherboardSerial", computer.MotherboardSerial.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("MotherboardVersion", computer.MotherboardVersion.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("AssetTag", computer.AssetTag.OrDefault("Unavailable")));
        hardware.AppendChild(CreateElement("ChassisType", computer.Chassis.OrDefault("Unavailable")));
        // The TPM element is written only when a TPM type is recorded; its Index attribute carries
        // the type's Id and its text the type's Name.
        if (computer.TpmType != null) {
          XmlElement tpm = CreateElement("TPM", "");
          tpm.SetAttribute("Index", computer.TpmType.Id.ToString());
          tpm.InnerText = computer.TpmType.Name;
          hardware.AppendChild(tpm);
        }

        //Processor(s)
        XmlElement pros = CreateElement("Processors", "");
        // Processors and, below, RAM are always appended, even when empty, whereas the later
        // device lists are added only when they have entries.
        foreach (Cpu pro in computer.Cpus) {
          XmlElement p = CreateElement("Processor", "");
          p.AppendChild(CreateElement("Vendor", pro.Vendor.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("Name", pro.Name.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("Speed", pro.Speed.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("ID", pro.CPUIdent.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("NumCores", pro.NumCores.ToString()));
          p.AppendChild(CreateElement("NumThreads", pro.NumThreads.ToString()));
          p.AppendChild(CreateElement("L1Cache", pro.L1Cache.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("L2Cache", pro.L2Cache.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("L3Cache", pro.L3Cache.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("Family", pro.Family.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("Serial", pro.Serial.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("AssetTag", pro.AssetTag.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("MaxSpeed", pro.MaxSpeed.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("Voltage", pro.Voltage.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("Signature", pro.Signature.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("Characteristics", pro.Characteristics.OrDefault("Unavailable")));
          p.AppendChild(CreateElement("Flags", pro.Flags.OrDefault("Unavailable")));
          pros.AppendChild(p);
        }
        hardware.AppendChild(pros);

        //Ram
        XmlElement rams = CreateElement("RAM", "");
        foreach (MemorySticks ram in computer.MemorySticksList) {
          XmlElement r = CreateElement("Stick", "");
          // The stick's Vendor is written as is, without the "Unavailable" fallback, so an empty
          // vendor gives an empty element.
          r.AppendChild(CreateElement("Vendor", ram.Vendor));
          r.AppendChild(CreateElement("Capacity", ram.Capacity.OrDefault("Unavailable")));
          r.AppendChild(CreateElement("Speed", ram.Speed.OrDefault("Unavailable")));
          r.AppendChild(CreateElement("FormFactor", ram.FormFactor.OrDefault("Unavailable")));
          r.AppendChild(CreateElement("Type", ram.Type.OrDefault("Unavailable")));
          r.AppendChild(CreateElement("TypeDetail", ram.TypeDetail.OrDefault("Unavailable")));
          r.AppendChild(CreateElement("SerialNumber", ram.SerialNumber.OrDefault("Unavailable")));
          r.AppendChild(CreateElement("AssetTag", ram.AssetTag.OrDefault("Unavailable")));
          r.AppendChild(CreateElement("PartNumber", ram.PartNumber.OrDefault("Unavailable")));
          rams.AppendChild(r);
        }
        // Only the first MemoryDetailsList entry is read. Its bank count is written only when
        // positive and its description only when non-empty, and both go into the RAM element after
        // the sticks.
        if (computer.MemoryDetailsList.Count > 0) {
          if (computer.MemoryDetailsList[0].MemoryBanks > 0)
            rams.AppendChild(CreateElement("MemoryBanks", Convert.ToString(computer.MemoryDetailsList[0].MemoryBanks)));
          if (computer.MemoryDetailsList[0].Description.Length > 0)
            rams.AppendChild(CreateElement("Description", computer.MemoryDetailsList[0].Description));
        }
        // TotalCapacity comes from the computer's Memory string and is left out when that string
        // is empty.
        if (computer.Memory.Length > 0)
          rams.AppendChild(CreateElement("TotalCapacity", computer.Memory));
        hardware.AppendChild(rams);

        //NIC
        if (computer.Nics.Count > 0) {
          // From here on the rams variable is reused for each optional section; each section is a
          // fresh element appended to hardware before the variable is reassigned, so earlier
          // sections are not affected.
          rams = CreateElement("NICs", "");
          foreach (Nic nic in computer.Nics) {
            XmlElement r = CreateElement("NIC", "");
            r.AppendChild(CreateElement("Vendor", nic.Vendor.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Product", nic.Product.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("MACAddress", nic.Serial.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Speed", nic.Speed.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("PciId", nic.PciId.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Interface", nic.Interface.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Capabilities", nic.Capabilities.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Configuration", nic.Configuration.OrDefault("Unavailable")));
            rams.AppendChild(r);
          }
          hardware.AppendChild(rams);
        }

        //OpticalDrives
        if (computer.OpticalDrives.Count > 0) {
          rams = CreateElement("OpticalDrives", "");
          foreach (OpticalDrive optical in computer.OpticalDrives) {
            XmlElement r = CreateElement("OpticalDrive", "");
            r.AppendChild(CreateElement("Vendor", optical.Vendor.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Description", optical.Description.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Product", optical.Product.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Capabilities", optical.Capabilities.OrDefault("Unavailable")));
            rams.AppendChild(r);
          }
          hardware.AppendChild(rams);
        }

        //Disks
        if (options.Hardware != HardwareDetails.NoDisks) {
          // Devices is built for every Hardware level above None except NoDisks.
          rams = CreateElement("Devices", "");
          // Reattach is called here without the connection check used above, before HardDisks is
          // enumerated.
          computer.Reattach();
          foreach (HardDisk disk in computer.HardDisks) {
            // Disks whose Vendor starts with "FAKE_" are left out of the Devices list entirely.
            if (!disk.Vendor.StartsWith("FAKE_")) {
              XmlElement r = CreateElement("Device", "");
              r.AppendChild(CreateElement("Vendor", disk.Vendor.OrDefault("Unavailable")));
              r.AppendChild(CreateElement("Product", disk.Product.OrDefault("Unavailable")));
              r.AppendChild(CreateElement("Serial", disk.Serial.OrDefault("Unavailable")));
              r.AppendChild(CreateElement("Firmware", disk.Firmware.OrDefault("Unavailable")));
              r.AppendChild(CreateElement("Gigabytes", Convert.ToString(disk.Gigabytes)));
              r.AppendChild(CreateElement("Bytes", disk.Bytes.ToString()));
              r.AppendChild(CreateElement("SectorSize", disk.SectorSize.ToString()));
              r.AppendChild(CreateElement("LogicalSectorSize", disk.LogicalSectorSize.ToString()));
              r.AppendChild(CreateElement("IsSSD", disk.IsSSD ? "Yes" : "No"));
              r.AppendChild(CreateElement("DriveMediaType", disk.DriveMediaType.OrDefault("Unavailable")));
              // EUI64 is added only for a DriveMediaType of exactly "NVME" with a non-empty EUI64,
              // and is placed between DriveMediaType and Interface.
              if (disk.DriveMediaType == "NVME" && disk.EUI64.Length > 0)
                r.AppendChild(CreateElement("EUI64", disk.EUI64));
              r.AppendChild(CreateElement("Interface", disk.Interface.OrDefault("Unavailable")));
              r.AppendChild(CreateElement("TrimType", disk.TrimType.OrDefault("Unavailable")));
              r.AppendChild(CreateElement("PSID", disk.PSID.OrDefault("Unavailable")));
              r.AppendChild(CreateElement("WWID", disk.WWID.OrDefault("Unavailable")));

              //RAID disk(s)
              if (disk.RaidDisks.Count > 0) {
                // A RaidDrives element with one RaidDrive per member is nested inside the disk's
                // Device element only when the disk lists RAID members; member fields are written
                // without the "Unavailable" fallback.
                int diskCount = 0;
                XmlElement rd = CreateElement("RaidDrives", "");
                foreach (RaidDisk raidDisk in disk.RaidDisks) {
                  diskCount++;
                  XmlElement node = CreateElement("RaidDrive", "");
                  node.AppendChild(CreateElement("Location", raidDisk.Location));
                  node.AppendChild(CreateElement("Vendor", raidDisk.Vendor));
                  node.AppendChild(CreateElement("Product", raidDisk.Product));
                  node.AppendChild(CreateElement("Serial", raidDisk.Serial));
                  node.AppendChild(CreateElement("Gigabytes", raidDisk.Gigabytes.ToString()));
                  rd.AppendChild(node);
                }
                r.AppendChild(rd);
              }

              rams.AppendChild(r);
            }
          }
          hardware.AppendChild(rams);
        }

        //Display
        if (computer.VideoCards.Count > 0) {
          rams = CreateElement("DisplayAdapters", "");
          foreach (VideoCard card in computer.VideoCards) {
            XmlElement r = CreateElement("DisplayAdapter", "");
            r.AppendChild(CreateElement("Vendor", card.Vendor.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Product", card.Product.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("PciId", card.PciId.OrDefault("Unavailable")));
            rams.AppendChild(r);
          }
          hardware.AppendChild(rams);
        }

        //Multimedia
        if (computer.MultimediaCards.Count > 0) {
          rams = CreateElement("MultimediaCards", "");
          foreach (MultimediaCard card in computer.MultimediaCards) {
            XmlElement r = CreateElement("MultimediaCard", "");
            r.AppendChild(CreateElement("Vendor", card.Vendor.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Product", card.Product.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("PciId", card.PciId.OrDefault("Unavailable")));
            rams.AppendChild(r);
          }
          hardware.AppendChild(rams);
        }

        //Battery
        if (computer.Batteries.Count > 0) {
          // batteryCount numbers the Battery elements from 0 in enumeration order, so the first
          // battery gets index="0" and the second index="1"; the counter is bumped after the
          // element is built.
          int batteryCount = 0;
          rams = CreateElement("Batteries", "");
          foreach (Battery battery in computer.Batteries) {
            XmlElement child = CreateElement("Battery", "");
            child.SetAttribute("index", batteryCount.ToString());
            child.AppendChild(CreateElement("Vendor", battery.Vendor.OrDefault("Unavailable")));
            child.AppendChild(CreateElement("Product", battery.Product.OrDefault("Unavailable")));
            child.AppendChild(CreateElement("SerialNumber", battery.SerialNumber.OrDefault("Unavailable")));
            child.AppendChild(CreateElement("Type", battery.Type.OrDefault("Unavailable")));
            child.AppendChild(CreateElement("CurrentCapacity", battery.CurrentCapacity.ToString()));
            child.AppendChild(CreateElement("DesignCapacity", battery.DesignCapacity.ToString()));
            child.AppendChild(CreateElement("FullCapacity", battery.FullCapacity.ToString()));
            child.AppendChild(CreateElement("ManufactureDate", battery.ManufactureDate.OrDefault("Unavailable")));
            child.AppendChild(CreateElement("Capacity", battery.Capacity.ToString()));
            child.AppendChild(CreateElement("CycleCount", battery.CycleCount.ToString()));
            child.AppendChild(CreateElement("VoltageNow", battery.VoltageNow.ToString()));
            child.AppendChild(CreateElement("VoltageMaxDesign", battery.VoltageMaxDesign.ToString()));
            child.AppendChild(CreateElement("VoltageMinDesign", battery.VoltageMinDesign.ToString()));
            rams.AppendChild(child);
            batteryCount++;
          }
          hardware.AppendChild(rams);
        }

        //SCSI/ATA
        if (computer.StorageControllers.Count > 0) {
          rams = CreateElement("StorageControllers", "");
          foreach (StorageController scsi in computer.StorageControllers) {
            XmlElement r = CreateElement("StorageController", "");
            r.AppendChild(CreateElement("Vendor", scsi.Vendor.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Product", scsi.Product.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("Description", scsi.Description.OrDefault("Unavailable")));
            r.AppendChild(CreateElement("PciId", scsi.PciId.OrDefault("Unavailable")));
            rams.AppendChild(r);
          }
          hardware.AppendChild(rams);
        }

        //Mice
        if (computer.Mice.Count > 0) {
          rams = CreateElement("Mice", "");
          foreach (Mouse mouse in computer.Mice) {
            XmlElement r = CreateElement("Mouse", "");
            r.AppendChild(CreateElement("Product", mouse.Product.OrDefault("Unavailable")));
            rams.AppendChild(r);
          }
          hardware.AppendChild(rams);
        }

        //Keyboard
        if (computer.Keyboards.Count > 0) {
          rams = CreateElement("Keyboards", "");
          foreach (Keyboard keyboard in computer.Keyboards) {
            XmlElement r = CreateElement("Keyboard", "");
            r.AppendChild(CreateElement("Product", keyboard.Product.OrDefault("Unavailable")));
            rams.AppendChild(r);
          }
          hardware.AppendChild(rams);
        }

        //Bios
        if (computer.BIOS.Count > 0) {
          // Only the first BIOS entry is written, as a single Bios element rather than a list.
          Bios bios = computer.BIOS[0];
          rams = CreateElement("Bios", "");
          rams.AppendChild(CreateElement("Manufacturer", bios.Manufacturer.OrDefault("Unavailable")));
          rams.AppendChild(CreateElement("Version", bios.Version.OrDefault("Unavailable")));
          rams.AppendChild(CreateElement("Date", bios.Date.OrDefault("Unavailable")));
          rams.AppendChild(CreateElement("ROMSize", bios.RomSize.OrDefault("Unavailable")));
          rams.AppendChild(CreateElement("Revision", bios.Revision.OrDefault("Unavailable")));
          rams.AppendChild(CreateElement("FirmwareRevision", bios.FirmwareRevision.OrDefault("Unavailable")));
          rams.AppendChild(CreateElement("Characteristics", bios.Characteristics.OrDefault("Unavailable")));
          hardware.AppendChild(rams);
        }

        // The port and slot counts are written whatever their value, after every optional section,
        // and the finished Hardware element is then appended to the report after HardwareTest.
        hardware.AppendChild(CreateElement("USBPorts", computer.UsbPorts.ToString()));
        hardware.AppendChild(CreateElement("USB2Ports", computer.Usb2Ports.ToString()));
        hardware.AppendChild(CreateElement("USB3Ports", computer.Usb3Ports.ToString()));
        hardware.AppendChild(CreateElement("FirewirePorts", computer.FirewirePorts.ToString()));
        hardware.AppendChild(CreateElement("ThunderboltPorts", computer.ThunderboltPorts.ToString()));
        hardware.AppendChild(CreateElement("Thunderbolt2Ports", computer.Thunderbolt2Ports.ToString()));
        hardware.AppendChild(CreateElement("Thunderbolt3Ports", computer.Thunderbolt3Ports.ToString()));
        hardware.AppendChild(CreateElement("PCIExpressSlots", computer.PCIExpressSlots.ToString()));
        report.AppendChild(hardware);
      }

      // Jobs always holds exactly one Job; in consolidated mode the records of the whole job
      // become several Operation elements inside that one Job.
      XmlElement jobs = CreateElement("Jobs", "");
      XmlElement job = CreateElement("Job", "");
      job.AppendChild(CreateElement("UUID", operation.JobUUID));
      // UserName, ComputerID and CustomField are omitted when empty. Each string is read through
      // Length, so it has to be non-null here.
      if (0 < operation.Username.Length)
        job.AppendChild(CreateElement("UserName", operation.Username));
      if (0 < operation.CustomComputerId.Length)
        job.AppendChild(CreateElement("ComputerID", operation.CustomComputerId));
      if (0 < operation.CustomField.Length)
        job.AppendChild(CreateElement("CustomField", operation.CustomField));

      //User fields
      XmlElement userFields = null;
      // With a JobUUID, the user fields come from JobFields, each carrying its own FieldIndex and
      // Name/Value children. Without one, they come from CustomFields as Key/Value children. Both
      // forms share the UserField tag.
      if (operation.JobUUID.Length > 0) {
        foreach (JobUserFields field in operation.JobFields) {
          XmlElement e = CreateElement("UserField", "");
          e.SetAttribute("index", Convert.ToString(field.FieldIndex));
          e.AppendChild(CreateElement("Name", field.FieldName));
          e.AppendChild(CreateElement("Value", field.FieldValue));
          // The UserFields container is created on the first field, so a job without any fields
          // gets no empty UserFields element.
          if (userFields == null)
            userFields = CreateElement("UserFields", "");
          userFields.AppendChild(e);
        }
      } else {
        foreach (CustomFields customFieldsJob in operation.CustomFields) {
          // The index attribute is i + 1 and restarts for each CustomFields entry: two entries
          // holding two pairs each give indices 1, 2, 1, 2. GetCustomFields is called again on
          // each pass and ElementAt walks to position i, so the pair order is whatever that
          // collection enumerates.
          for (int i = 0; i < customFieldsJob.GetCustomFields().Count; i++) {
            KeyValuePair<string, string> pair = customFieldsJob.GetCustomFields().ElementAt(i);
            XmlElement e = CreateElement("UserField", "");
            e.SetAttribute("index", Convert.ToString(i + 1));
            e.AppendChild(CreateElement("Key", pair.Key));
            e.AppendChild(CreateElement("Value", pair.Value));
            if (userFields == null)
              userFields = CreateElement("UserFields", "");
            userFields.AppendChild(e);
          }
        }
      }

      if (userFields != null) job.AppendChild(userFields);

      // Options is added only when non-empty, after the user fields.
      if (operation.Options.Length > 0)
        job.AppendChild(CreateElement("Options", operation.Options));

      // The VeriDrive job-level fields come from the operation passed in, not from each record,
      // and are added only when its own type is named "VeriDrive".
      if (operation.DiskOperationType.Name == "VeriDrive") {
        // Verify job specific log entries
        job.AppendChild(CreateElement("DriveSelectionMethod", operation.VeriDriveJob.VeriDriveSelectionMethod.Name));
        job.AppendChild(CreateElement("NumberOfDrivesSelected", operation.VeriDriveJob.NumberOfDrivesSelected.ToString()));
        job.AppendChild(CreateElement("TotalNumberOfDrivesAvailable", operation.VeriDriveJob.TotalNumberOfDrivesAvailable.ToString()));
      }

      // The records listed here each become one Operation element, in list order.
      List<DiskOperationLog> jobRecords = new List<DiskOperationLog>();

      // Consolidated reports query, through ActiveRecordMediator, every DiskOperationLog whose
      // JobUUID equals this operation's; any other format writes the passed operation alone.
      if (options.Format == ReportFormat.Consolidated) {
        jobRecords = ActiveRecordMediator<DiskOperationLog>.FindAllByProperty("JobUUID", operation.JobUUID).ToList();
      } else {
        jobRecords.Add(operation);
      }

      foreach (DiskOperationLog jobRecord in jobRecords) {
        XmlElement ele = CreateElement("Operation", "");
        // SecurityCode becomes an attribute of the Operation element, and only when it is
        // non-empty.
        if (jobRecord.SecurityCode.Length > 0)
          ele.SetAttribute("SecurityCode", jobRecord.SecurityCode);

        // The branch is chosen by the record's own DiskOperationType name, so a consolidated job
        // can mix Detalys, Hardware, VeriDrive and generic layouts in one Job.
        if (jobRecord.DiskOperationType.Name == "Detalys") {
          // ActionResult is Success for a successful record. Otherwise, a negative Hours or
          // Minutes component of Duration, as in -00:05:00 where Minutes is -5, reports
          // "Incomplete report information", and anything else is Failed. A duration of -00:00:30
          // has both components at 0 and so is reported as Failed.
          if (jobRecord.Success) {
            ele.AppendChild(CreateElement("ActionResult", "Success"));
          } else if (jobRecord.Duration.Hours < 0 || jobRecord.Duration.Minutes < 0) {
            ele.AppendChild(CreateElement("ActionResult", "Incomplete report information"));
          } else {
            ele.AppendChild(CreateElement("ActionResult", "Failed"));
          }
          if (jobRecord.FailureReason.Length > 0) {
            ele.AppendChild(CreateElement("FailureReason", jobRecord.FailureReason));
          }
          // The format gives the full weekday name, the day without a leading zero, the
          // abbreviated month, a four-digit year and 24-hour time, with names taken from the
          // current culture.
          ele.AppendChild(CreateElement("StartTime", jobRecord.StartTime.ToString("dddd, d MMM yyyy H:mm:ss")));
          ele.AppendChild(CreateElement("Duration", jobRecord.Duration.ToString()));
        } else if (jobRecord.DiskOperationType.Name == "Hardware") {
          // The Hardware layout records only ActionResult and StartTime, with no Duration or
          // FailureReason.
          if (jobRecord.Success) {
            ele.AppendChild(CreateElement("ActionResult", "Success"));
          } else if (jobRecord.Duration.Hours < 0 || jobRecord.Duration.Minutes < 0) {
            ele.AppendChild(CreateElement("ActionResult", "Incomplete report information"));
          } else {
            ele.AppendChild(CreateElement("ActionResult", "Failed"));
          }
          ele.AppendChild(CreateElement("StartTime", jobRecord.StartTime.ToString("dddd, d MMM yyyy H:mm:ss")));
        } else if (jobRecord.DiskOperationType.Name == "VeriDrive") {

          ele.AppendChild(CreateElement("UUID", jobRecord.UUID));
          ele.AppendChild(CreateElement("DiskOperationType", jobRecord.DiskOperationType.Name));
          // Method falls back to PatternShortName only when PatternName is null; an empty
          // PatternName is written as an empty Method element.
          ele.AppendChild(CreateElement("Method", jobRecord.PatternName ?? jobRecord.PatternShortName));

          ele.AppendChild(CreateElement("ExpectedRepeatedByte", jobRecord.VeriDriveOperation.ExpectedRepeatedByte));
          ele.AppendChild(CreateElement("ExpectedPercentToVerify", jobRecord.VeriDriveOperation.ExpectedPercentToVerify));
          ele.AppendChild(CreateElement("ActualCandidatePercentVerified", jobRecord.VeriDriveOperation.ActualCandidatePercentVerified));
          ele.AppendChild(CreateElement("UserAccessibleSectorsOnDrive", jobRecord.VeriDriveOperation.UserAccessibleSectorsOnDrive.ToString()));
          ele.AppendChild(CreateElement("NumSectorsCheckedDuringVerification", jobRecord.VeriDriveOperation.NumSectorsCheckedDuringVerification.ToString()));

          ele.AppendChild(CreateElement("StartTime", jobRecord.StartTime.ToString("dddd, d MMM yyyy H:mm:ss")));
          ele.AppendChild(CreateElement("Duration", jobRecord.Duration.ToString()));

          // In this layout ActionResult follows StartTime and Duration, using the same three-way
          // rule as the Detalys layout.
          if (jobRecord.Success) {
            ele.AppendChild(CreateElement("ActionResult", "Success"));
          } else if (jobRecord.Duration.Hours < 0 || jobRecord.Duration.Minutes < 0) {
            ele.AppendChild(CreateElement("ActionResult", "Incomplete report information"));
          } else {
            ele.AppendChild(CreateElement("ActionResult", "Failed"));
          }

          ele.AppendChild(CreateElement("SkippedSectorsAtBeginning", jobRecord.VeriDriveOperation.SkippedSectorsAtBeginning.ToString()));
          ele.AppendChild(CreateElement("SkippedSectorsAtEnd", jobRecord.VeriDriveOperation.SkippedSectorsAtEnd.ToString()));
          ele.AppendChild(CreateElement("DirtySectors", jobRecord.DirtySectors.ToString()));
          ele.AppendChild(CreateElement("DriveByteErrorsDetected", jobRecord.VeriDriveOperation.DriveByteErrorsDetected.ToString()));
          ele.AppendChild(CreateElement("DriveErrors", jobRecord.Errors.ToString()));

          ele.AppendChild(CreateElement("DCOFound", jobRecord.DcoFound ? "Yes" : "No"));
          ele.AppendChild(CreateElement("HPAFound", jobRecord.HpaFound ? "Yes" : "No"));

          ele.AppendChild(CreateElement("Vendor", jobRecord.HardDisk.Vendor.OrDefault("Unavailable")));
          ele.AppendChild(CreateElement("Product", jobRecord.HardDisk.Product.OrDefault("Unavailable")));
          ele.AppendChild(CreateElement("Serial", jobRecord.HardDisk.Serial.OrDefault("Unavailable")));
          ele.AppendChild(CreateElement("Gigabytes", Convert.ToString(jobRecord.HardDisk.Gigabytes)));
          ele.AppendChild(CreateElement("Bytes", jobRecord.HardDisk.Bytes.ToString()));
          // SectorSize here is filled from LogicalSectorSize, as in the generic layout below,
          // whereas the Devices list writes both sizes.
          ele.AppendChild(CreateElement("SectorSize", jobRecord.HardDisk.LogicalSectorSize.ToString()));
          ele.AppendChild(CreateElement("IsSSD", jobRecord.HardDisk.IsSSD ? "Yes" : "No"));
          ele.AppendChild(CreateElement("DriveMediaType", jobRecord.HardDisk.DriveMediaType.OrDefault("Unavailable")));

          // End Verify
        } else {
          // Generic layout for every other operation type. Method, MethodFullName and MethodValue
          // carry the pattern's short name, full name and index.
          ele.AppendChild(CreateElement("UUID", jobRecord.UUID));
          ele.AppendChild(CreateElement("DiskOperationType", jobRecord.DiskOperationType.Name));
          ele.AppendChild(CreateElement("Method", jobRecord.PatternShortName));
          ele.AppendChild(CreateElement("MethodFullName", jobRecord.PatternName));
          ele.AppendChild(CreateElement("MethodValue", jobRecord.PatternIndex.ToString()));
          ele.AppendChild(CreateElement("StartTime", jobRecord.StartTime.ToString("dddd, d MMM yyyy H:mm:ss")));
          ele.AppendChild(CreateElement("Duration", jobRecord.Duration.ToString()));
          // Same three-way rule as the other layouts, written as a nested conditional.
          ele.AppendChild(CreateElement("ActionResult", jobRecord.Success ? "Success"
            : (jobRecord.Duration.Hours < 0 || jobRecord.Duration.Minutes < 0) ? "Incomplete report information" : "Failed"));

          if (jobRecord.FailureReason.Length > 0) {
            ele.AppendChild(CreateElement("FailureReason", jobRecord.FailureReason));
          }

          // Windows tools leave out DirtySectors here, and also the whole block of pass counts,
          // pre-test, audit, sector and NIST fields further down.
          if (!isWindows)
            ele.AppendChild(CreateElement("DirtySectors", jobRecord.DirtySectors.ToString()));

          ele.AppendChild(CreateElement("DriveErrorsDetected", jobRecord.Errors.ToString()));

          ele.AppendChild(CreateElement("DCOLocked", jobRecord.DcoLocked ? "Yes" : "No"));
          ele.AppendChild(CreateElement("DCOLockRemoved", jobRecord.DcoLockRemoved ? "Yes" : "No"));
          ele.AppendChild(CreateElement("DCOFound", jobRecord.DcoFound ? "Yes" : "No"));
          ele.AppendChild(CreateElement("DCORemoved", jobRecord.DcoRemoved ? "Yes" : "No"));
          ele.AppendChild(CreateElement("HPAFound", jobRecord.HpaFound ? "Yes" : "No"));
          ele.AppendChild(CreateElement("HPARemoved", jobRecord.HpaRemoved ? "Yes" : "No"));
          ele.AppendChild(CreateElement("AMAXFound", jobRecord.AmaxFound ? "Yes" : "No"));
          ele.AppendChild(CreateElement("AMAXRemoved", jobRecord.AmaxRemoved ? "Yes" : "No"));
          ele.AppendChild(CreateElement("SecurityLocked", jobRecord.SecurityLocked ? "Yes" : "No"));
          ele.AppendChild(CreateElement("SecurityFrozen", jobRecord.SecurityFrozen ? "Yes" : "No"));
          ele.AppendChild(CreateElement("SecurityFrozenRemoved", jobRecord.SecurityFrozenRemoved ? "Yes" : "No"));

          if (!isWindows) {
            ele.AppendChild(CreateElement("Passes", jobRecord.NumPasses.ToString()));
            ele.AppendChild(CreateElement("SecureErasePasses", jobRecord.SecureErasePasses.ToString()));
            ele.AppendChild(CreateElement("SanitizeDeviceCryptoErasePasses", jobRecord.SanitizeDeviceCryptoErasePasses.ToString()));
            ele.AppendChild(CreateElement("SanitizeDeviceBlockErasePasses", jobRecord.SanitizeDeviceBlockErasePasses.ToString()));
            ele.AppendChild(CreateElement("SanitizeDeviceOverwritePasses", jobRecord.SanitizeDeviceOverwritePasses.ToString()));
            ele.AppendChild(CreateElement("OPALCryptoErasePasses", jobRecord.OpalCryptoErasePasses.ToString()));
            ele.AppendChild(CreateElement("TrimPasses", jobRecord.TrimPasses.ToString()));

            // PreTest appears only when a pre-test log exists; its Index attribute is the
            // operation status Id and its result text the status Name.
            PreTestLog log = jobRecord.PreTestLog;
            if (log != null) {
              XmlElement pretestele = CreateElement("PreTest", "");
              pretestele.SetAttribute("Index", log.OperationStatus.Id.ToString());
              pretestele.AppendChild(CreateElement("PreTestResult", log.OperationStatus.Name));
              pretestele.AppendChild(CreateElement("PreTestSectorsRead", log.SectorsRead.ToString()));
              pretestele.AppendChild(CreateElement("PreTestDurationSeconds", log.DurationSeconds.ToString()));
              ele.AppendChild(pretestele);
            }

            // The audit query runs only when Utils.HasPermissionsTo<AuditLog>() allows it; without
            // permission the audit fields are omitted and nothing replaces them.
            if (Utils.HasPermissionsTo<AuditLog>()) {
              List<ICriterion> pred = new List<ICriterion>();
              pred.Add(Restrictions.Eq("HardDiskSerial", jobRecord.HardDisk.Serial));

              // Finds the AuditLog with the lowest Id whose HardDiskSerial equals the record's
              // disk serial; with no match, the five audit elements are omitted.
              var auditlog = ActiveRecordMediator<AuditLog>.FindFirst(new Order[] { Order.Asc("Id") }, pred.ToArray());

              if (auditlog != null) {
                // "R" is the RFC 1123 pattern, which uses invariant English day and month names
                // and a "GMT" suffix regardless of culture, unlike the culture-dependent StartTime
                // format.
                ele.AppendChild(CreateElement("AuditDateTime", auditlog.AuditDateTime.ToString("R")));
                ele.AppendChild(CreateElement("AuditResults", auditlog.AuditLogResults.ToString()));
                ele.AppendChild(CreateElement("AuditOperationUUID", auditlog.OperationUUID));
                ele.AppendChild(CreateElement("AuditUUID", auditlog.UUID));
                ele.AppendChild(CreateElement("AuditUsername", auditlog.Username));
              }
            }

            // A value of -1 leaves the matching element out; any other value, including 0, is
            // written. SectorsOverwritten of -1 gives no element, while 0 gives
            // <SectorsOverwritten>0</SectorsOverwritten>.
            if (jobRecord.SectorsOverwritten != -1) {
              ele.AppendChild(CreateElement("SectorsOverwritten", jobRecord.SectorsOverwritten.ToString()));
            }
            if (jobRecord.SectorsNotOverwritten != -1) {
              ele.AppendChild(CreateElement("SectorsNotOverwritten", jobRecord.SectorsNotOverwritten.ToString()));
            }
            if (jobRecord.SectorsVerified != -1) {
              ele.AppendChild(CreateElement("SectorsVerified", jobRecord.SectorsVerified.ToString()));
            }

            ele.AppendChild(CreateElement("NISTMethodType", jobRecord.NISTMethodType.Method));
            ele.AppendChild(CreateElement("NISTRequiredMethodType", jobRecord.NISTRequiredMethodType.Method));
            ele.AppendChild(CreateElement("NISTMethodTypeReason", jobRecord.NistMethodTypeReason));
          }

          // The disk identity fields are written for Windows and non-Windows tools alike, followed
          // by the SSD life fields and the optional TPM action.
          ele.AppendChild(CreateElement("Vendor", jobRecord.HardDisk.Vendor.OrDefault("Unavailable")));
          ele.AppendChild(CreateElement("Product", jobRecord.HardDisk.Product.OrDefault("Unavailable")));
          ele.AppendChild(CreateElement("Serial", jobRecord.HardDisk.Serial.OrDefault("Unavailable")));
          ele.AppendChild(CreateElement("Gigabytes", jobRecord.HardDisk.Gigabytes.ToString()));
          ele.AppendChild(CreateElement("Bytes", jobRecord.HardDisk.Bytes.ToString()));
          ele.AppendChild(CreateElement("SectorSize", jobRecord.HardDisk.LogicalSectorSize.ToString()));
          ele.AppendChild(CreateElement("IsSSD", jobRecord.HardDisk.IsSSD ? "Yes" : "No"));
          ele.AppendChild(CreateElement("DriveMediaType", jobRecord.HardDisk.DriveMediaType.OrDefault("Unavailable")));
          ele.AppendChild(CreateElement("SSDPercentageOfLifeUsed", jobRecord.SSDPercentageOfLifeUsed.ToString()));
          ele.AppendChild(CreateElement("EstimatedLifeRemaining", jobRecord.LifeRemainingEstimation));
          ele.AppendChild(CreateElement("EstimatedLifeRemainingReason", jobRecord.LifeRemainingEstimationExplanation));

          // TpmAction is added only when the record has a TPM action type, with Id as the Index
          // attribute and Name as the text.
          if (jobRecord.TpmActionType != null) {
            XmlElement tpm = CreateElement("TpmAction", "");
            tpm.SetAttribute("Index", jobRecord.TpmActionType.Id.ToString());
            tpm.InnerText = jobRecord.TpmActionType.Name;
            ele.AppendChild(tpm);
          }
        }

        // Both SMART sections are written whenever the record has any SMART entries, and each
        // filters the same list by PreWipe. Three pre-wipe entries and no post-wipe ones give a
        // filled PreWipeSmartAttributes and an empty PostWipeSmartAttributes element.
        if (jobRecord.SmartInfo.Count > 0) {
          ele.AppendChild(CreateElement("PreWipeSMARTStatus", jobRecord.SmartOverallPre));
          XmlElement preWipeSmartAttributes = CreateElement("PreWipeSmartAttributes", "");
          foreach (SmartInfo info in jobRecord.SmartInfo) {
            if (info.PreWipe)
              preWipeSmartAttributes.AppendChild(GetSMARTAttribute(info));
          }
          ele.AppendChild(preWipeSmartAttributes);
        }

        // The post-wipe section takes every entry whose PreWipe flag is false; its overall status
        // comes from SmartOverallPost, as the pre-wipe one came from SmartOverallPre.
        if (jobRecord.SmartInfo.Count > 0) {
          ele.AppendChild(CreateElement("PostWipeSMARTStatus", jobRecord.SmartOverallPost));
          XmlElement postWipeSmartAttributes = CreateElement("PostWipeSmartAttributes", "");
          foreach (SmartInfo info in jobRecord.SmartInfo) {
            if (!info.PreWipe)
              postWipeSmartAttributes.AppendChild(GetSMARTAttribute(info));
          }
          ele.AppendChild(postWipeSmartAttributes);
        }

        // Every Operation, whatever its layout, goes into the one Job element.
        job.AppendChild(ele);
      }
      jobs.AppendChild(job);
      report.AppendChild(jobs);
      reports.AppendChild(report);
      // The tree is assembled bottom-up and attached to Reports last; Save then writes the
      // declaration and the whole tree to filename, overwriting any existing file.
      document.Save(filename);
    }


    /// <summary>
    /// Writes an Android wipe as a flat DataWipe root whose children are all direct text elements,
    /// with no nesting or optional sections.
    /// </summary>
    public void Create(AndroidOperationLog operation, LogOptions options, string filename) {
      XmlDeclaration declar = document.CreateXmlDeclaration("1.0", "UTF-8", null);
      document.AppendChild(declar);

      XmlElement reports = document.CreateElement("DataWipe");
      document.AppendChild(reports);
      AndroidDevice device = operation.AndroidDevice;
      reports.AppendChild(CreateElement("Result", operation.Result));
      // Start and end times are each split into separate time and date elements using the long
      // time and long date patterns of the current culture.
      reports.AppendChild(CreateElement("StartTime", operation.StartTime.ToLongTimeString()));
      reports.AppendChild(CreateElement("StartDate", operation.StartTime.ToLongDateString()));
      reports.AppendChild(CreateElement("FinishTime", operation.EndTime.ToLongTimeString()));
      reports.AppendChild(CreateElement("FinishDate", operation.EndTime.ToLongDateString()));
      // Every device and operation field goes through CreateElement, so a null or empty value
      // produces an empty element, not a missing one.
      reports.AppendChild(CreateElement("Manufacturer", device.Manufacturer));
      reports.AppendChild(CreateElement("Model", device.Model));
      reports.AppendChild(CreateElement("OperatingSystem", device.OperatingSystem));
      reports.AppendChild(CreateElement("BuildVersion", device.BuildVersion));
      reports.AppendChild(CreateElement("DeviceId", device.DeviceID));
      reports.AppendChild(CreateElement("SerialNumber", device.SerialNumber));
      reports.AppendChild(CreateElement("WiFiAddress", device.WifiAddress));
      reports.AppendChild(CreateElement("ProductType", device.ProductType));
      reports.AppendChild(CreateElement("ProductVersion", device.ProductVersion));
      reports.AppendChild(CreateElement("IMEI", device.IMEI));
      reports.AppendChild(CreateElement("IMSI", device.IMSI));
      reports.AppendChild(CreateElement("ECID", device.ECID));
      reports.AppendChild(CreateElement("HandsetMemorySize", device.HandsetMemorySize));
      reports.AppendChild(CreateElement("MemoryCardSize", device.MemoryCardSize));
      reports.AppendChild(CreateElement("MemoryCardSerialNumber", device.MemoryCardSerial));

      reports.AppendChild(CreateElement("WipePasses", operation.WipePasses));
      reports.AppendChild(CreateElement("WipeType", operation.WipeType));
      reports.AppendChild(CreateElement("InternalMemoryWiped", operation.InternalMemoryWiped));
      reports.AppendChild(CreateElement("ExternalMemoryWiped", operation.ExternalMemoryWiped));
      reports.AppendChild(CreateElement("DeviceInfoVersion", operation.DeviceInfoVersion));
      reports.AppendChild(CreateElement("DeviceWipeVersion", operation.DeviceWipeVersion));
      reports.AppendChild(CreateElement("DataWipeVersion", operation.DataWipeVersion));
      reports.AppendChild(CreateElement("UserName", operation.Username));
      reports.AppendChild(CreateElement("LicenseId", operation.LicenseId));
      reports.AppendChild(CreateElement("WipeId", operation.WipeID));
      reports.AppendChild(CreateElement("LicenseName", operation.LicenseName));
      document.Save(filename);
    }

    /// <summary>
    /// Writes an iOS wipe nested as Reports, then a Report marked type="iOS", then one Action
    /// holding the wipe results, and a Devices element inside it holding a single Device.
    /// </summary>
    public void Create(IOSOperationLog operation, LogOptions options, string filename) {
      XmlDeclaration declar = document.CreateXmlDeclaration("1.0", "UTF-8", null);
      document.AppendChild(declar);
      XmlElement reports = document.CreateElement("Reports");
      document.AppendChild(reports);
      XmlElement report = document.CreateElement("Report");
      report.SetAttribute("type", "iOS");
      reports.AppendChild(report);
      XmlElement logentry = document.CreateElement("Action");
      report.AppendChild(logentry);

      logentry.AppendChild(CreateElement("WipePattern", operation.PatternName));
      // Success is written as "1" or "0", not the Yes/No used for flags in the disk report.
      logentry.AppendChild(CreateElement("Success", operation.Success ? "1" : "0"));
      logentry.AppendChild(CreateElement("WipeResult", operation.WipeResult));
      // StartTime and EndTime use DateTime.ToString() with no format, so they follow the current
      // culture's default short date and long time pattern.
      logentry.AppendChild(CreateElement("StartTime", operation.StartTime.ToString()));
      logentry.AppendChild(CreateElement("EndTime", operation.EndTime.ToString()));
      logentry.AppendChild(CreateElement("OverwriteFails", operation.OverWriteFails.ToString()));
      logentry.AppendChild(CreateElement("VerifyFails", operation.VerifyFails.ToString()));
      logentry.AppendChild(CreateElement("OverwritePasses", operation.OverwritePasses.ToString()));
      logentry.AppendChild(CreateElement("VerifyPasses", operation.VerifyPasses.ToString()));

      XmlElement devices = document.CreateElement("Devices");
      logentry.AppendChild(devices);
      // Only the operation's one IOSDevice is written, so Devices always holds exactly one Device.
      IOSDevice device = operation.IOSDevice;
      XmlElement node = document.CreateElement("Device");
      node.AppendChild(CreateElement("SerialNumber", device.Serial));
      node.AppendChild(CreateElement("IMEI", device.IMEI));
      node.AppendChild(CreateElement("Model", device.Model));
      node.AppendChild(CreateElement("Product", device.Product));
      node.AppendChild(CreateElement("Vendor", device.Vendor));
      node.AppendChild(CreateElement("Generation", device.Generation));
      node.AppendChild(CreateElement("Color", device.Color));
      node.AppendChild(CreateElement("Memory", device.Memory));
      node.AppendChild(CreateElement("Radio", device.Radio));
      node.AppendChild(CreateElement("ConsumerModel", device.ConsumerModel));
      node.AppendChild(CreateElement("OSVersion", device.OSVersion));
      node.AppendChild(CreateElement("WifiMAC", device.WifiMAC));
      node.AppendChild(CreateElement("BluetoothMAC", device.BluetoothMAC));
      devices.AppendChild(node);
      document.Save(filename);
    }
  }
}
