/*
 * Runs the backup and restore calls against a server object that listens on loopback and copies
 * files between a data folder and a backup folder. The constructor fills Fibu.mdf with random
 * bytes, starts the server on an OS-chosen port and saves a Fibu config with that port under a
 * settings folder set on the main singleton. The parameterless backup and restore overloads read
 * that config, while the others take connection values directly. Dispose stops the server and
 * deletes the whole temporary tree.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using UNI_Config;
using UNI_Config.BL;
using UNI_Config.BO;
using UNISQLTools;
using Xunit;

namespace UNI.Tests
{
    public class SqlToolsTests : IDisposable
    {
        private const string User = "fibu", Password = "Geheim!1";
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sql-" + Guid.NewGuid().ToString("N"));
        private readonly string data, backups;
        private readonly SqlServerStandIn.Server server;
        /// <summary>
        /// Random content makes the comparisons meaningful, because a file equal to these bytes
        /// must be a copy of the data file.
        /// </summary>
        private readonly byte[] database = new byte[20000];

        public SqlToolsTests()
        {
            data = Path.Combine(dir, "data");
            backups = Path.Combine(dir, "backup");
            Directory.CreateDirectory(data);
            Directory.CreateDirectory(backups);
            new Random().NextBytes(database);
            File.WriteAllBytes(Path.Combine(data, "Fibu.mdf"), database);
            // Port 0 lets the OS pick a free port, read back through server.Port.
            server = new SqlServerStandIn.Server(IPAddress.Loopback, 0, User, Password, data, backups);
            server.Start();

            main.getInstance().ConfigFolder = Path.Combine(dir, "settings");
            // Database_Path holds the database name here, which matches the Fibu.mdf file in the
            // data folder.
            cfg_Fibu fibu = new cfg_Fibu { Server = "127.0.0.1", Port = Port, Database_Path = "Fibu", DbTreiber = cfg_Fibu.ConnectionDriverType.SQL, Username = User, Password = Password };
            new ConfigOperations().SaveConfig(fibu, Path.Combine(dir, "settings", "cfg_Fibu.xml"));
        }

        private string Port { get { return server.Port.ToString(); } }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(dir, true);
        }

        [Fact]
        public void BackupCopiesTheDatabaseIntoTheBackupFolder()
        {
            Assert.True(new UNIBackupSQL().BackupDatabase());
            string[] files = Directory.GetFiles(backups);
            Assert.Single(files);
            // The backup name is the database name followed by a digits-only date and time stamp,
            // for example Fibu plus eight digits, an underscore and six digits.
            Assert.Matches(@"^Fibu\d{8}_\d{6}\.bak$", Path.GetFileName(files[0]));
            Assert.Equal(database, File.ReadAllBytes(files[0]));

            File.Delete(files[0]);
            // The overload that takes explicit values also writes exactly one file.
            Assert.True(new UNIBackupSQL().BackupDatabase("127.0.0.1", "Fibu", Port, User, Password));
            Assert.Single(Directory.GetFiles(backups));
        }

        [Fact]
        public void RestoreCopiesTheBackupOverTheDatabase()
        {
            string databaseFile = Path.Combine(data, "Fibu.mdf");
            File.WriteAllBytes(Path.Combine(backups, "Fibu.bak"), database);
            File.WriteAllText(databaseFile, "verändert");
            // A bare file name is taken from the backup folder.
            Assert.True(new UNIBackupSQL().RestoreDatabase("Fibu.bak"));
            Assert.Equal(database, File.ReadAllBytes(databaseFile));

            string elsewhere = Path.Combine(dir, "copy.bak");
            File.WriteAllText(elsewhere, "ältere Sicherung");
            // A full path restores from a file outside the backup folder.
            Assert.True(new UNIBackupSQL().RestoreDatabase("127.0.0.1", "Fibu", Port, User, Password, elsewhere));
            Assert.Equal("ältere Sicherung", File.ReadAllText(databaseFile));
        }

        [Fact]
        public void WithoutStoredSettingsNothingRuns()
        {
            // An empty settings folder means no Fibu config loads, so both calls return false
            // instead of throwing.
            main.getInstance().ConfigFolder = Path.Combine(dir, "empty");
            Assert.False(new UNIBackupSQL().BackupDatabase());
            Assert.False(new UNIBackupSQL().RestoreDatabase("Fibu.bak"));
            Assert.Empty(Directory.GetFiles(backups));
        }

        [Fact]
        public void ServerErrorsReachTheCaller()
        {
            // Server errors are not caught but reach the caller as SqlException carrying the
            // server's number, here for an unknown database.
            SqlException unknown = Assert.Throws<SqlException>(() => new UNIBackupSQL().BackupDatabase("127.0.0.1", "Lohn", Port, User, Password));
            Assert.Equal(911, unknown.Number);
            // The named backup file does not exist.
            SqlException missing = Assert.Throws<SqlException>(() => new UNIBackupSQL().RestoreDatabase("fehlt.bak"));
            Assert.Equal(3201, missing.Number);
            // Wrong password at login.
            SqlException login = Assert.Throws<SqlException>(() => UNIBackupSQL.CreateConnection("127.0.0.1", Port, User, "falsch"));
            Assert.Equal(18456, login.Number);
        }

        [Fact]
        public void ConnectionWithoutPortUsesTheDefaultPort()
        {
            // A second server on 1433, SQL Server's default port, answers the connection that
            // gives no port. The port must be free on the test machine.
            SqlServerStandIn.Server onDefault = new SqlServerStandIn.Server(IPAddress.Loopback, 1433, User, Password, data, backups);
            onDefault.Start();
            try
            {
                Assert.Equal(ConnectionState.Open, UNIBackupSQL.CreateConnection("127.0.0.1", null, User, Password).State);
                // An explicit port still reaches the first server.
                Assert.Equal(ConnectionState.Open, UNIBackupSQL.CreateConnection("127.0.0.1", Port, User, Password).State);
            }
            finally
            {
                onDefault.Stop();
            }
        }
    }
}
