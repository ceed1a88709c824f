/*
 * Edits and applies a single shared set of search filters for operation logs, disks, computers and
 * mobile devices. The window copies QueryFilters.Instance into its controls when it opens and
 * writes every control back only when OK is pressed, so Cancel leaves the shared filters
 * untouched. QueryFilters keeps "no filter" as sentinel values: the minimum and maximum dates,
 * empty strings, and null ids. CreateCriteria turns those values into an NHibernate query for the
 * requested record type. Count and GetPage both build from that same query, so a record count and
 * the pages it is split into agree.
 */
using Castle.ActiveRecord;
using NHibernate;
using NHibernate.Criterion;
using QueryToolModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace QueryTool
{
    /// <summary>
    /// Interaction logic for SearchFilter.xaml
    /// </summary>
    public partial class SearchFilter : Window
    {

        /// <summary>
        /// The display strings stored in QueryFilters.OperationType; Initialize and OnClickOk map
        /// them to and from the combo positions below.
        /// </summary>
        public const string OP_TYPE_WIPE = "Wipe";
        public const string OP_TYPE_VERIFY = "Verify";
        public const string OP_TYPE_Q_VERIFY = "Quick Verify";
        public const string OP_TYPE_HARDWARE = "Hardware";
        public const string OP_TYPE_VERIDRIVE = "VeriDrive";
        public const string OP_TYPE_DETALYS = "Detalys";

        /// <summary>
        /// Positions in opTypeCombo, so they must match the order of its items; position 0 stands
        /// for no operation-type filter.
        /// </summary>
        public const int OP_TYPE_NOT_SPECIFIED = 0;
        public const int OP_TYPE_WIPE_INDEX = 1;
        public const int OP_TYPE_VERIFY_INDEX = 2;
        public const int OP_TYPE_Q_VERIFY_INDEX = 3;
        public const int OP_TYPE_HARDWARE_INDEX = 4;
        public const int OP_TYPE_VERIDRIVE_INDEX = 5;
        public const int OP_TYPE_DETALYS_INDEX = 6;

        /// <summary>
        /// InitializeComponent must run first, because Initialize reads and writes the named
        /// controls it creates.
        /// </summary>
        public SearchFilter()
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            QueryFilters filters = QueryFilters.Instance;

            // The sentinel dates mean no bound, so a picker is filled only for a real bound, and
            // any real common filter opens the common settings expander.
            if (filters.StartDate != DateTime.MinValue)
            {
                startDatePicker.Text = filters.StartDate.ToShortDateString();
                commonSettingsView.IsExpanded = true;
            }
            if (filters.EndDate != DateTime.MaxValue)
            {
                endDatePicker.Text = filters.EndDate.ToShortDateString();
                commonSettingsView.IsExpanded = true;
            }
            if (filters.UUID.Length > 0 || filters.JobUUID.Length > 0)
            {
                commonSettingsView.IsExpanded = true;
            }

            // Relies on opResultCombo listing its items in the numeric order of OperationResult,
            // since the enum value is used directly as the position.
            opResultCombo.SelectedIndex = (int)filters.Result;
            uuidTextBox.Text = filters.UUID;
            jobUUIDTextBox.Text = filters.JobUUID;

            driveSerialTextBox.Text = filters.DiskSerial;
            compSerialTextBox.Text = filters.ComputerSerial;
            wipePatternTextBox.Text = filters.WipePattern;

            compIdTextBox.Text = filters.CustomComputerId;
            usernameTextBox.Text = filters.Username;
            customFieldTextBox.Text = filters.CustomField;

            // A stored type that matches none of the constants, including the empty string, falls
            // to position 0, which OnClickOk maps back to the empty string.
            switch (filters.OperationType)
            {
                case OP_TYPE_WIPE: opTypeCombo.SelectedIndex = OP_TYPE_WIPE_INDEX; break;
                case OP_TYPE_VERIFY: opTypeCombo.SelectedIndex = OP_TYPE_VERIFY_INDEX; break;
                case OP_TYPE_Q_VERIFY: opTypeCombo.SelectedIndex = OP_TYPE_Q_VERIFY_INDEX; break;
                case OP_TYPE_HARDWARE: opTypeCombo.SelectedIndex = OP_TYPE_HARDWARE_INDEX; break;
                case OP_TYPE_VERIDRIVE: opTypeCombo.SelectedIndex = OP_TYPE_VERIDRIVE_INDEX; break;
                case OP_TYPE_DETALYS: opTypeCombo.SelectedIndex = OP_TYPE_DETALYS_INDEX; break;
                default: opTypeCombo.SelectedIndex = OP_TYPE_NOT_SPECIFIED; break;
            }

            if (filters.UserFields.Count > 0)
            {
                // Copies are put in the list because double-click edits change list items in
                // place; with copies, an edit followed by Cancel leaves the shared filters as they
                // were.
                foreach (UserField field in filters.UserFields)
                {
                    customListView.Items.Add(new UserField(field.Name, field.Value));
                }
            }

            mobileSerialTextBox.Text = filters.DeviceSerial;
            mobileIMEITextBox.Text = filters.DeviceIMEI;
            mobileLicenseTextBox.Text = filters.LicenseName;
            mobileLicenseIDTextBox.Text = filters.LicenseId;
            mobileWipeIDTextBox.Text = filters.WipeId;
        }

        /// <summary>
        /// Writes every control back into the shared filters; fields left blank become empty
        /// strings, which the Has*Filter checks treat as unset.
        /// </summary>
        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            QueryFilters filters = QueryFilters.Instance;

            // A cleared picker gives null, which becomes the matching sentinel so that no date
            // bound is applied.
            filters.StartDate = startDatePicker.SelectedDate ?? DateTime.MinValue;
            filters.EndDate = endDatePicker.SelectedDate ?? DateTime.MaxValue;
            filters.UUID = uuidTextBox.Text;
            filters.JobUUID = jobUUIDTextBox.Text;
            // Same enum-to-position assumption as in Initialize, read in the other direction.
            filters.Result = (OperationResult)opResultCombo.SelectedIndex;

            filters.CustomComputerId = compIdTextBox.Text;
            filters.Username = usernameTextBox.Text;
            filters.CustomField = customFieldTextBox.Text;

            filters.DiskSerial = driveSerialTextBox.Text;
            filters.ComputerSerial = compSerialTextBox.Text;
            filters.WipePattern = wipePatternTextBox.Text;
            switch (opTypeCombo.SelectedIndex)
            {
                case OP_TYPE_WIPE_INDEX: filters.OperationType = OP_TYPE_WIPE; break;
                case OP_TYPE_VERIFY_INDEX: filters.OperationType = OP_TYPE_VERIFY; break;
                case OP_TYPE_Q_VERIFY_INDEX: filters.OperationType = OP_TYPE_Q_VERIFY; break;
                case OP_TYPE_HARDWARE_INDEX: filters.OperationType = OP_TYPE_HARDWARE; break;
                case OP_TYPE_VERIDRIVE_INDEX: filters.OperationType = OP_TYPE_VERIDRIVE; break;
                case OP_TYPE_DETALYS_INDEX: filters.OperationType = OP_TYPE_DETALYS; break;
                default: filters.OperationType = ""; break;
            }
            // Cleared first so rows removed in the dialog disappear; after this the shared list
            // holds the same objects as the list view, not copies.
            filters.UserFields.Clear();
            if (customListView.HasItems)
            {
                for (int i = 0; i < customListView.Items.Count; i++)
                {
                    filters.UserFields.Add((UserField)customListView.Items.GetItemAt(i));
                }
            }

            filters.DeviceSerial = mobileSerialTextBox.Text;
            filters.LicenseName = mobileLicenseTextBox.Text;
            filters.LicenseId = mobileLicenseIDTextBox.Text;
            filters.WipeId = mobileWipeIDTextBox.Text;
            filters.DeviceIMEI = mobileIMEITextBox.Text;

            // Setting DialogResult closes a window shown with ShowDialog and returns true to the
            // caller.
            DialogResult = true;
        }

        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, and nothing has
            // been written to the shared filters.
            Close();
        }

        private void OnClickAddCustomField(object sender, RoutedEventArgs e)
        {
            Dialogs.CustomField newField = new Dialogs.CustomField();
            newField.Owner = this;
            // Only an accepted dialog adds a row; the new UserField takes the name and value
            // exactly as entered.
            if (newField.ShowDialog() == true)
            {
                customListView.Items.Add(new UserField(newField.CustomFieldName, newField.CustomFieldValue));
            }
        }

        private void OnClickRemoveCustomField(object sender, RoutedEventArgs e)
        {
            int index = customListView.SelectedIndex;
            // Clearing the selection before removing the row raises OnCustomFieldSelectionChanged,
            // which disables the remove button now that nothing is selected.
            customListView.SelectedIndex = -1;
            customListView.Items.RemoveAt(index);
        }

        private void OnCustomFieldSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The button is enabled only for a selected row whose text is not empty.
            if (customListView.SelectedIndex != -1 && customListView.SelectedItem.ToString().Length > 0)
            {
                removeButton.IsEnabled = true;
            }
            else
            {
                removeButton.IsEnabled = false;
            }
        }

        private void OnDoubleClickFieldSelection(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int index = customListView.SelectedIndex;
            if (index >= 0)
            {
                // Editing goes through the same dialog as adding, prefilled with the current name
                // and value.
                UserField selectedField = customListView.Items[index] as UserField;
                if (selectedField != null)
                {
                    Dialogs.CustomField updateField = new Dialogs.CustomField();
                    updateField.Owner = this;

                    updateField.CustomFieldName = selectedField.Name;
                    updateField.CustomFieldValue = selectedField.Value;
                    if (updateField.ShowDialog() == true)
                    {
                        selectedField.Name = updateField.CustomFieldName;
                        selectedField.Value = updateField.CustomFieldValue;
                        // UserField raises no change notifications, so the list has to be
                        // refreshed to show the new name and value.
                        customListView.Items.Refresh();
                    }
                }
            }
        }
    }

    /// <summary>
    /// A name and value pair that CreateCriteria matches against the fields stored with a job.
    /// </summary>
    public class UserField
    {
        public UserField(string n, string v)
        {
            Name = n;
            Value = v;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// A process-wide singleton: the private constructor and the static Instance give one set of
    /// filters, shared by the dialog and every query built from it.
    /// </summary>
    public class QueryFilters
    {
        /// <summary>
        /// Property initializers run before the constructor body, so this list already exists when
        /// the constructor calls Reset and Reset clears it.
        /// </summary>
        public List<UserField> UserFields { get; set; } = new List<UserField>();
        public static QueryFilters Instance { get; } = new QueryFilters();

        private QueryFilters()
        {
            Reset();
        }

        /// <summary>
        /// Returns every filter to its "no filter" sentinel; after this call Active is false.
        /// </summary>
        public void Reset()
        {
            StartDate = DateTime.MinValue;
            EndDate = DateTime.MaxValue;
            Result = OperationResult.Unknown;
            ComputerSerial = "";
            DiskSerial = "";
            DeviceSerial = "";
            DeviceIMEI = "";
            OperationType = "";
            WipePattern = "";
            UUID = "";
            JobUUID = "";
            WipeId = "";
            LicenseId = "";
            LicenseName = "";
            CustomComputerId = "";
            Username = "";
            CustomField = "";
            UserFields.Clear();
            // The id filters are null when unset, so HasDeviceFilter tests them for null rather
            // than for emptiness.
            ComputerId = null;
            HardDiskId = null;
            AndroidDeviceId = null;
            IOSDeviceId = null;
            MobileDeviceId = "";
        }

        public bool HasDeviceFilter()
        {
            return ComputerId != null || HardDiskId != null ||
                AndroidDeviceId != null || IOSDeviceId != null || !string.IsNullOrEmpty(MobileDeviceId);
        }

        /// <summary>
        /// The dates and the result appear in both this check and HasWipeDriveFilter, because those
        /// filters apply to disk logs and mobile logs alike.
        /// </summary>
        public bool HasMobileFilter()
        {
            return StartDate > DateTime.MinValue || EndDate < DateTime.MaxValue ||
                Result != OperationResult.Unknown || !string.IsNullOrEmpty(DeviceSerial) || !string.IsNullOrEmpty(DeviceIMEI) ||
                !string.IsNullOrEmpty(WipeId) || !string.IsNullOrEmpty(LicenseId) || !string.IsNullOrEmpty(LicenseName);
        }

        /// <summary>
        /// WipeId is listed here as well as in HasMobileFilter.
        /// </summary>
        public bool HasWipeDriveFilter()
        {
            return StartDate > DateTime.MinValue || EndDate < DateTime.MaxValue ||
                Result != OperationResult.Unknown || !string.IsNullOrEmpty(ComputerSerial) || !string.IsNullOrEmpty(DiskSerial) ||
                !string.IsNullOrEmpty(OperationType) || !string.IsNullOrEmpty(WipePattern) || !string.IsNullOrEmpty(Username) ||
                !string.IsNullOrEmpty(CustomComputerId) || !string.IsNullOrEmpty(CustomField) || !string.IsNullOrEmpty(UUID) ||
                !string.IsNullOrEmpty(JobUUID) || !string.IsNullOrEmpty(WipeId) || UserFields.Count > 0;
        }

        /// <summary>
        /// True when any one of the three groups has a filter set; for example, a start date alone
        /// is enough.
        /// </summary>
        public Boolean Active
        {
            get
            {
                if (HasDeviceFilter() || HasWipeDriveFilter() || HasMobileFilter())
                {
                    return true;
                }
                return false;
            }
        }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public OperationResult Result { get; set; }
        public string WipePattern { get; set; }
        public string ComputerSerial { get; set; }
        public string DiskSerial { get; set; }
        public string OperationType { get; set; }
        public string UUID { get; set; }
        public string JobUUID { get; set; }
        public string CustomComputerId { get; set; }
        public string Username { get; set; }
        public string CustomField { get; set; }
        public string DeviceSerial { get; set; }
        public string DeviceIMEI { get; set; }
        public string WipeId { get; set; }
        public string LicenseId { get; set; }
        public string LicenseName { get; set; }

        public int? ComputerId { get; set; }
        public int? HardDiskId { get; set; }
        public int? AndroidDeviceId { get; set; }
        public int? IOSDeviceId { get; set; }
        public string MobileDeviceId { get; set; }

        /// <summary>
        /// The number of T records that the filters let through.
        /// </summary>
        public int Count<T>() where T : class
        {
            // Uses the same criteria as GetPage, so the count matches the total number of records
            // that paging can reach.
            return ActiveRecordMediator<T>.Count(CreateCriteria<T>());
        }

        /// <summary>
        /// One page of the T records that the filters let through, newest first where the record
        /// has a time and then by key, so that pages are stable.
        /// </summary>
        public T[] GetPage<T>(int startingIndex, int numberOfRecords) where T : class
        {
            // ElvivexDevice is keyed by DeviceId; every other type is ordered by its Id.
            string key = typeof(T) == typeof(ElvivexDevice) ? "DeviceId" : "Id";
            // The time property is chosen by type or found by reflection: a type with a StartTime
            // property gets it, and a type without one gets none.
            string time = typeof(T) == typeof(ElvivexVolumeOperation) ? "Timestamp"
                : typeof(T).GetProperty("StartTime") != null ? "StartTime" : null;
            // With a time, the orders are time descending then key descending; the key breaks ties
            // between equal times, so no record is repeated or skipped between pages. Without a
            // time, only the key orders the records.
            var orders = time == null ? new[] { Order.Desc(key) } : new[] { Order.Desc(time), Order.Desc(key) };
            // startingIndex is a zero-based offset into the ordered results, and numberOfRecords
            // is the largest page size returned.
            return ActiveRecordMediator<T>.SlicedFindAll(startingIndex, numberOfRecords, CreateCriteria<T>(), orders);
        }

        /// <summary>
        /// The query for T narrowed by every filter that T carries. A filter that T does not
        /// carry does not narrow it; the id filters set by the jump buttons narrow only their own
        /// record type.
        /// </summary>
        public DetachedCriteria CreateCriteria<T>()
        {
            // A criteria for a type not listed below is returned with no restrictions.
            var criteria = DetachedCriteria.For<T>();
            Type type = typeof(T);
            if (type == typeof(DiskOperationLog))
            {
                // A disk log's success is a boolean, so the Success and Failure results become
                // true and false on its Success property.
                FilterDatesAndResult(criteria, Projections.Property("StartTime"), Restrictions.Eq("Success", true), Restrictions.Eq("Success", false));
                criteria.Filter("UUID", UUID);
                criteria.Filter("JobUUID", JobUUID);
                criteria.Filter("PatternName", WipePattern);
                criteria.Filter("Username", Username);
                criteria.Filter("CustomComputerId", CustomComputerId);
                criteria.Filter("CustomField", CustomField);
                // The alias adds a join, so it is created only when an operation type is set, and
                // unfiltered queries stay free of the join.
                if (!string.IsNullOrEmpty(OperationType))
                {
                    criteria.CreateAlias("DiskOperationType", "operationType").Add(Restrictions.Eq("operationType.Name", OperationType));
                }
                FilterDisk(criteria);
                // Each user field adds its own subquery and the subqueries are combined with AND;
                // with two fields, a log passes only if its JobUUID has a stored value for both
                // field names.
                foreach (var field in UserFields)
                {
                    var jobs = DetachedCriteria.For<JobUserFields>()
                        .Add(Restrictions.Eq("FieldName", field.Name))
                        .SetProjection(Projections.Property("JobUUID"));
                    jobs.Filter("FieldValue", field.Value);
                    // The subquery projects JobUUID, so the match is on the job and not on the
                    // individual log.
                    criteria.Add(Subqueries.PropertyIn("JobUUID", jobs));
                }
            }
            else if (type == typeof(HardDisk))
            {
                criteria.Filter("Serial", DiskSerial);
                // The join through the disk's computer is made only when a computer serial is
                // given.
                if (!string.IsNullOrEmpty(ComputerSerial))
                {
                    criteria.CreateAlias("Computer", "computer").Filter("computer.ComputerSerial", ComputerSerial);
                }
                criteria.Filter("Id", HardDiskId);
            }
            else if (type == typeof(Computer))
            {
                criteria.Filter("ComputerSerial", ComputerSerial);
                // A computer passes when at least one hard disk linked to it has the serial; the
                // subquery compares ids and needs no join from the computer side.
                if (!string.IsNullOrEmpty(DiskSerial))
                {
                    var disks = DetachedCriteria.For<HardDisk>().SetProjection(Projections.Property("Computer.Id"));
                    disks.Filter("Serial", DiskSerial);
                    criteria.Add(Subqueries.PropertyIn("Id", disks));
                }
                criteria.Filter("Id", ComputerId);
            }
            else if (type == typeof(AndroidOperationLog))
            {
                // An Android log's Result is "1" when the wipe succeeded.
                FilterDatesAndResult(criteria, Projections.Property("StartTime"), Restrictions.Eq("Result", "1"), Restrictions.Not(Restrictions.Eq("Result", "1")));
                // The Android log reaches the device serial and IMEI through its AndroidDevice
                // link.
                FilterDevice(criteria, "AndroidDevice", "SerialNumber");
                criteria.Filter("WipeID", WipeId);
                criteria.Filter("LicenseId", LicenseId);
                criteria.Filter("LicenseName", LicenseName);
            }
            else if (type == typeof(AndroidDevice))
            {
                FilterDevice(criteria, null, "SerialNumber");
                criteria.Filter("Id", AndroidDeviceId);
            }
            else if (type == typeof(IOSOperationLog))
            {
                FilterDatesAndResult(criteria, Projections.Property("StartTime"), Restrictions.Eq("Success", true), Restrictions.Eq("Success", false));
                FilterDevice(criteria, "IOSDevice", "Serial");
            }
            else if (type == typeof(IOSDevice))
            {
                FilterDevice(criteria, null, "Serial");
                criteria.Filter("Id", IOSDeviceId);
            }
            else if (type == typeof(ElvivexVolumeOperation))
            {
                // The timestamp's column type reads only, so the dates are compared with it cast
                // to a plain date and time.
                FilterDatesAndResult(criteria, Projections.Cast(NHibernateUtil.DateTime, Projections.Property("Timestamp")), Restrictions.Eq("Status", ElvivexOperationStatus.Success), Restrictions.Eq("Status", ElvivexOperationStatus.Failure));
                FilterDevice(criteria, "Device", "SerialNumber");
                criteria.Filter("Uid", WipeId);
                // The license join is created only when a license id or name is given; both are
                // then passed through Filter, including one that may be empty.
                if (!string.IsNullOrEmpty(LicenseId) || !string.IsNullOrEmpty(LicenseName))
                {
                    criteria.CreateAlias("License", "license");
                    criteria.Filter("license.LicenseId", LicenseId);
                    criteria.Filter("license.ProductName", LicenseName);
                }
            }
            else if (type == typeof(ElvivexDevice))
            {
                FilterDevice(criteria, null, "SerialNumber");
                // An exact match on the device id, unlike the other filters, which go through
                // Filter.
                if (!string.IsNullOrEmpty(MobileDeviceId))
                {
                    criteria.Add(Restrictions.Eq("DeviceId", MobileDeviceId));
                }
            }
            // The caller gets the detached criteria, which Count and GetPage bind to a session
            // through ActiveRecordMediator.
            return criteria;
        }

        /// <summary>
        /// The dates bound the start time, the end date taking in its whole day; the result picks
        /// one of the two restrictions.
        /// </summary>
        private void FilterDatesAndResult(DetachedCriteria criteria, IProjection time, ICriterion success, ICriterion failure)
        {
            // Each bound is added only when it differs from its sentinel, so an unset side leaves
            // that side of the range open.
            if (StartDate != DateTime.MinValue)
            {
                criteria.Add(Restrictions.Ge(time, StartDate));
            }
            if (EndDate != DateTime.MaxValue)
            {
                // The end date's time of day is dropped and one day is added. An end date of day D
                // then gives the bound "before midnight starting D+1", so a record at 23:59 on D
                // still passes.
                criteria.Add(Restrictions.Lt(time, EndDate.Date.AddDays(1)));
            }
            if (Result != OperationResult.Unknown)
            {
                // Any Result other than Unknown and Success selects the failure restriction.
                criteria.Add(Result == OperationResult.Success ? success : failure);
            }
        }

        /// <summary>
        /// The drive and computer serials of a disk log, through its hard disk.
        /// </summary>
        private void FilterDisk(DetachedCriteria criteria)
        {
            // The HardDisk join is created only when a disk or computer serial is given, so
            // unfiltered logs need no join.
            if (!string.IsNullOrEmpty(DiskSerial) || !string.IsNullOrEmpty(ComputerSerial))
            {
                criteria.CreateAlias("HardDisk", "disk");
                criteria.Filter("disk.Serial", DiskSerial);
                // The computer join is nested on the disk alias, so the path goes from the log to
                // its disk and then to the disk's computer.
                if (!string.IsNullOrEmpty(ComputerSerial))
                {
                    criteria.CreateAlias("disk.Computer", "computer").Filter("computer.ComputerSerial", ComputerSerial);
                }
            }
        }

        /// <summary>
        /// The device serial and IMEI, on the device itself or through the record's device link.
        /// </summary>
        private void FilterDevice(DetachedCriteria criteria, string deviceProperty, string serialProperty)
        {
            string prefix = "";
            // A null deviceProperty means T is the device type itself, so its serial and IMEI are
            // read directly. Otherwise the device link is joined, but only when a serial or IMEI
            // is set.
            if (deviceProperty != null && (!string.IsNullOrEmpty(DeviceSerial) || !string.IsNullOrEmpty(DeviceIMEI)))
            {
                criteria.CreateAlias(deviceProperty, "device");
                prefix = "device.";
            }
            // Filter is called even for empty values; the prefix decides whether the property is
            // read through the device alias or on T itself.
            criteria.Filter(prefix + serialProperty, DeviceSerial);
            criteria.Filter(prefix + "IMEI", DeviceIMEI);
        }
    }
}
