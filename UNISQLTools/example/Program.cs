using System;
using UNISQLTools;

namespace UNISQLToolsExample
{
    /// <summary>
    /// Backs up, or restores, the database named in the Fibu settings (cfg_Fibu.xml) that
    /// UNI_Config reads from the given settings folder, and prints what comes back.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2 || (args[1] != "backup" && args[1] != "restore") || (args[1] == "restore" && args.Length < 3))
            {
                Console.Error.WriteLine("usage: UNISQLToolsExample <settings folder> backup | restore <backup file>");
                return 2;
            }
            UNI_Config.main.getInstance().ConfigFolder = args[0];
            try
            {
                if (args[1] == "backup")
                    Console.WriteLine("BackupDatabase: " + new UNIBackupSQL().BackupDatabase());
                else
                    Console.WriteLine("RestoreDatabase: " + new UNIBackupSQL().RestoreDatabase(args[2]));
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                return 1;
            }
        }
    }
}
