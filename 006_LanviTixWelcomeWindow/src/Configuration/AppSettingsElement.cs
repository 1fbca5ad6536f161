/*
 * Defines a configuration element whose five XML attributes hold the welcome window flags, its
 * width and height, and a last-edit tick count. Each property reads and writes the base class
 * indexer by attribute name and casts the result to its own type. Every attribute is marked
 * required and also carries a default written as a string, which the configuration system converts
 * to the property type.
 */
using System.Configuration;

namespace LanviTix.WelcomeWindow.Configuration
{
    class AppSettingsElement : ConfigurationElement
    {

        [ConfigurationProperty("isWelcomeWindowDeactivated", DefaultValue = "false", IsRequired = true)]
        public bool IsWelcomeWindowDeactivated
        {
            // The cast must match the declared property type, because the indexer returns the
            // value already converted from its XML text.
            get { return (bool)this["isWelcomeWindowDeactivated"]; }
            set { this["isWelcomeWindowDeactivated"] = value; }
        }

        [ConfigurationProperty("isWelcomeWindowActive", DefaultValue = "true", IsRequired = true)]
        public bool IsWelcomeWindowActive
        {
            get { return (bool)this["isWelcomeWindowActive"]; }
            set { this["isWelcomeWindowActive"] = value; }
        }

        [ConfigurationProperty("welcomeWindowWidth", DefaultValue = "1200", IsRequired = true)]
        public int WelcomeWindowWidth
        {
            get { return (int)this["welcomeWindowWidth"]; }
            set { this["welcomeWindowWidth"] = value; }
        }

        [ConfigurationProperty("welcomeWindowHeight", DefaultValue = "650", IsRequired = true)]
        public int WelcomeWindowHeight
        {
            get { return (int)this["welcomeWindowHeight"]; }
            set { this["welcomeWindowHeight"] = value; }
        }

        [ConfigurationProperty("lastEditTimeTicks", DefaultValue = "0", IsRequired = true)]
        public long LastEditTimeTicks
        {
            get { return (long)this["lastEditTimeTicks"]; }
            set { this["lastEditTimeTicks"] = value; }
        }
    }
}
