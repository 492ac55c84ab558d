/*
 * Settings holding one cfg_Database whose path is pre-filled from the Windows registry when main
 * reports an existing installation. Because the XML serializer runs this constructor, the registry
 * is read on every load before stored values are applied.
 */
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
            if (main.getInstance().ExistsConfigImhotep4())
            {
                // Replaces the object built above with a fresh one that uses the same empty
                // credentials.
                cfgDatabase = new cfg_Database();
                cfgDatabase.User = "";
                cfgDatabase.Password = string.Empty;
                // This builds a full HKEY_LOCAL_MACHINE key path. The cast assumes the value is a
                // string or null.
                cfgDatabase.Database_Path = (string)RegistryUtils.Get_Registry_Value(Registry.LocalMachine.Name + '\\' + "SOFTWARE" + '\\' + "blue:solution" + '\\' + "HANDWERK" + '\\' + "2.1" + '\\' + "Konstanten", "LAUFWERK");
            }
        }
    }
}
