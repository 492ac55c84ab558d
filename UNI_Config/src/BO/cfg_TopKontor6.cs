/*
 * Settings holding one cfg_Database with preset AdsSys credentials. When main reports an existing
 * installation, the constructor rebuilds that object and takes Database_Path from the registry.
 */
using System;

using SPHUtilities;
using Microsoft.Win32;

namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_TopKontor6
    {
        public cfg_Database cfgDatabase { get; set; }

        public cfg_TopKontor6()
        {
            cfgDatabase = new cfg_Database();
            cfgDatabase.User = "AdsSys";
            cfgDatabase.Password = "<ads-password>";
            if (main.getInstance().ExistsConfigTopKontor6())
            {
                cfgDatabase = new cfg_Database();
                cfgDatabase.User = "AdsSys";
                cfgDatabase.Password = "<ads-password>";
                // The path comes from the DataFolder value under a HKEY_LOCAL_MACHINE key. A
                // non-string value makes the cast throw, and because the XML serializer calls this
                // constructor, that failure also makes deserialization fail.
                cfgDatabase.Database_Path = (string)RegistryUtils.Get_Registry_Value(Registry.LocalMachine.Name + '\\' + "SOFTWARE" + '\\' + "bluesolution software GmbH" + '\\' + "TopKontor Handwerk", "DataFolder");
                var tmpVersion = (string)RegistryUtils.Get_Registry_Value(Registry.LocalMachine.Name + '\\' + "SOFTWARE" + '\\' + "bluesolution software GmbH" + '\\' + "TopKontor Handwerk", "Version");
            }
        }
    }
}
