using System;
using System.Data.Common;
using System.IO;
using MySql.Data.MySqlClient;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QueryTool.Tests
{
    /// <summary>
    /// Fresh databases on the servers that .ci/run starts, loaded from the program's schema files,
    /// and sign-in to them through DbInitializer.
    /// </summary>
    internal static class TestDatabase
    {
        public const string Host = "127.0.0.1";
        public const string User = "querytool";
        public const string Password = "querytool";
        private static int count;

        public static string SchemaFile(string type) => Path.Combine(FindUp("QueryTool"), "schema", type == DbType.NAME_PSQL ? "postgresql.sql" : "mysql.sql");

        public static string FindUp(string name)
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, name);
                if (Directory.Exists(path))
                {
                    return path;
                }
            }
            throw new DirectoryNotFoundException(name);
        }

        public static DbConnection Connect(string type, string database, string password = Password)
        {
            DbConnection connection = type == DbType.NAME_PSQL
                ? (DbConnection)new NpgsqlConnection($"Host={Host};Database={database ?? "postgres"};Username={User};Password={password}")
                : new MySqlConnection($"Server={Host};Database={database};User Id={User};Password={password};SslMode=None");
            connection.Open();
            return connection;
        }

        public static void Execute(DbConnection connection, string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Creates a new database, from the schema file unless told not to, and returns its name.</summary>
        public static string Create(string type, bool schema = true)
        {
            string name = $"qt_test_{++count}";
            using (var server = Connect(type, null))
            {
                Execute(server, $"DROP DATABASE IF EXISTS {name}");
                Execute(server, $"CREATE DATABASE {name}");
            }
            if (schema)
            {
                using (var db = Connect(type, name))
                {
                    Execute(db, File.ReadAllText(SchemaFile(type)));
                }
            }
            return name;
        }

        /// <summary>
        /// Signs in as the program does. DbInitializer and ActiveRecord keep their state for the
        /// process, so both are reset first, as the sign-in loop does between attempts, and each call
        /// really connects.
        /// </summary>
        public static bool SignIn(string type, string database, string password = Password)
        {
            DbInitializer.Reset();
            return DbInitializer.Initialize(Host, database, User, password, type, false);
        }

        /// <summary>The path of a test log file.</summary>
        public static string Log(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", name);

        /// <summary>Imports one file the way ImportLogs does: a new XmlLogImport for it.</summary>
        public static bool Import(string path, out bool foundLog, out bool validLog, out bool invalidPassword, string password = "", bool validate = false)
        {
            foundLog = false;
            validLog = true;
            invalidPassword = false;
            return new XmlLogImport().ImportXML(path, password, validate, ref foundLog, ref validLog, ref invalidPassword);
        }

        public static void Import(params string[] names)
        {
            foreach (var name in names)
            {
                Assert.True(Import(Log(name), out _, out _, out _), name);
            }
        }

        /// <summary>A fresh database from the schema, signed in to.</summary>
        public static string CreateAndSignIn(string type)
        {
            string name = Create(type);
            Assert.True(SignIn(type, name), DbInitializer.ErrorText);
            return name;
        }
    }
}
