/*
 * Settings holding one cfg_Database with user AdsSys and an empty password, whose path is read
 * from the registry only when main reports an existing installation.
 */
using System;

using SPHUtilities;
using Microsoft.Win32;

namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_Imhotep5
    {
        public cfg_Database cfgDatabase { get; set; }
        
        public cfg_Imhotep5()
        {
            cfgDatabase = new cfg_Database();
            cfgDatabase.User = "AdsSys";
            cfgDatabase.Password = string.Empty;
            if (main.getInstance().ExistsConfigImhotep5())
            {
                cfgDatabase = new cfg_Database();
                cfgDatabase.User = "AdsSys";
                cfgDatabase.Password = string.Empty;
                // Reads the LAUFWERK value under a HKEY_LOCAL_MACHINE key. The cast throws
                // InvalidCastException if that value is not a string, and a null result leaves
                // Database_Path null.
                cfgDatabase.Database_Path = (string)RegistryUtils.Get_Registry_Value(Registry.LocalMachine.Name + '\\' + "SOFTWARE" + '\\' + "blue:solution" + '\\' + "HANDWERK" + '\\' + "Konstanten", "LAUFWERK");
                var tmpVersion = (string)RegistryUtils.Get_Registry_Value(Registry.LocalMachine.Name + '\\' + "SOFTWARE" + '\\' + "blue:solution" + '\\' + "HANDWERK" + '\\' + "Konstanten", "VERSION");
            }
        }
    }
}
