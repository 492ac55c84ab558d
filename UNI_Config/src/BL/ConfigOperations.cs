/*
 * Reads and writes configuration objects as XML files, and checks whether each supported interface
 * mode is installed by looking for a value under HKEY_LOCAL_MACHINE. The file-based pair is
 * symmetric: SaveConfig serializes with the object's runtime type, and LoadConfig<T> deserializes
 * with the type the caller names, so T must match what was saved. The mode-based pair does not
 * read any file: LoadConfig(InterfaceMode) calls ExistsConfig(InterfaceMode) and, on success,
 * returns a fresh configuration object for that mode. Neither method keeps state between calls.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using SPHUtilities;
using UNI_Config.BO;

namespace UNI_Config.BL
{
    class ConfigOperations
    {
        public bool ExistsConfig(string filename)
        {
            return System.IO.File.Exists(filename);
        }

        /// <summary>
        /// Returns null without throwing when the file is missing; otherwise the caller must cast
        /// the result to T.
        /// </summary>
        public object LoadConfig<T>(string filename)
        {
            object conf = null;

            if (ExistsConfig(filename))
            {
                // FileShare.ReadWrite lets the file be read while another handle has it open for
                // writing.
                System.IO.FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    // Unknown elements and attributes go to the empty handlers below, so extra XML
                    // content is skipped rather than failing the load.
                    serializer.UnknownNode += new XmlNodeEventHandler(this.serializer_UnknownNode);
                    serializer.UnknownAttribute += new XmlAttributeEventHandler(this.serializer_UnknownAttribute);
                    conf = serializer.Deserialize(file);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    if (file != null)
                    {
                        file.Close();
                    }
                }
            }
            return conf;
        }
        /// <summary>
        /// A null config is silently ignored and no file is written; an existing file at filename
        /// is overwritten.
        /// </summary>
        public void SaveConfig(object config, string filename)
        {
            if (config != null)
            {
                StreamWriter sw = null;
                try
                {
                    string directoryName = Path.GetDirectoryName(filename);
                    if (!Directory.Exists(directoryName))
                    {
                        // Access is only widened here for a newly created directory; an existing
                        // directory is left as it is until after the write.
                        Directory.CreateDirectory(directoryName);

                        if (!FileSystem.HasWritePermissionOnDir(directoryName))
                        {
                            try
                            {
                                // If granting access fails, the error is dropped and the save
                                // still tries to write the file.
                                FileSystem.SetDirectoryFullControllForAllUsers(directoryName);
                            }
                            catch (Exception)
                            {
                            }                                //no parmission
                        }
                    }

                    // Write the new file
                    System.Type configType = config.GetType();
                    sw = new StreamWriter(filename);
                    // The runtime type is used, so a derived configuration object is written with
                    // all of its own fields.
                    XmlSerializer serializer = new XmlSerializer(configType);
                    serializer.Serialize(sw, config);
                    // Unlike the earlier attempt, a failure to grant directory access here
                    // propagates to the caller after the file is already written.
                    if (!FileSystem.HasWritePermissionOnDir(directoryName))
                    {
                        try
                        {
                            FileSystem.SetDirectoryFullControllForAllUsers(directoryName);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                    try
                    {
                        // A failure to set the file's permissions is ignored, because the XML has
                        // already been saved.
                        FileSystem.SetFileFullControllForAllUsers(filename);
                    }
                    catch (Exception)
                    {
                    }                        
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Close();
                    }
                }
            }
        }
        void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {

        }
        void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {

        }

        /// <summary>
        /// Returns false for any mode without a case here, for example none, Excellent and
        /// Excellent2.
        /// </summary>
        public bool ExistsConfig(InterfaceMode imhotepVersion)
        {
            bool configExists = false; 
            switch (imhotepVersion)
            {
                case InterfaceMode.Imhotep4:
                    configExists = SPHUtilities.RegistryUtils.CheckIfValueExists(Registry.LocalMachine, @"SOFTWARE\blue:solution\HANDWERK\2.1\Konstanten", "LAUFWERK");
                    break;
                case InterfaceMode.Imhotep5:
                    configExists = SPHUtilities.RegistryUtils.CheckIfValueExists(Registry.LocalMachine, @"SOFTWARE\blue:solution\HANDWERK\Konstanten", "LAUFWERK");
                    break;
                case InterfaceMode.TopKontor6:
                    configExists = SPHUtilities.RegistryUtils.CheckIfValueExists(Registry.LocalMachine, @"SOFTWARE\bluesolution software GmbH\TopKontor Handwerk", "DataFolder");
                    break;
            }            
            return configExists;
        }

        /// <summary>
        /// Returns a newly constructed default object for the mode, not settings read from disk; it
        /// is null when the registry value is absent or the mode has no case.
        /// </summary>
        public object LoadConfig(InterfaceMode imhotepVersion)
        {
            object conf = null;

            switch (imhotepVersion)
            {
                case InterfaceMode.Imhotep4:
                    if (ExistsConfig(InterfaceMode.Imhotep4))
                    {
                        conf = new cfg_Imhotep4();
                    }
                    break;
                case InterfaceMode.Imhotep5:
                    if (ExistsConfig(InterfaceMode.Imhotep5))
                    {
                        conf = new cfg_Imhotep5();
                    }
                    break;
                case InterfaceMode.TopKontor6:
                    if (ExistsConfig(InterfaceMode.TopKontor6))
                    {
                        conf = new cfg_TopKontor6();
                    }
                    break;
            }
            return conf;
        }
    }
}
