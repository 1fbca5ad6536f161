namespace BelneVel.Vrp.Repository
{
    using System.Xml.Serialization;
    using Syritia.Components;
    using BelneVel.Common.Configuration;
    using System.ComponentModel;

    /// <summary>
    /// Configuration for RDP credentials to be automatically entered in the TS wizard
    /// </summary>
    [XmlRoot("Credentials")]
    public class RDPCredentialsConfiguration : SyritiaComponentConfigurationListItem
    {

        private string targetVersion;

        private string userName;

        /// <summary>
        /// This holds the value from the XML "Password" attribute as stored, not a decrypted
        /// password.
        /// </summary>
        private string passwordEncrypted;

        /// <summary>
        /// Gets or sets target version
        /// </summary>
        [XmlAttribute("TargetVersion")]
        [Description("The version of the target device the credentials should be used for")]
        public string TargetVersion
        {
            get { return this.targetVersion; }
            set { this.targetVersion = value; }
        }

        /// <summary>
        /// Gets or sets user name
        /// </summary>
        [XmlAttribute("UserName")]
        [Description("User name for RDP logon")]
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        /// <summary>
        /// Gets or sets password
        /// </summary>
        [XmlAttribute("Password")]
        [Description("Optional password for RDP logon (encrypted)")]
        public string PasswordEncrypted
        {
            get { return this.passwordEncrypted; }
            set { this.passwordEncrypted = value; }
        }

        /// <summary>
        /// Validates the retrieved configuration elements
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            ConfigurationHelpers.CheckPropertyNotNull(this, "UserName");
            // Validate requires this property to be set, even though its description calls the
            // password optional.
            ConfigurationHelpers.CheckPropertyNotNull(this, "PasswordEncrypted");
            ConfigurationHelpers.CheckPropertyNotNull(this, "TargetVersion");
            // IsValid is set only after all three property checks have run, and only after base
            // validation.
            this.IsValid = true;
        }
    }
}
