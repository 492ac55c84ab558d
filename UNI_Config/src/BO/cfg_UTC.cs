/*
 * Settings for a program with a database, program path, barcode path and interface mode. The
 * constructor sets version 1 and a non-null cfgDatabase, and leaves both path strings null.
 */
using System;

using UNI_Config.BO;

namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_UTC
    {
        public int cfg_Version { get; set; }

        public cfg_Database cfgDatabase { get; set; }
        public string Program_Path { get; set; }
        public string BarcodePath { get; set; }
        public InterfaceMode interfaceMode { get; set; }

        public cfg_UTC()
        {
            cfg_Version = 1;
            cfgDatabase = new cfg_Database();
        }
    }
}
