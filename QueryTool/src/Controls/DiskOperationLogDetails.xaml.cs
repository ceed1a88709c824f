/*
 * Shows one DiskOperationLog record in a details panel. It fills named text blocks and sets their
 * visibility from the record and its related data. Load runs everything inside one ActiveRecord
 * session scope: it reattaches the entity, reads its lazy relations, and, for VeriDrive logs,
 * queries two more tables by UUID. Each call resets every element that differs between the
 * VeriDrive and wipe layouts, so a panel reused for another record keeps no stale layout. Two
 * button handlers raise bubbling routed events that an ancestor element can handle.
 */
using Castle.ActiveRecord;
using NHibernate.Criterion;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QueryToolModels;

namespace QueryTool.Controls
{
    /// <summary>
    /// Interaction logic for DiskOperationLogDetails.xaml
    /// </summary>
    public partial class DiskOperationLogDetails : RecordDetails<DiskOperationLog>
    {
        /// <summary>
        /// Bubbling routed event raised by OnClickViewSmart. It travels from this control up
        /// through its ancestors, so any container can handle it through the SmartInfoClicked
        /// wrapper or AddHandler.
        /// </summary>
        public static readonly RoutedEvent SmartInfoClickedEvent = EventManager.RegisterRoutedEvent(
            "SmartInfoClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DiskOperationLogDetails));

        /// <summary>
        /// Bubbling routed event raised by OnClickViewDisk. It is registered and exposed the same
        /// way as SmartInfoClickedEvent.
        /// </summary>
        public static readonly RoutedEvent ViewDiskClickedEvent = EventManager.RegisterRoutedEvent(
            "ViewDiskClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DiskOperationLogDetails));

        public DiskOperationLogDetails() : base()
        {
            // Loads the markup and assigns the named fields such as titledTextBlockPasses. Load
            // depends on these fields, so it must not run before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Override that fills the panel for one log. It returns early on null, and for any other
        /// log it sets text and visibility of every dependent element.
        /// </summary>
        protected override void Load(DiskOperationLog log)
        {
            // A null log disables the panel and clears the data context, so bindings show nothing.
            // The return then skips the session and all field updates.
            IsEnabled = log != null;
            DataContext = log;
            if (log == null) return;
            // One session scope spans the reattach, the lazy loads and both VeriDrive queries, and
            // it is disposed when the block ends.
            using (new SessionScope())
            {
                // Called before any related data below is read, so that NISTMethodType, JobFields,
                // SmartInfo and PreTestLog are loaded through this session.
                log.Reattach();
                // A stored pass count of 0 means it was not recorded. For WipeDrive logs it is
                // derived from the pattern name instead. This changes the in-memory entity.
                if (log.NumPasses == 0)
                {
                    // Contains is an ordinal, case-sensitive test, so the tool name must hold
                    // exactly "WipeDrive". Logs from other tools keep their 0.
                    if (log.Tool.Contains("WipeDrive"))
                        log.NumPasses = Utils.GetPassesFromName(log.PatternName);
                }
                // Written after the possible adjustment, so a non-WipeDrive log with no recorded
                // passes shows "0".
                titledTextBlockPasses.Text = log.NumPasses.ToString();
                // The NIST method types are lazy references, so they are read in this session.
                titledTextBlockNISTMethod.Text = log.NISTMethodType?.Method;
                // With ?. a missing reference gives null text, which the text block shows as empty
                // rather than throwing.
                titledTextBlockNISTRequiredMethod.Text = log.NISTRequiredMethodType?.Method;

                // Cleared before refilling, so rows from the previously shown log do not pile up.
                if (jobUserFieldsGrid != null) jobUserFieldsGrid.Items.Clear();
                // A non-empty JobUUID marks a job-linked log. Such a log lists its job user fields
                // and hides the custom fields panel; otherwise the reverse holds.
                if (log.JobUUID.Length > 0)
                {
                    foreach (JobUserFields jobUserField in log.JobFields)
                        jobUserFieldsGrid.Items.Add(jobUserField);
                    jobUserFieldsGrid.Visibility = System.Windows.Visibility.Visible;
                    titledTextBlockJobUserFields.Visibility = System.Windows.Visibility.Visible;

                    customFieldsDetails.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (customFieldsDetails != null)
                {
                    customFieldsDetails.Visibility = System.Windows.Visibility.Visible;
                    // Selects the first custom field, or null when the log has none.
                    customFieldsDetails.SelectedItem = log.CustomFields.FirstOrDefault();
                    jobUserFieldsGrid.Visibility = System.Windows.Visibility.Collapsed;
                    titledTextBlockJobUserFields.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                    customFieldsDetails.SelectedItem = null;

                // A negative TimeSpan has negative components; for example, minus 90 seconds gives
                // Minutes -1 and Seconds -30. Such a duration is reported as incomplete, and this
                // test runs before Success so it takes priority. Anything other than Success ==
                // true gives "Fail".
                if (log.Duration.Minutes < 0 || log.Duration.Hours < 0 || log.Duration.Seconds < 0)
                    titledTextBlockLogResults.Text = "Incomplete report information";
                else if (log.Success == true)
                    titledTextBlockLogResults.Text = "Success";
                else
                    titledTextBlockLogResults.Text = "Fail";

                // Without a TPM action the block is Hidden, not Collapsed, so it keeps its layout
                // space; its text is set to a placeholder.
                if (log.TpmActionType != null)
                {
                    titledTextBlockTPMAction.Visibility = System.Windows.Visibility.Visible;
                    titledTextBlockTPMAction.Text = log.TpmActionType.ToString();
                }
                else
                {
                    titledTextBlockTPMAction.Visibility = System.Windows.Visibility.Hidden;
                    titledTextBlockTPMAction.Text = "Not recorded";
                }
                // A count of -1 marks an unrecorded value and hides the field. Both branches below
                // set these two again: the VeriDrive branch always collapses them.
                titledTextBlockSectorsOverwritten.Visibility = (log.SectorsOverwritten == -1) ? Visibility.Collapsed : Visibility.Visible;
                titledTextBlockSectorsNotOverwritten.Visibility = (log.SectorsNotOverwritten == -1) ? Visibility.Collapsed : Visibility.Visible;

                // The reason block shows only when a reason string is present.
                titledTextBlockNISTRequiredMethodReason.Visibility = (log.NistMethodTypeReason.Length > 0) ?
                    Visibility.Visible : Visibility.Collapsed;

                // Collapsed first, so a log with no Reallocated_Sector_Ct entry keeps it hidden.
                // The loop stops at the first entry with that name, and a raw value of "-1" hides
                // the block.
                titledTextBlockReallocSectorCount.Visibility = Visibility.Collapsed;
                foreach (SmartInfo smartInfo in log.SmartInfo)
                {
                    if (smartInfo.Name.CompareTo("Reallocated_Sector_Ct") == 0)
                    {
                        if (smartInfo.RawValue.CompareTo("-1") != 0)
                        {
                            titledTextBlockReallocSectorCount.Text = smartInfo.RawValue;
                            titledTextBlockReallocSectorCount.Visibility = Visibility.Visible;
                        }
                        else
                            titledTextBlockReallocSectorCount.Visibility = Visibility.Collapsed;
                        break;
                    }
                }

                // VeriDrive logs use a verification layout: wipe-specific fields are collapsed and
                // verification fields shown. The else branch sets each of these same elements
                // back, so switching between log types stays consistent.
                if (log.Tool.Contains("VeriDrive"))
                {
                    titledTextBlockPasses.Visibility = Visibility.Collapsed;
                    titledTextBlockErrors.Visibility = Visibility.Collapsed;
                    titledTextBlockDirtySectors.Visibility = Visibility.Collapsed;
                    titledTextBlockHpaRemoved.Visibility = Visibility.Collapsed;
                    titledTextBlockDcoRemoved.Visibility = Visibility.Collapsed;
                    titledTextBlockSectorsOverwritten.Visibility = Visibility.Collapsed;
                    titledTextBlockSectorsNotOverwritten.Visibility = Visibility.Collapsed;
                    titledTextBlockSecureErasePasses.Visibility = Visibility.Collapsed;
                    titledTextBlockCustomComputerId.Visibility = Visibility.Collapsed;
                    titledTextBlockCustomField.Visibility = Visibility.Collapsed;
                    titledTextBlockUsername.Visibility = Visibility.Collapsed;
                    titledTextBlockKernelVer.Visibility = Visibility.Collapsed;
                    titledTextBlockPreSmart.Visibility = Visibility.Collapsed;
                    titledTextBlockPostSmart.Visibility = Visibility.Collapsed;
                    buttonSmartDetails.Visibility = Visibility.Collapsed;
                    titledTextBlockJobUserFields.Visibility = Visibility.Collapsed;
                    titledTextBlockLogResults.Visibility = Visibility.Collapsed;
                    jobUserFieldsGrid.Visibility = Visibility.Collapsed;
                    titledTextBlockPattern.Visibility = Visibility.Collapsed;
                    titledTextBlockSectorsVerified.Visibility = Visibility.Collapsed;
                    titledTextBlockNISTMethod.Visibility = Visibility.Collapsed;

                    titledTextBlockDriveSelectionMethod.Visibility = Visibility.Visible;
                    titledTextBlockNumberOfDrivesSelected.Visibility = Visibility.Visible;
                    titledTextBlockTotalNumberOfDrivesAvailable.Visibility = Visibility.Visible;

                    titledTextBlockMethod.Visibility = Visibility.Visible;
                    titledTextBlockExpectedRepeatedByte.Visibility = Visibility.Visible;
                    titledTextBlockExpectedPercentToVerify.Visibility = Visibility.Visible;
                    titledTextBlockActualCandidatePercentVerified.Visibility = Visibility.Visible;
                    titledTextBlockUserAccessibleSectorsOnDrive.Visibility = Visibility.Visible;
                    titledTextBlockNumSectorsCheckedDuringVerification.Visibility = Visibility.Visible;
                    titledTextBlockSkippedSectorsAtBeginning.Visibility = Visibility.Visible;
                    titledTextBlockSkippedSectorsAtEnd.Visibility = Visibility.Visible;
                    titledTextBlockDriveErrorsDetected.Visibility = Visibility.Visible;
                    titledTextBlockDriveByteErrorsDetected.Visibility = Visibility.Visible;

                    // The job record is matched on the log's JobUUID, and the query result may be
                    // served from the query cache. FindFirst returns null when nothing matches;
                    // the three text blocks then keep whatever text they held before.
                    DetachedCriteria jobCriteria = DetachedCriteria.For<VeriDriveJobInfo>();
                    jobCriteria.SetCacheable(true);
                    jobCriteria.Add(Restrictions.Eq("UUID", log.JobUUID));
                    VeriDriveJobInfo jobInfo = ActiveRecordMediator<VeriDriveJobInfo>.FindFirst(jobCriteria);
                    if (jobInfo != null)
                    {
                        titledTextBlockDriveSelectionMethod.Text = jobInfo.VeriDriveSelectionMethod.ToString();
                        titledTextBlockNumberOfDrivesSelected.Text = jobInfo.NumberOfDrivesSelected.ToString();
                        titledTextBlockTotalNumberOfDrivesAvailable.Text = jobInfo.TotalNumberOfDrivesAvailable.ToString();
                    }

                    // The operation record is matched on the log's own UUID, not the job UUID.
                    // With no match, the verification text blocks keep their earlier text.
                    DetachedCriteria operationCriteria = DetachedCriteria.For<VeriDriveOperationLog>();
                    operationCriteria.SetCacheable(true);
                    operationCriteria.Add(Restrictions.Eq("UUID", log.UUID));
                    VeriDriveOperationLog operationInfo = ActiveRecordMediator<VeriDriveOperationLog>.FindFirst(operationCriteria);
                    if (operationInfo != null)
                    {
                        titledTextBlockMethod.Text = operationInfo.Method;
                        titledTextBlockExpectedRepeatedByte.Text = operationInfo.ExpectedRepeatedByte;
                        titledTextBlockExpectedPercentToVerify.Text = operationInfo.ExpectedPercentToVerify;
                        titledTextBlockActualCandidatePercentVerified.Text = operationInfo.ActualCandidatePercentVerified;
                        titledTextBlockUserAccessibleSectorsOnDrive.Text = operationInfo.UserAccessibleSectorsOnDrive.ToString();
                        titledTextBlockNumSectorsCheckedDuringVerification.Text = operationInfo.NumSectorsCheckedDuringVerification.ToString();
                        titledTextBlockSkippedSectorsAtBeginning.Text = operationInfo.SkippedSectorsAtBeginning.ToString();
                        titledTextBlockSkippedSectorsAtEnd.Text = operationInfo.SkippedSectorsAtEnd.ToString();
                        titledTextBlockDriveByteErrorsDetected.Text = operationInfo.DriveByteErrorsDetected.ToString();
                    }
                }
                else
                {
                    // Restores each element the VeriDrive branch changed. Job user fields follow
                    // the JobUUID test made earlier.
                    titledTextBlockPasses.Visibility = Visibility.Visible;
                    titledTextBlockErrors.Visibility = Visibility.Visible;
                    titledTextBlockDirtySectors.Visibility = Visibility.Visible;
                    titledTextBlockHpaRemoved.Visibility = Visibility.Visible;
                    titledTextBlockDcoRemoved.Visibility = Visibility.Visible;
                    titledTextBlockSectorsOverwritten.Visibility = (log.SectorsOverwritten == -1) ? Visibility.Collapsed : Visibility.Visible;
                    titledTextBlockSectorsNotOverwritten.Visibility = (log.SectorsNotOverwritten == -1) ? Visibility.Collapsed : Visibility.Visible;
                    // Set Visible here, but the pass-count check after both branches has the final
                    // say.
                    titledTextBlockSecureErasePasses.Visibility = Visibility.Visible;
                    titledTextBlockCustomComputerId.Visibility = Visibility.Visible;
                    titledTextBlockCustomField.Visibility = Visibility.Visible;
                    titledTextBlockUsername.Visibility = Visibility.Visible;
                    titledTextBlockKernelVer.Visibility = Visibility.Visible;
                    titledTextBlockPreSmart.Visibility = Visibility.Visible;
                    titledTextBlockPostSmart.Visibility = Visibility.Visible;
                    buttonSmartDetails.Visibility = Visibility.Visible;
                    // The job fields keep the either-or choice made with the custom fields above.
                    titledTextBlockJobUserFields.Visibility = (log.JobUUID.Length > 0) ? Visibility.Visible : Visibility.Collapsed;
                    titledTextBlockLogResults.Visibility = Visibility.Visible;
                    jobUserFieldsGrid.Visibility = (log.JobUUID.Length > 0) ? Visibility.Visible : Visibility.Collapsed;
                    titledTextBlockPattern.Visibility = Visibility.Visible;
                    titledTextBlockSectorsVerified.Visibility = Visibility.Visible;
                    titledTextBlockNISTMethod.Visibility = Visibility.Visible;

                    titledTextBlockDriveSelectionMethod.Visibility = Visibility.Collapsed;
                    titledTextBlockNumberOfDrivesSelected.Visibility = Visibility.Collapsed;
                    titledTextBlockTotalNumberOfDrivesAvailable.Visibility = Visibility.Collapsed;

                    titledTextBlockMethod.Visibility = Visibility.Collapsed;
                    titledTextBlockExpectedRepeatedByte.Visibility = Visibility.Collapsed;
                    titledTextBlockExpectedPercentToVerify.Visibility = Visibility.Collapsed;
                    titledTextBlockActualCandidatePercentVerified.Visibility = Visibility.Collapsed;
                    titledTextBlockUserAccessibleSectorsOnDrive.Visibility = Visibility.Collapsed;
                    titledTextBlockNumSectorsCheckedDuringVerification.Visibility = Visibility.Collapsed;
                    titledTextBlockSkippedSectorsAtBeginning.Visibility = Visibility.Collapsed;
                    titledTextBlockSkippedSectorsAtEnd.Visibility = Visibility.Collapsed;
                    titledTextBlockDriveErrorsDetected.Visibility = Visibility.Collapsed;
                    titledTextBlockDriveByteErrorsDetected.Visibility = Visibility.Collapsed;
                }

                // The pre-test log is read inside the session; when it is null, its three fields
                // are collapsed.
                PreTestLog preTestLog = log.PreTestLog;
                if (preTestLog != null)
                {
                    titledTextBlockPreTestResult.Visibility = Visibility.Visible;
                    titledTextBlockPreTestResult.Text = preTestLog.OperationStatus.ToString();
                    titledTextBlockPreTestSectorsRead.Visibility = Visibility.Visible;
                    titledTextBlockPreTestSectorsRead.Text = preTestLog.SectorsRead.ToString();
                    titledTextBlockPreTestDurationSeconds.Visibility = Visibility.Visible;
                    titledTextBlockPreTestDurationSeconds.Text = preTestLog.DurationSeconds.ToString();
                }
                else
                {
                    titledTextBlockPreTestResult.Visibility = Visibility.Collapsed;
                    titledTextBlockPreTestSectorsRead.Visibility = Visibility.Collapsed;
                    titledTextBlockPreTestDurationSeconds.Visibility = Visibility.Collapsed;
                }

                // Runs after both branches, so these checks override them. For example, a
                // VeriDrive log with SecureErasePasses 2 shows the field again, while a wipe log
                // with 0 passes hides it. A pass count of zero or less hides each erase field.
                titledTextBlockSecureErasePasses.Visibility = (0 < log.SecureErasePasses) ? Visibility.Visible : Visibility.Collapsed;
                titledTextBlockSanitizeCryptoErasePasses.Visibility = (0 < log.SanitizeDeviceCryptoErasePasses) ? Visibility.Visible : Visibility.Collapsed;
                titledTextBlockSanitizeBlockErasePasses.Visibility = (0 < log.SanitizeDeviceBlockErasePasses) ? Visibility.Visible : Visibility.Collapsed;
                titledTextBlockSanitizeOverwriteErasePasses.Visibility = (0 < log.SanitizeDeviceOverwritePasses) ? Visibility.Visible : Visibility.Collapsed;
                titledTextBlockOPALCryptoErasePasses.Visibility = (0 < log.OpalCryptoErasePasses) ? Visibility.Visible : Visibility.Collapsed;
                // -1 marks an unrecorded value; 0 or more shows the field.
                titledTextBlockSSDPercentageOfLifeUsed.Visibility = (-1 < log.SSDPercentageOfLifeUsed) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Event raised when the user has requested smart info be shown (by clicking a button)
        /// </summary>
        public event RoutedEventHandler SmartInfoClicked
        {
            // Handlers are stored by the routed event system on this element rather than in a
            // delegate field, so bubbling and class handling apply to them.
            add { AddHandler(SmartInfoClickedEvent, value); }
            remove { RemoveHandler(SmartInfoClickedEvent, value); }
        }

        /// <summary>
        /// Event raised when the user has requested the DiskOperationLog be viewed (by clicking a button)
        /// </summary>
        public event RoutedEventHandler ViewDiskClicked
        {
            // Same wrapper pattern as SmartInfoClicked, backed by ViewDiskClickedEvent.
            add { AddHandler(ViewDiskClickedEvent, value); }
            remove { RemoveHandler(ViewDiskClickedEvent, value); }
        }

        private void OnClickViewDisk(object sender, RoutedEventArgs e)
        {
            // The arguments carry only the event identity, and the source is this control.
            // Handlers get no log from the arguments themselves.
            RaiseEvent(new RoutedEventArgs(ViewDiskClickedEvent));
        }

        private void OnClickViewSmart(object sender, RoutedEventArgs e)
        {
            // Raises the SMART request from this control; it bubbles upward in the same way as the
            // view-disk event.
            RaiseEvent(new RoutedEventArgs(SmartInfoClickedEvent));
        }
    }
}
