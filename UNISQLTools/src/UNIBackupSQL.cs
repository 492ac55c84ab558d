/*
 * Backs up and restores a SQL Server database through a connection opened against the master
 * catalog with SQL login credentials. The parameterless overloads load server, database, port and
 * credentials from the Fibu configuration and hand them to the parameterized overloads. Those
 * overloads open a connection via CreateConnection, run a single BACKUP or RESTORE statement and
 * dispose both the command and the connection. Errors from connecting or executing are rethrown to
 * the caller rather than turned into a false result.
 */
using System;
using System.Data.SqlClient;
// <summary>
// Beschreibung:      UNIBackupSQL
//                    UNI Backupfunktionen für Sql Server
// </summary>
namespace UNISQLTools
{
    public class UNIBackupSQL
    {
        /// <summary>
        /// UNIBackupSQL Konstruktor
        /// Arbeitet mit UNI.Config Datenbankkonfigurationsdaten
        /// </summary>
        public UNIBackupSQL()
        {
        }
        /// <summary>
        /// Verbindungsaufbau
        /// </summary>
        /// <param name="dbserver">dbserver name</param>
        /// <param name="port">port</param>
        /// <param name="username">username</param>
        /// <param name="passwort">passwort</param>
        /// <returns></returns>
        public static SqlConnection CreateConnection(string dbserver, string port, string username, string passwort)
        {
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder();

            // The port is appended after a comma, as SQL Server expects. For example, server
            // "dbsrv" with port "1433" gives "dbsrv,1433". A null, empty or whitespace port leaves
            // only the server name.
            string ServerInstanz = dbserver;
            if (!string.IsNullOrWhiteSpace(port))
            {
                ServerInstanz = ServerInstanz + "," + port;
            }

            scsb.DataSource = ServerInstanz;
            // Connecting to master keeps the session out of the database that is being backed up
            // or restored.
            scsb.InitialCatalog = "master";
            scsb.UserID = username;
            scsb.Password = passwort;
            SqlConnection conn = new SqlConnection(scsb.ToString());
            try
            {
                // The connection is returned already open, and the caller owns its disposal; both
                // Backup and Restore wrap it in using.
                conn.Open();
            }
            catch (Exception e)
            {
                conn = null;
                throw e;
            }
            return conn;
        }
        /// <summary>
        /// BackupDatabase Konfiguration aus UNI.Config Liste
        /// </summary>
        /// <returns>OK = true else false</returns>
        /// <exception cref="Exception"></exception>
        public Boolean BackupDatabase()
        {
            Boolean ret = false;
            // Database_Path from the configuration is passed on as the database name.
            UNI_Config.BO.cfg_Fibu cfg = UNI_Config.main.getInstance().LoadConfigFibu();
            if (cfg != null)
            {
                try
                {
                    // When a configuration exists, the result comes from the parameterized
                    // overload, so it is true or an exception.
                    return BackupDatabase(cfg.Server, cfg.Database_Path, cfg.Port, cfg.Username, cfg.Password);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                return ret;
            }
        }
        /// <summary>
        /// BackupDatabase Datenbank Backup mit Parametern
        /// BackupFile wird mit aktuellem Datum und Zeit versehen
        /// und im Standard-Backupordner des SQL Servers abgelegt
        /// </summary>
        /// <param name="ServerInstanz">Server</param>
        /// <param name="DbName">Databasename</param>
        /// <param name="Port">Port</param>
        /// <param name="Username">Username</param>
        /// <param name="Passwort">Passwort</param>
        /// <returns>OK = true else false</returns>
        /// <exception cref="Exception"></exception>
        public Boolean BackupDatabase(string ServerInstanz, string DbName, string Port, string Username, string Passwort)
        {
           Boolean ret = false;
           try
           {
                // The name is DbName followed by an eight-digit date, an underscore, a six-digit
                // time and ".bak". Because it carries no directory, the server decides where the
                // file is written.
                string bkFileName = DbName + System.DateTime.Now.ToString("yyyyMMdd") + "_"+ System.DateTime.Now.ToString("HHmmss") + ".bak";
                // The database name and the file are bound as parameters rather than concatenated
                // into the statement text.
                string strSql = "BACKUP DATABASE @DbName TO DISK = @BackupFile";
                using (var conn = CreateConnection(ServerInstanz, Port, Username, Passwort))
                using (SqlCommand cmd = new SqlCommand(strSql, conn))
                {
                    cmd.Parameters.AddWithValue("@DbName", DbName);
                    cmd.Parameters.AddWithValue("@BackupFile", bkFileName);
                    cmd.ExecuteNonQuery();
                }
                // This line is reached only when ExecuteNonQuery returned without throwing. As a
                // result, this overload either returns true or throws and never returns false.
                ret = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }
        /// <summary>
        /// This overload loads the same configuration as BackupDatabase(), so by default it
        /// restores the database that overload backs up.
        /// </summary>
        public Boolean RestoreDatabase(string BackupFileName)
        {
            Boolean ret = false;
            // Without a stored configuration no restore is attempted and false is returned.
            UNI_Config.BO.cfg_Fibu cfg = UNI_Config.main.getInstance().LoadConfigFibu();
            if (cfg != null)
            {
                try
                {
                    return RestoreDatabase(cfg.Server, cfg.Database_Path, cfg.Port, cfg.Username, cfg.Password, BackupFileName);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                return ret;
            }

        }
        public Boolean RestoreDatabase(string ServerInstanz, string DbName, string Port, string Username, string Passwort, string BackupFileName)
        {
            bool ret = true;
            try
            {
                // WITH RECOVERY leaves the restored database online. BackupFileName is passed
                // unchanged, so it must name the file as the server resolves it, such as a name
                // produced by BackupDatabase.
                string strSql = "RESTORE DATABASE @DbName FROM DISK = @BackupFile WITH RECOVERY";
                using (var conn = CreateConnection(ServerInstanz, Port, Username, Passwort))
                using (SqlCommand cmd = new SqlCommand(strSql, conn))
                {
                    cmd.Parameters.AddWithValue("@DbName", DbName);
                    cmd.Parameters.AddWithValue("@BackupFile", BackupFileName);
                    cmd.ExecuteNonQuery();
                }
                // As in BackupDatabase, the result is either true or an exception.
                ret = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }
    }
}
