using QueryToolModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework.Config;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Properties;
using System.Windows;
using System.Data.Common;
using System.Security.Principal;

namespace QueryTool
{
	/// <summary>
	/// Configures ActiveRecord once per process and probes the schema versions.
	/// </summary>
	public static class DbInitializer
	{
		public static bool IsInitialized
		{
			get;
			private set;
		}

		public static string ErrorText
		{
			get;
			private set;
		}
		public static int WipeDriveDbVersion { get; private set; }
		public static int ElvivexDbVersion { get; private set; }

		private static readonly object _initLock = new object();
		static Impersonator _impersonator = null;
        static string _impersonateUsername = "";
        static string _impersonateDomain = "";
        static string _impersonatePassword = "";

        public static bool Initialize(string host, string database, string username, string password, string type, bool ssl)
		{
			// After one successful call, later calls return true without reconfiguring until Reset.
			// After a failure, the whole setup runs again.
			lock (_initLock)
			{
				if (IsInitialized)
				{
					return true;
				}
				var config = GetConfigProperties(BuildConnectionString(type, host, database, username, password, ssl), type);
				// Each attempt impersonates only for its own domain user.
				_impersonateDomain = _impersonateUsername = _impersonatePassword = "";
				if( type.Equals(DbType.NAME_MSSQL, StringComparison.OrdinalIgnoreCase) && username.Contains("\\"))
                {
					// if the username contains a backslash then it should be split
					// and if the remaining half is not equal then we should try to
					// impersonate.  Basically it isn't running as the same user yet
					// and without impersonation you can't login
					// Do the splitting here so it doesn't have to happen repeatedly later
					string currentIdentity = WindowsIdentity.GetCurrent().Name;
					string[] names = username.Split('\\');
					if(names.Length == 2 && !String.Equals(currentIdentity, username, StringComparison.CurrentCultureIgnoreCase))
                    {
						_impersonateDomain = names[0];
						_impersonateUsername = names[1];
						_impersonatePassword = password;
					}
               }

				var source = new InPlaceConfigurationSource();
				source.Add(typeof(ActiveRecordBase), config);
				// The configuration is keyed on ActiveRecordBase, so it applies to every model in
				// the assembly.
				ActiveRecordStarter.Initialize(Assembly.Load("QueryToolModels"), source);
				
				// Connect must come first because it sets IsInitialized and the schema version, and
				// CacheLookupTables checks both.
				Connect();

				//cache the enum lookup tables to avoid multiple db queries
				CacheLookupTables();
				
				return IsInitialized;
			}
		}

		/// <summary>
		/// Clears this class's and ActiveRecord's flags, so the next Initialize connects with the
		/// data it is given.
		/// </summary>
		public static void Reset()
		{
			ActiveRecordStarter.ResetInitializationFlag();
			IsInitialized = false;
		}

		private static void CacheLookupTables()
		{
			// A database without the schema has no lookup tables to cache.
			if (IsInitialized && WipeDriveDbVersion > 0)
			{
				using (new SessionScope(FlushAction.Never))
				{
					// The results are discarded. These calls only warm the second-level cache that
					// is enabled in GetConfigProperties.
					ActiveRecordMediator<AuditLogResults>.FindAll();
					ActiveRecordMediator<DiskOperationType>.FindAll();
					ActiveRecordMediator<NISTMethodType>.FindAll();
					ActiveRecordMediator<OperationStatus>.FindAll();
					ActiveRecordMediator<VeriDriveSelectionMethod>.FindAll();
				}
			}
		}

		private static void Connect()
		{
			// IsInitialized is set before the probe. An ActiveRecordException keeps it true,
			// leaving any version that was not read at 0. Other exceptions reset it and set
			// ErrorText.
			WipeDriveDbVersion = 0;
			ElvivexDbVersion = 0;
			IsInitialized = true;
			try
			{
				// The impersonation of an earlier attempt ends before this one connects.
				_impersonator?.Dispose();
				_impersonator = null;
                if( !String.IsNullOrEmpty(_impersonateUsername))
                {
					// Impersonation starts before the first session opens, so the connection is
					// made under those credentials.
					_impersonator = new Impersonator( _impersonateUsername, _impersonateDomain, _impersonatePassword, LogonType.LOGON32_LOGON_NETWORK, LogonProvider.LOGON32_PROVIDER_WINNT50);
				}
				using (new SessionScope(FlushAction.Never))
				{
					// try to get version of wd schema first - if WipeDrive tables not found, try next
					var query = DetachedCriteria.For<SchemaInfo>()
						.AddOrder(Order.Desc("Version"));

					WipeDriveDbVersion = ActiveRecordMediator<SchemaInfo>.FindFirst(query).Version;

					// and now the version for Elvivex
					var query2 = DetachedCriteria.For<ElvivexSchemaInfo>()
						.AddOrder(Order.Desc("Version"));

					// Read only if the WipeDrive query succeeded. Otherwise ElvivexDbVersion stays
					// 0.
					ElvivexDbVersion = ActiveRecordMediator<ElvivexSchemaInfo>.FindFirst(query2).Version;
				}
			}
			// in case either one has a version of zero/false
			// because of an insert query for tables...added
			// to support release of WipeDrive 4.21.0 and ElvivexGateway 1.21.0
			// next 2 lines address that off-chance situation
			catch (ActiveRecordException)
			{
			// intentionally unused
			}
			catch (DbException e)
			{
				IsInitialized = false;
				ErrorText = e.Message;
				// The inner message replaces the outer one when present.
				if (e.InnerException != null)
				{
					ErrorText = e.InnerException.Message;
				}
			}
			catch (Exception e)
			{
				IsInitialized = false;
				ErrorText = e.Message;
			}
		}

		private static string BuildConnectionString(string dbTypeName, string host, string database, string username, string password, bool bUseSSL)
		{

			var builder = new DbConnectionStringBuilder();
			int iPort = 0;
			bool bCustomPort = false;

			// look at host to see if a port is specified
			if (host.Contains(":"))
			{
				// With the connection we need separate ip address and port
				int nIndex = host.LastIndexOf(':');
				bCustomPort = Int32.TryParse(host.Substring(nIndex + 1), out iPort);
				if( bCustomPort)
                {
					host = host.Substring(0, nIndex);
                }
            }


			builder["Database"] = database;
			builder["User Id"] = username;
			builder["Password"] = password;

			// A type matching none of the three names gets only Database, User Id and Password.
			if (dbTypeName.Equals(DbType.NAME_MSSQL, StringComparison.OrdinalIgnoreCase))
			{
				builder["Data Source"] = host;
				if (username.Contains("\\"))
				{
					builder["Integrated Security"] = "True";
				}
				if (bCustomPort)
				{
					// SQL Server takes the port in the data source as "host,port", for example
					// "db1,1433".
					builder["Data Source"] = string.Format("{0},{1}", host, iPort);
				}
			}
			if (dbTypeName.Equals(DbType.NAME_MYSQL, StringComparison.OrdinalIgnoreCase))
			{
				builder["Data Source"] = host;
				// MySQL SSL is explicitly off unless the box was checked.
				builder["SSLMode"] = "None";
				if (bUseSSL)
				{
					builder["SSLMode"] = "Required"; // or "Preferred"
                }
                if (bCustomPort)
                {
					builder["Port"] = iPort;
                }
            }
			if( dbTypeName.Equals(DbType.NAME_PSQL, StringComparison.OrdinalIgnoreCase))
            {
				builder["Server"] = host;
				builder["CommandTimeout"] = 3600;
				
                if (username.Contains("\\"))
                {
                    builder["Integrated Security"] = "True";
                }
                if (bCustomPort)
                {
                    builder["Port"] = iPort;
                }
            }

			return builder.ConnectionString;
		}

		private static IDictionary<string, string> GetConfigProperties(string connectionString, string dbTypeName)
		{
			// The second-level and query caches enabled here are the ones F5 in MainWindow evicts.
			var config = new Dictionary<string, string>()
			{
			{ "command_timeout", "60"},
			{ "connection.connection_string", connectionString },
			{ "connection.provider", "NHibernate.Connection.DriverConnectionProvider" },
			{ "proxyfactory.factory_class", "NHibernate.Bytecode.StaticProxyFactoryFactory, NHibernate" },

			// Turn on caching and query caching
			{ "cache.provider_class", "NHibernate.Cache.HashtableCacheProvider, NHibernate" },
			{ "cache.use_second_level_cache", "true" },
			{ "cache.use_query_cache", "true" }
			};
			// An unrecognised type adds no driver or dialect.
			if (dbTypeName.Equals(DbType.NAME_MYSQL, StringComparison.OrdinalIgnoreCase))
			{
				config.Add("connection.driver_class", "NHibernate.Driver.MySqlDataDriver");
				config.Add("dialect", "NHibernate.Dialect.MySQLDialect");
			}
			else if (dbTypeName.Equals(DbType.NAME_MSSQL, StringComparison.OrdinalIgnoreCase))
			{
				config.Add("connection.driver_class", "NHibernate.Driver.SqlClientDriver");
				config.Add("dialect", "NHibernate.Dialect.MsSql2008Dialect");
			}
			else if (dbTypeName.Equals(DbType.NAME_PSQL, StringComparison.OrdinalIgnoreCase))
			{
				config.Add("connection.driver_class", "NHibernate.Driver.NpgsqlDriver");
				config.Add("dialect", "NHibernate.Dialect.PostgreSQLDialect");

			}


			return config;
		}
	}
}
