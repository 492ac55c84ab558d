/*
 * Settings for a program whose database is reached through one of three driver kinds. Unlike
 * cfg_Database, Username and Password serialize exactly as given, and DbTreiber defaults to Jet,
 * its zero value.
 */
using System;


namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_Fibu
    {
        public cfg_Fibu()
        {
            cfg_Version = 1;
        }

        public int cfg_Version { get; set; }
        public string Database_Path { get; set; }
        public string Server { get; set; }
        public string Program_Path { get; set; }
        public enum ConnectionDriverType
        {
            Jet = 0,
            ACE = 1,
            SQL = 2,
        }
        public ConnectionDriverType DbTreiber { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Port { get; set; }
    }
}
