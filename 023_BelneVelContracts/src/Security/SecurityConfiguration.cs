/*
 * Holds XML-serialized security settings: a certificate lookup, a default role for clients that
 * are not authenticated, and role-to-Windows-group mappings. GetConfiguration loads them from a
 * fixed file under the user data directory and falls back to defaults when deserialization yields
 * null. WriteConfiguration saves the current instance to the same file. GetHashCode builds a
 * string from every setting, and Compare orders two instances by those hashes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Xml.Serialization;
using JetBrains.Annotations;
using BelneVel.Common.Configuration;
using BelneVel.CoreUtil.IO;
using Expr = BelneVel.CoreUtil.Diagnostics.Expect;

namespace BelneVel.Contracts.Security
{
    /// <exclude/>
    [Serializable]
    public class SecurityConfiguration : ISecurityConfiguration
    {
        /// <exclude/>
        [XmlElement(ElementName = "Certificate")]
        public CertificateConfiguration CertificateConfiguration { get; set; }

        /// <exclude/>
        [XmlAttribute]
        [System.ComponentModel.DefaultValue(KnownRoles.Anonymous)]
        public KnownRoles DefaultRoleForNonAuthenticatedClients { get; set; }

        /// <exclude/>
        [XmlArray("Roles")]
        [XmlArrayItem("Role")]
        public RoleAccessRightConfiguration[] Roles { get; set; }

        private static string FileName
        {
            // Shared by load and save, so both always target the same file.
            get { return Path.Combine(ApplicationEnvironment.Current.UserDataDirectory, "WorkVisualServiceHostSecurity.config"); }
        }

        /// <exclude/>
        public SecurityConfiguration()
        {
            // The default maps the Operator role to the built-in Administrator group, named by the
            // enum's text and flagged as built-in so the language of the system does not matter.
            Roles = new[] { new RoleAccessRightConfiguration() { RoleName = KnownRoles.Operator, IsWindowsBuiltInGroup = true, WindowsUserGroup = WindowsBuiltInRole.Administrator.ToString() } };
            CertificateConfiguration = new CertificateConfiguration();
        }

        /// <exclude/>
        public static SecurityConfiguration GetConfiguration()
        {
            SecurityConfiguration securityConfiguration = XmlSerializerHelper.DeserializeFromFile<SecurityConfiguration>(FileName);

            // A null result from the helper yields a default-constructed instance instead.
            if (securityConfiguration == null)
            {
                securityConfiguration = new SecurityConfiguration();
            }

            return securityConfiguration;
        }

        #region IComparer Members

        /// <exclude/>
        public int Compare([NotNull] object x, [NotNull] object y)
        {
            var securityConfiguration1 = x as SecurityConfiguration;
            if (securityConfiguration1 == null)
                throw new ArgumentNullException("x");
            var securityConfiguration2 = y as SecurityConfiguration;
            if (securityConfiguration2 == null)
                throw new ArgumentNullException("y");

            // Instances with identical settings give 0; the order between differing instances
            // follows their hash values and carries no other meaning.
            return x.GetHashCode().CompareTo(y.GetHashCode());
        }

        /// <exclude/>
        public override int GetHashCode()
        {
            var builder = new StringBuilder();

            // Reads CertificateConfiguration and Roles without null checks, so both must be set,
            // as the constructor ensures.
            builder.Append(CertificateConfiguration.StoreLocation).Append(CertificateConfiguration.StoreName).Append(CertificateConfiguration.FindType).Append(CertificateConfiguration.FindValue);

            builder.Append(DefaultRoleForNonAuthenticatedClients);

            foreach (var role in Roles)
            {
                builder.Append(role.RoleName).Append(role.WindowsUserGroup).Append(role.IsWindowsBuiltInGroup);
            }
            return builder.ToString().GetHashCode();
        }

        /// <exclude/>
        public void WriteConfiguration()
        {
            XmlSerializerHelper.SerializeToFile(this, FileName);
        }

        #endregion
    }
}
