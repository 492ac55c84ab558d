/*
 * Two settings classes of identical shape, each starting at version 1 with an empty cfg_Database,
 * so cfgDatabase is never null after construction, while Program_Path stays null until set.
 */
namespace UNI_Config.BO
{
    public class cfg_Excellent
    {
        public int cfg_Version { get; set; }

        public cfg_Database cfgDatabase { get; set; }
        public string Program_Path { get; set; }

        public cfg_Excellent()
        {
            cfg_Version = 1;
            cfgDatabase = new cfg_Database();
        }
    }

    public class cfg_Excellent2
    {
        public int cfg_Version { get; set; }

        public cfg_Database cfgDatabase { get; set; }
        public string Program_Path { get; set; }

        public cfg_Excellent2()
        {
            cfg_Version = 1;
            cfgDatabase = new cfg_Database();
        }
    }
}
