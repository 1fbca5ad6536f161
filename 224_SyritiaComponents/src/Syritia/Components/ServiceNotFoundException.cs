/*
 * Builds the exception message from fixed text: the name "Log" gives "Service not found: Log", and
 * with a message the name is appended as " (service: Log)".
 */
using System;

namespace Syritia.Components
{
    /// <summary>
    /// A required service is not offered by any component.
    /// </summary>
    [Serializable]
    public class ServiceNotFoundException : GeneralSyritiaException
    {
        public ServiceNotFoundException()
            : base("Service not found.")
        {
        }

        public ServiceNotFoundException(string serviceName)
            : base("Service not found: " + serviceName)
        {
        }

        public ServiceNotFoundException(string message, string serviceName)
            : base(message + " (service: " + serviceName + ")")
        {
        }
    }
}
