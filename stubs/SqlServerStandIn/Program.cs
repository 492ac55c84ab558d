// Stand-in for Microsoft SQL Server, for trying and testing UNISQLTools on a machine where no SQL
// Server can be had. It speaks just enough TDS 7.4 over TCP for the SqlClient that Mono ships:
// PRELOGIN (no encryption), LOGIN7 with a SQL login checked against the one given on the command
// line, and the BACKUP DATABASE / RESTORE DATABASE statements that UNIBackupSQL sends as
// sp_executesql RPCs. A database is one file, <data folder>/<name>.mdf; a backup copies that file.
using System;
using System.Net;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: SqlServerStandIn <port> <user> <password> <data folder> <backup folder>");
                return 2;
            }
            Server server = new Server(IPAddress.Loopback, int.Parse(args[0]), args[1], args[2], args[3], args[4]);
            server.Start();
            Console.WriteLine("listening on 127.0.0.1," + server.Port + "; Ctrl+C ends");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
