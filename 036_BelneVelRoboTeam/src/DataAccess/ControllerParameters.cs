/*
 * Exposes the controller's shared-memory and system-bus network addresses, stored under a network
 * address table in a property store. Each getter reads its path and falls back to a fixed default
 * address when the property is missing or empty. Each setter writes the value straight back to the
 * same path.
 */
using BelneVel.AtomsServices.Interfaces;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.DataAccess
{
    public class ControllerParameters : INetworkControllerParameters
    {
        private const string nonRealTimePath = "NetworkAddressTable\\SystemBus\\NonRealTimeAddress";
        private const string realTimePath = "NetworkAddressTable\\SystemBus\\RealTimeAddress";
        private const string rootPath = "NetworkAddressTable";
        private const string sharedMemoryVxWinPath = "NetworkAddressTable\\SharedMemory\\VxWin";
        private const string sharedMemoryWindowsPath = "NetworkAddressTable\\SharedMemory\\Windows";
        private readonly IPropertiesAccessor propertiesAccessor;

        public ControllerParameters(IPropertiesAccessor propertiesAccessor)
        {
            this.propertiesAccessor = propertiesAccessor;
        }

        public string SharedMemoryAddressVxWin
        {
            get
            {
                // An empty stored value counts as missing, so setting a property to an empty
                // string makes its getter return the default again, not the empty value.
                var val = GetStringValue(sharedMemoryVxWinPath);
                if (!string.IsNullOrEmpty(val))
                {
                    return val;
                }

                return "192.168.0.2";
            }

            // Setters do not validate the address; whatever is passed is written to the store.
            set { propertiesAccessor.SetPropertyValue(sharedMemoryVxWinPath, value); }
        }

        public string SharedMemoryAddressWindows
        {
            get
            {
                var val = GetStringValue(sharedMemoryWindowsPath);
                if (!string.IsNullOrEmpty(val))
                {
                    return val;
                }

                return "192.168.0.1";
            }

            set { propertiesAccessor.SetPropertyValue(sharedMemoryWindowsPath, value); }
        }
        
        public string SysBusNonRealTimeAddress
        {
            get
            {
                var val = GetStringValue(nonRealTimePath);
                if (!string.IsNullOrEmpty(val))
                {
                    return val;
                }

                return "172.17.1.1";
            }

            set { propertiesAccessor.SetPropertyValue(nonRealTimePath, value); }
        }

        public string SysBusRealTimeAddress
        {
            get
            {
                var val = GetStringValue(realTimePath);
                if (!string.IsNullOrEmpty(val))
                {
                    return val;
                }

                return "172.16.1.1";
            }

            set { propertiesAccessor.SetPropertyValue(realTimePath, value); }
        }

        /// <summary>
        /// Returns an empty string when the path does not exist, so one IsNullOrEmpty check covers
        /// both absent and empty values. A stored null also takes the fallback.
        /// </summary>
        private string GetStringValue(string path)
        {
            if (!propertiesAccessor.PropertyExists(path))
            {
                return string.Empty;
            }

            return propertiesAccessor.GetPropertyValue<string>(path);
        }
    }
}
