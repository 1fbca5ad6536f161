/*
 * Configuration section, stored under the Section key, that holds the saved username and the
 * encrypted password; they are serialized as the XML attributes Username and Password.
 */
using Syritia.Components;
using System.Xml.Serialization;

namespace BelneVel.ProjectExtractor.Implementation.NetworkShareManagement
{
    public class NetworkShareAccessData : SyritiaComponentConfiguration
    {
        public static readonly string Section = "BelneVel.ProjectExtractor.NetworkShareAccessData";

        [XmlAttribute("Password")]
        public string EncryptedPassword
        {
            get; set;
        }

        [XmlAttribute("Username")]
        public string Username
        {
            get; set;
        }
    }
}
