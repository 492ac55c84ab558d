using System;
using System.IO;
using UNI_Config.BL;
using UNI_Config.BO;

namespace UNI_Config
{
    /// <summary>
    /// Single entry point of the settings: every settings class is one XML file named after the
    /// class in ConfigFolder, read and written through ConfigOperations. Partner programs are
    /// looked up in the registry.
    /// </summary>
    public class main
    {
        private static main instance;
        private readonly ConfigOperations operations = new ConfigOperations();

        private main()
        {
            ConfigFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "UNI", "Config");
        }

        public static main getInstance()
        {
            if (instance == null)
                instance = new main();
            return instance;
        }

        /// <summary>
        /// Folder of the XML settings files; under the common application data folder by default.
        /// </summary>
        public string ConfigFolder { get; set; }

        private string FileName(Type configType)
        {
            return Path.Combine(ConfigFolder, configType.Name + ".xml");
        }

        private T Load<T>()
        {
            return (T)operations.LoadConfig<T>(FileName(typeof(T)));
        }

        private void Save<T>(T config)
        {
            operations.SaveConfig(config, FileName(typeof(T)));
        }

        public cfg_Kasse LoadConfigKasse() { return Load<cfg_Kasse>(); }
        public void SaveConfigKasse(cfg_Kasse config) { Save(config); }

        public cfg_Lohn LoadConfigLohn() { return Load<cfg_Lohn>(); }
        public void SaveConfigLohn(cfg_Lohn config) { Save(config); }

        public cfg_Share LoadConfigShare() { return Load<cfg_Share>(); }
        public void SaveConfigShare(cfg_Share config) { Save(config); }

        public cfg_Share2 LoadConfigShare2() { return Load<cfg_Share2>(); }
        public void SaveConfigShare2(cfg_Share2 config) { Save(config); }

        public cfg_Fibu LoadConfigFibu() { return Load<cfg_Fibu>(); }

        public cfg_TopKontor6 LoadConfigTopKontor6()
        {
            return (cfg_TopKontor6)operations.LoadConfig(InterfaceMode.TopKontor6);
        }

        public bool ExistsConfigImhotep4() { return operations.ExistsConfig(InterfaceMode.Imhotep4); }
        public bool ExistsConfigImhotep5() { return operations.ExistsConfig(InterfaceMode.Imhotep5); }
        public bool ExistsConfigTopKontor6() { return operations.ExistsConfig(InterfaceMode.TopKontor6); }
    }
}
