/*
 * Holds one database connection setting for XML storage, with every string property starting empty
 * rather than null. The credentials are written to XML only through vUser and vPassword, because
 * User and Password carry XmlIgnore.
 */
using System;
using System.Xml.Serialization;

namespace UNI_Config.BO
{
    [Serializable()]
    public class cfg_Database
    {
        public cfg_Database()
        {
            Server = string.Empty;
            Database_Path = string.Empty;
            User = string.Empty;
            Password = string.Empty;
            Description = string.Empty;
            Port = string.Empty;
        }

        public string Server { get; set; }
        public string Database_Path { get; set; }
        /// <summary>
        /// Reading returns User run through AESEncryption.EasyEncrypt, and writing decrypts into
        /// User, so the XML holds only the transformed text.
        /// </summary>
        public string vUser { get { return AESEncryption.EasyEncrypt(User); } set { User = AESEncryption.EasyDecrypt(value); } }
        public string vPassword { get { return AESEncryption.EasyEncrypt(Password); } set { Password = AESEncryption.EasyDecrypt(value); } }
        [XmlIgnore] public string User { get; set; }
        [XmlIgnore] public string Password { get; set; }
        public string Description { get; set; }
        public string Port { get; set; }
    }
}
