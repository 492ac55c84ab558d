/*
 * Settings for a program with two alternative database configurations, each paired with a display
 * color. Colors are held as System.Drawing.Color but serialized only through the color_Config
 * strings, which use the form R;G;B. The constructor fills in defaults that the XML serializer
 * later overwrites with stored values.
 */
using System;

using System.Xml.Serialization;

namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_ExpressRaumbuch
    {
        public int cfg_Version { get; set; }

        public string Program_Path { get; set; }
        
        public cfg_Database cfgDatabase1 { get; set; }
        public cfg_Database cfgDatabase2 { get; set; }

        [XmlIgnore]
        public System.Drawing.Color col_Config1 { get; set; }
        /// <summary>
        /// The getter writes red, green and blue separated by semicolons and drops alpha, so
        /// ForestGreen gives 34;139;34.
        /// </summary>
        public string color_Config1
        {
            get
            {
                System.Drawing.Color tmpCol = col_Config1;
                return tmpCol.R.ToString() + ";" + tmpCol.G.ToString() + ";" + tmpCol.B.ToString();
            }
            set
            {
                try
                {
                    // A null or empty value restores the default. A malformed one, such as 300;0;0
                    // or fewer than three parts, throws inside the try and leaves col_Config1
                    // unchanged.
                    if (!string.IsNullOrEmpty(value))
                    {
                        string[] colArr = value.Split(';');
                        // FromArgb with three bytes yields an opaque color, so any alpha that was
                        // stored is lost.
                        col_Config1 = System.Drawing.Color.FromArgb(Convert.ToByte(colArr[0]), Convert.ToByte(colArr[1]), Convert.ToByte(colArr[2]));
                    }
                    else
                    {
                        col_Config1 = System.Drawing.Color.ForestGreen;
                    }
                }
                catch (Exception) { }
            }
        }
        [XmlIgnore]
        public System.Drawing.Color col_Config2 { get; set; }
        public string color_Config2
        {
            get
            {
                System.Drawing.Color tmpCol = col_Config2;
                return tmpCol.R.ToString() + ";" + tmpCol.G.ToString() + ";" + tmpCol.B.ToString();
            }
            set
            {
                try
                {
                    // Parsing works as in color_Config1, except that an empty value falls back to
                    // Maroon.
                    if (!string.IsNullOrEmpty(value))
                    {
                        string[] colArr = value.Split(';');
                        col_Config2 = System.Drawing.Color.FromArgb(Convert.ToByte(colArr[0]), Convert.ToByte(colArr[1]), Convert.ToByte(colArr[2]));
                    }
                    else
                    {
                        col_Config2 = System.Drawing.Color.Maroon;
                    }
                }
                catch (Exception) { }
            }
        }
        public int activeDBconfig { get; set; }
        public InterfaceMode interfaceMode { get; set; }
        public string DBServerPath { get; set; }

        /// <summary>
        /// Both configurations start with the same user and password and differ only by Description
        /// and color, and activeDBconfig starts at 1.
        /// </summary>
        public cfg_ExpressRaumbuch()
        {
            cfg_Version = 1;
            cfgDatabase1 = new cfg_Database();
            cfgDatabase1.User = "ERAdmin";
            cfgDatabase1.Password = "<db-password>";
            cfgDatabase2 = new cfg_Database();
            cfgDatabase2.User = "ERAdmin";
            cfgDatabase2.Password = "<db-password>";
            cfgDatabase1.Description = "DB-Konfiguration 1";
            cfgDatabase2.Description = "DB-Konfiguration 2";
            activeDBconfig = 1;
            col_Config1 = System.Drawing.Color.ForestGreen;
            col_Config2 = System.Drawing.Color.Maroon;
        }
    }
}
