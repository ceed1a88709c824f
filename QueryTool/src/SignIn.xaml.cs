/*
 * Collects database connection details in a modal dialog and returns them as a ConnectionData, or
 * null if the dialog is cancelled. DbType supplies the three type names that the combo box offers
 * and that DbInitializer compares against when it builds a connection.
 */
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Windows;
using System.Windows.Controls;

namespace QueryTool
{
	public class ConnectionData
	{
		public string Host { get; set; }
		public string Database { get; set; }
		public string DatabaseType { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		public bool Ssl { get; set; }
	}

	public class DbType
	{
		public const string NAME_MYSQL = "MySQL";
		public const string NAME_MSSQL = "MSSQL";
		public const string NAME_PSQL = "PSQL";

		public string DisplayName { get; set; }
		public string TypeName { get; set; }
	}

	/// <summary>
	/// SignIn.xaml の相互作用ロジック
	/// </summary>
	public partial class SignIn : Window
	{
		public ObservableCollection<DbType> DatabaseTypes { get; set; }

		/// <summary>
		/// The constructor is private, so instances come only through GetConnectionData. The type
		/// list is filled before InitializeComponent, and the window serves as its own DataContext
		/// for binding.
		/// </summary>
		private SignIn()
		{
			DatabaseTypes = new ObservableCollection<DbType>()
			{
				new DbType() { DisplayName = "MySQL Server", TypeName = DbType.NAME_MYSQL },
				new DbType() { DisplayName = "Microsoft SQL Server", TypeName = DbType.NAME_MSSQL },
				new DbType() { DisplayName = "PostgreSQL Server", TypeName = DbType.NAME_PSQL }
			};

			InitializeComponent();
			DataContext = this;
		}

		public static ConnectionData GetConnectionData(Window parent = null)
		{
			ConnectionData data = null;

			var inst = new SignIn() { Owner = parent };
			// Host, database, user name and SSL are read from the saved settings, while the
			// password and database type come from the controls. Settings are saved only after OK.
			if (inst.ShowDialog() == true)
			{
				data = new ConnectionData()
				{
					Host = Properties.Settings.Default.Host,
					Database = Properties.Settings.Default.Database,
					Username = Properties.Settings.Default.Username,
					Password = inst.passwordBox.Password,
					DatabaseType = (string)inst.comboDatabaseType.SelectedValue,
                    Ssl = Properties.Settings.Default.UseSSL
                };

				Properties.Settings.Default.Save();
			}

			return data;
		}

		void OnClickOk(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		/// <summary>
		/// SSL is offered only for MySQL, the only type whose connection string uses it. Hiding the
		/// box also clears it, so a hidden choice is not carried over.
		/// </summary>
		private void DatabaseType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if((string)comboDatabaseType.SelectedValue == DbType.NAME_MSSQL ||
				(string)comboDatabaseType.SelectedValue == DbType.NAME_PSQL)
            {
				SSLcheckBox.Visibility = System.Windows.Visibility.Hidden;
				SSLcheckBox.IsChecked = false;
			}
            else
            {
				SSLcheckBox.Visibility = System.Windows.Visibility.Visible;
			}
        }
	}
}
