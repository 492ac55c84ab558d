/*
 * Same as cfg_Share: version 1 and a root path that starts null and is left out of XML until set.
 */
using System;


using Microsoft.Win32;
using SPHUtilities;

namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_Share2
    {
        public int cfg_Version { get; set; }
        public string RootPath { get; set; }

        public cfg_Share2()
        {
            cfg_Version = 1;
            RootPath = null;
        }
    }
}
