/*
 * Same shape as cfg_Kasse: version 1 by default, with the database and program paths left null
 * until set.
 */
using System;
using UNI_Config.BO;

namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_Lohn
    {
        public cfg_Lohn()
        {
            cfg_Version = 1;
        }

        public int cfg_Version { get; set; }
        public string Database_Path { get; set; }
        public string Program_Path { get; set; }
    }
}
