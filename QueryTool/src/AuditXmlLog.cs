using System;
using System.IO;
using System.Linq;
using System.Xml;
using Castle.ActiveRecord;
using QueryToolModels;

namespace QueryTool
{
    /// <summary>
    /// Writes one audit to an XML file, &lt;AuditReport&gt; with one element per AuditLog field,
    /// and reads such a file back into an AuditLog row.
    /// </summary>
    class AuditXmlLog
    {
        /// <summary>
        /// Stores the audit unless one with the same UUID is already stored, which sets bFoundLog.
        /// Returns false when the node holds no audit.
        /// </summary>
        public bool ImportXml(XmlNode auditReportNode, ref bool bFoundLog)
        {
            string uuid = auditReportNode["UUID"]?.InnerText;
            if (string.IsNullOrEmpty(uuid))
            {
                return false;
            }

            using (new SessionScope(FlushAction.Auto))
            {
                if (ActiveRecordMediator<AuditLog>.FindAllByProperty("UUID", uuid).Length > 0)
                {
                    bFoundLog = true;
                    return true;
                }

                var log = new AuditLog
                {
                    UUID = uuid,
                    OperationUUID = auditReportNode["OperationUUID"]?.InnerText ?? "",
                    HardDiskSerial = auditReportNode["HardDiskSerial"]?.InnerText ?? "",
                    Success = XmlConvert.ToBoolean(auditReportNode["Success"].InnerText),
                    AuditLogResults = ActiveRecordMediator<AuditLogResults>.FindAllByProperty("Result", auditReportNode["AuditLogResults"].InnerText).First(),
                    AuditDateTime = XmlConvert.ToDateTime(auditReportNode["AuditDateTime"].InnerText, XmlDateTimeSerializationMode.Unspecified),
                    Username = auditReportNode["Username"]?.InnerText ?? ""
                };
                log.Save();
            }
            return true;
        }

        /// <summary>
        /// Writes the audit to "Audit-UUID.xml" in the given folder.
        /// </summary>
        public void CreateXML(AuditLog log, string logPath)
        {
            var doc = new XmlDocument();
            var root = doc.AppendChild(doc.CreateElement("AuditReport"));
            void Add(string name, string value) => root.AppendChild(doc.CreateElement(name)).InnerText = value ?? "";

            Add("UUID", log.UUID);
            Add("OperationUUID", log.OperationUUID);
            Add("HardDiskSerial", log.HardDiskSerial);
            Add("Success", XmlConvert.ToString(log.Success));
            Add("AuditLogResults", log.AuditLogResults?.Result);
            Add("AuditDateTime", XmlConvert.ToString(log.AuditDateTime, XmlDateTimeSerializationMode.Unspecified));
            Add("Username", log.Username);

            doc.Save(Path.Combine(logPath, $"Audit-{log.UUID}.xml"));
        }
    }
}
