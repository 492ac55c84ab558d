using System;

using SPHUtilities;
using Microsoft.Win32;

namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_Imhotep4
    {
        public cfg_Database cfgDatabase { get; set; }

        public cfg_Imhotep4()
        {
            cfgDatabase = new cfg_Database();
            cfgDatabase.User = "";
            cfgDatabase.Password = string.Empty;
            // A preset object is built first, so the instance never has a null cfgDatabase. It is
            // replaced only when the product is found.
            if (main.getInstance().ExistsConfigImhotep4())
            {
                cfgDatabase = new cfg_Database();
                cfgDatabase.User = "";
                cfgDatabase.Password = string.Empty;
                // (char)92 is a backslash, so this builds a full HKEY_LOCAL_MACHINE key path. The
                // cast assumes the value is a string or null.
                cfgDatabase.Database_Path = (string)RegistryUtils.Get_Registry_Value(Registry.LocalMachine.Name + (char)92 + "SOFTWARE" + (char)92 + "blue:solution" + (char)92 + "HANDWERK" + (char)92 + "2.1" + (char)92 + "Konstanten", "LAUFWERK");
            }
        }
    }
}
