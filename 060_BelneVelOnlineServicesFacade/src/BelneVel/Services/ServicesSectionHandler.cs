using System.Configuration;

namespace BelneVel.Services
{
    /// <summary>
    /// The "servicesConfiguration" section of an exe configuration; its entries override the
    /// built-in service defaults.
    /// </summary>
    public class ServicesSectionHandler : ConfigurationSection
    {
        [ConfigurationProperty("services")]
        public ServiceInfoConfigElementCollection Services => (ServiceInfoConfigElementCollection)this["services"];
    }
}
