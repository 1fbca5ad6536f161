using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace BelneVel.Contracts.Security
{
    /// <exclude/>
    [Serializable]
    public class CertificateConfiguration
    {
        /// <exclude/>
        [XmlAttribute]
        public X509FindType FindType { get; set; }

        /// <exclude/>
        [XmlAttribute]
        public string FindValue { get; set; }

        /// <exclude/>
        [XmlAttribute]
        public StoreLocation StoreLocation { get; set; }

        /// <exclude/>
        [XmlAttribute]
        public string StoreName { get; set; }
    }
}
