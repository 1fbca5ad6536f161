/*
 * Reads and writes configuration values by forwarding each call to the
 * IConfigurationAccessTechHandler2 passed to the constructor; the members are virtual, so
 * subclasses can override them.
 */
namespace BelneVel.Common.Technology.TechHandler2
{
    public class ConfigurationAccess
    {
        private readonly IConfigurationAccessTechHandler2 implementation;

        public ConfigurationAccess()
        {
        }

        public ConfigurationAccess(IConfigurationAccessTechHandler2 configAccess)
        {
            implementation = configAccess;
        }

        public virtual T GetValue<T>(string name)
        {
            return implementation.GetValue<T>(name);
        }

        /// <summary>
        /// The default value is passed through; whether it is used for missing names depends on the
        /// implementation.
        /// </summary>
        public virtual T GetValue<T>(string name, T defaultValue)
        {
            return implementation.GetValue<T>(name, defaultValue);
        }

        public virtual string GetValue(string key)
        {
            return implementation.GetValue(key);
        }

        public virtual void SetValue(string name, object value)
        {
            implementation.SetValue(name, value);
        }
    }
}
