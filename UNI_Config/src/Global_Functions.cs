/*
 * Declares the interface modes and the tab identifiers used by the configuration code, each member
 * carrying a Description text and each enum tagged with a type converter.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using UNI_Config.BO;
using System.ComponentModel;
using UNI_Config.BL;

namespace UNI_Config
{
    /// <summary>
    /// Only three of these modes have handling in ConfigOperations; the rest yield false or null
    /// there.
    /// </summary>
    [TypeConverter(typeof(EnumToStringUsingDescription))]
    public enum InterfaceMode
    {
        /// <summary>
        /// As the first member, none is the default (zero) value of an unset InterfaceMode.
        /// </summary>
        [Description("Keine Schnittstelle gewählt")]
        none,
        [Description("Imhotep 4")]
        Imhotep4,
        [Description("Imhotep 5")]
        Imhotep5,
        [Description("Excellent")]
        Excellent,
        [Description("TopKontor6")]
        TopKontor6,
        [Description("Excellent2")]
        Excellent2
    }

    [TypeConverter(typeof(EnumToStringUsingDescription))]
    public enum AllConfig_Tabs
    {
        [Description("Informationen")]
        tpInfo,
        [Description("Excellent")]
        tpExcellent,
        [Description("Express Raumbuch")]
        tpExpressRaumbuch,
        [Description("Imhotep 4")]
        tpImhotep4,
        [Description("Imhotep 5")]
        tpImhotep5,
        [Description("TopKontor6")]
        tpTopKontor6,
        [Description("UNI Baulohn")]
        tpLohn,
        [Description("UNI Fibu")]
        tpFibu,
        [Description("UNI-Time-Control")]
        tpUTC,
        [Description("UNI-Kasse")]
        tpKasse,
        [Description("Registrierung")]
        tpRegistry,
        [Description("UNI-Gemeinsame Dateien")]
        tpSharedFolder,
        [Description("Excellent2")]
        tpExcellent2,
        /// <summary>
        /// This member has the same Description as tpSharedFolder, so the two cannot be told apart
        /// by their text.
        /// </summary>
        [Description("UNI-Gemeinsame Dateien")]
        tpSharedFolder2
    }

}
