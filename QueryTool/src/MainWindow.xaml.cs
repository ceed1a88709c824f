/*
 * Hosts the main tabbed window, whose grids all read from the shared QueryFilters singleton.
 * Filter dialogs, keyboard shortcuts and the "view" buttons change that singleton, then call
 * RefreshFilter on the grids that must pick up the change, and SetFilterMessage shows whether any
 * filter is active. The computer, hard disk and disk operation log grids are refreshed on each
 * general filter change, while the mobile grids are refreshed only when a mobile filter may be
 * involved. On load, tabs whose grid reports no rows are hidden, and F5 evicts the NHibernate
 * caches before refreshing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QueryTool.Properties;
using QueryTool.Dialogs;
using QueryTool.Grids;
using QueryToolModels;
using Castle.ActiveRecord;

using NHibernate;


namespace QueryTool
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window
	{
		public static RoutedCommand QuickFilterUUID = new RoutedCommand();
		public static RoutedCommand QuickFilterSerial = new RoutedCommand();
		public static RoutedCommand QuickRefresh = new RoutedCommand();

		/// <summary>
		/// Binds Ctrl+U, Ctrl+S and F5 to the quick filter and refresh handlers. A null or empty
		/// version leaves the title unchanged. The audit and settings buttons start hidden, and
		/// nothing in this class shows them again.
		/// </summary>
		public MainWindow(string version)
		{
			InitializeComponent();

			QuickFilterUUID.InputGestures.Add(new KeyGesture(Key.U, ModifierKeys.Control));
			CommandBindings.Add(new CommandBinding(QuickFilterUUID, OnQuickFilterUUID));

			QuickFilterSerial.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));
			CommandBindings.Add(new CommandBinding(QuickFilterSerial, OnQuickFilterSerial));

			QuickRefresh.InputGestures.Add(new KeyGesture(Key.F5));
			CommandBindings.Add(new CommandBinding(QuickRefresh, OnQuickRefresh));

			if ((version != null) && (version.Length >0))
			{
				Title = Title + " - Version " + version;
			}

			auditButton.Visibility = System.Windows.Visibility.Hidden;
			settingsButton.Visibility = System.Windows.Visibility.Hidden;
		}

		/// <summary>
		/// Which tabs to hide is decided only here, from the row counts at load time. Later filter
		/// changes neither hide nor show tabs.
		/// </summary>
		private void OnWindowLoad(object sender, RoutedEventArgs e)
		{
			HideEmptyTabs();
		}

		private void OnClickSetFilter(object sender, RoutedEventArgs e)
		{
			bool hadMobileFilter = QueryFilters.Instance.HasMobileFilter();
			var dlg = new SearchFilter() { Owner = this };
			if (dlg.ShowDialog() == true)
			{
				// The mobile grids are refreshed only when a mobile filter is set or was removed,
				// so a desktop-only filter does not requery them.
				RefreshFilters(hadMobileFilter || QueryFilters.Instance.HasMobileFilter());
				SetFilterMessage();
			}
		}

		private void OnClickResetFilter(object sender, RoutedEventArgs e)
		{
			QueryFilters.Instance.Reset();
			RefreshFilters(true);
			SetFilterMessage();
		}

		/// <summary>
		/// By default only the desktop grids are refreshed. Callers pass true after a change that
		/// can affect mobile results, so each mobile grid also picks up the current QueryFilters
		/// values.
		/// </summary>
		private void RefreshFilters(bool includeMobileFilters = false)
		{
			// refresh all grids so the filter shows up
			computerGrid.RefreshFilter();
			hardDiskGrid.RefreshFilter();
			diskOperationLogGrid.RefreshFilter();

			if (includeMobileFilters)
			{
				androidDeviceOpLogGrid.RefreshFilter();
				androidDeviceGrid.RefreshFilter();
				iOSDeviceOpLogGrid.RefreshFilter();
				iOSDeviceGrid.RefreshFilter();
				mobileDeviceGrid.RefreshFilter();
				mobileOperationGrid.RefreshFilter();
            }

		}

		/// <summary>
		/// Refreshes the desktop grids after the import dialog closes, whatever its result, so that
		/// imported logs appear. The mobile grids are not refreshed.
		/// </summary>
		private void OnClickImportLog(object sender, RoutedEventArgs e)
		{
            new ImportLogs() { Owner = this }.ShowDialog();
			RefreshFilters();
		}

		private void OnQuickFilterUUID(object sender, ExecutedRoutedEventArgs e)
		{
			// Quick filters start from a cleared filter, so only the field entered in the dialog
			// applies. The dialog result is ignored, so cancelling still leaves every filter
			// cleared, and every grid, mobile ones included, is refreshed.
			QueryFilters.Instance.Reset();

			var dlg = new SearchFilter() { Owner = this };
			dlg.uuidTextBox.Focus();
			dlg.ShowDialog();

			SetFilterMessage();
			RefreshFilters(true);
			e.Handled = true;
		}

		/// <summary>
		/// Follows the same flow as the UUID shortcut, but focuses the drive serial field instead.
		/// </summary>
		private void OnQuickFilterSerial(object sender, ExecutedRoutedEventArgs e)
		{
			QueryFilters.Instance.Reset();

			var dlg = new SearchFilter() { Owner = this };
			dlg.driveSerialTextBox.Focus();
			dlg.ShowDialog();

			SetFilterMessage();
			RefreshFilters(true);
			e.Handled = true;
		}

		/// <summary>
		/// Evicting the cached queries and collections of every session factory makes the next
		/// refresh read from the database rather than reuse cached results. Only the desktop grids
		/// are refreshed afterwards.
		/// </summary>
		private void OnQuickRefresh(object sender, ExecutedRoutedEventArgs e)
		{
			// this clears the query and collection caches
			foreach (var sessionFactory in ActiveRecordMediator.GetSessionFactoryHolder().GetSessionFactories())
			{
				sessionFactory.EvictQueries();
				foreach (var collection in sessionFactory.GetAllCollectionMetadata())
				{
					sessionFactory.EvictCollection(collection.Key);
				}
			}

			RefreshFilters();
		}

		/// <summary>
		/// Narrows the computer grid to one computer by its id and switches to that tab. A null
		/// computer changes nothing.
		/// </summary>
		private void DisplayComputer(Computer computer)
		{
			if (computer != null)
			{
				QueryFilters.Instance.ComputerId = computer.Id;
				tabItemComputers.IsSelected = true;
				computerGrid.RefreshFilter();
			}
		}

		private void SetFilterMessage()
		{
			if (QueryFilters.Instance.Active)
			{
				filterActiveText.Text = "One or more filters are currently active";
			}
			else
			{
				filterActiveText.Text = "";
			}
		}

		/// <summary>
		/// The singleton now holds the disk id. Other grids keep showing their earlier results
		/// until they are next refreshed.
		/// </summary>
		private void OnViewDiskClicked(object sender, RoutedEventArgs e)
		{
			var log = diskOperationLogGrid.SelectedItem;
			if (log != null)
			{
				QueryFilters.Instance.HardDiskId = log.HardDisk.Id;
				SetFilterMessage();
				tabItemHardDisks.IsSelected = true;
				hardDiskGrid.RefreshFilter();
			}
		}

		private void OnSmartInfoClicked_DiskOperationLogDetails(object sender, RoutedEventArgs e)
		{
			var log = diskOperationLogGrid.SelectedItem;
			if (log != null)
			{
				var dlg = new SmartDetailsDialog();
				dlg.Owner = this;
				dlg.SmartDetails = log.SmartInfo;
				dlg.ShowDialog();
			}
		}

		/// <summary>
		/// Locking with LockMode.None reattaches the detached computer to a new session without
		/// taking a database lock, so its data can be read while DisplayComputer runs. The finally
		/// block releases the session even if that call throws.
		/// </summary>
		private void OnViewComputerClicked_HardDiskDetails(object sender, RoutedEventArgs e)
		{
			HardDisk disk = hardDiskGrid.SelectedItem;
			if (disk != null)
			{
				var session = ActiveRecordMediator.GetSessionFactoryHolder().CreateSession(typeof(Computer));
				try
				{
					var computer = disk.Computer;
					session.Lock(computer, LockMode.None);
					DisplayComputer(disk.Computer);
				}
				finally
				{
					ActiveRecordMediator.GetSessionFactoryHolder().ReleaseSession(session);
				}
			}
		}

		private void OnViewAndroidDeviceClicked(object sender, RoutedEventArgs e)
		{
			AndroidOperationLog log = androidDeviceOpLogGrid.SelectedItem;
			if (log != null)
			{
				QueryFilters.Instance.AndroidDeviceId = log.AndroidDevice.Id;
				SetFilterMessage();
				tabItemAndroidDevices.IsSelected = true;
				androidDeviceGrid.RefreshFilter();
			}
		}

		private void OnViewIOSDeviceClicked(object sender, RoutedEventArgs e)
		{
			IOSOperationLog log = iOSDeviceOpLogGrid.SelectedItem;
			if (log != null)
			{
				QueryFilters.Instance.IOSDeviceId = log.IOSDevice.Id;
				SetFilterMessage();
				tabItemiOSDevices.IsSelected = true;
				iOSDeviceGrid.RefreshFilter();
			}
		}

		/// <summary>
		/// Unlike the other view handlers, this filters by the device's DeviceId rather than an
		/// entity Id.
		/// </summary>
		private void OnViewMobileDeviceClicked(object sender, RoutedEventArgs e)
		{
			ElvivexVolumeOperation operation = mobileOperationGrid.SelectedItem;
			if (operation != null)
			{
				QueryFilters.Instance.MobileDeviceId = operation.Device.DeviceId;
				SetFilterMessage();
				tabMobileDevices.IsSelected = true;
				mobileDeviceGrid.RefreshFilter();
			}
		}

		private object DoInvokeOn<T>(T instance, string method, Object[] args)
		{
			return typeof(T).GetMethod(method).Invoke(instance, args);
		}

		/// <summary>
		/// Points the status text at whichever grid has just become visible. A grid that turns
		/// hidden leaves the binding on itself until another grid appears.
		/// </summary>
		private void OnIsVisibleChanged_Grid(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (Convert.ToBoolean(e.NewValue))
			{
				textBlockStatus.DataContext = sender;
			}
			SetFilterMessage();
		}

		/// <summary>
		/// On the hard disk tab this passes the selected drive's serial, and on the computers tab
		/// the selected computer's serial. On any other tab, or with nothing selected, Audit
		/// receives an empty string.
		/// </summary>
		private void OnClickAudit(object sender, RoutedEventArgs e)
		{
			string serial = "";

			if (tabItemHardDisks.IsSelected)
			{
				var drive = hardDiskGrid.SelectedItem;

				if (drive != null)
				{
					serial = drive.Serial;
				}
			}
			else if (tabItemComputers.IsSelected)
			{
				var comp = computerGrid.SelectedItem;
				if (comp != null)
				{
					serial = comp.ComputerSerial;
				}
			}

			var audit = new Audit(serial);
			audit.ShowDialog();

		}

		private void OnClickSettings(object sender, RoutedEventArgs e)
		{
			var settings = new SettingsDialog();
			settings.ShowDialog();

		}

		// Hides all the tabs that have no matching data
		private void HideEmptyTabs()
		{
			// A tab is hidden only when its grid's page contract reports a total count of zero.
			// The desktop tabs are not checked here.
			if (mobileDeviceGrid.pageControlMobileDevice.PageContract.GetTotalCount() == 0)
			{
				this.tabMobileDevices.Visibility = System.Windows.Visibility.Hidden;
			}

			if (mobileOperationGrid.pgMobileOperation.PageContract.GetTotalCount() == 0)
			{
				this.tabMobileOperations.Visibility = System.Windows.Visibility.Hidden;
			}

			if (androidDeviceGrid.pageControlAndroidDevice.PageContract.GetTotalCount() == 0)
			{
				this.tabItemAndroidDevices.Visibility = System.Windows.Visibility.Hidden;
			}

			if (androidDeviceOpLogGrid.pageControlAndOp.PageContract.GetTotalCount() == 0)
			{
				this.tabItemAndroidLogs.Visibility = System.Windows.Visibility.Hidden;
			}

			if (iOSDeviceGrid.pageControliOSDevice.PageContract.GetTotalCount() == 0)
			{
				this.tabItemiOSDevices.Visibility = System.Windows.Visibility.Hidden;
			}

			if (iOSDeviceOpLogGrid.pageControl.PageContract.GetTotalCount() == 0)
			{
				this.tabItemiOSLogs.Visibility = System.Windows.Visibility.Hidden;
			}
		}
	}
}
