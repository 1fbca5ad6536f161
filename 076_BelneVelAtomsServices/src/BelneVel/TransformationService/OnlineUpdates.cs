/*
 * Groups named data strings by device controller: Table maps each controller to its list of
 * updates and starts empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BelneVel.Atoms.Device;

namespace BelneVel.TransformationService
{
    public class OnlineUpdate
    {
        public string Data { get; set; }

        public string Name { get; set; }
    }

    public class OnlineUpdates
    {
        /// <summary>
        /// Callers fill the dictionary directly.
        /// </summary>
        public IDictionary<IDeviceController, IList<OnlineUpdate>> Table { get; private set; }

        public OnlineUpdates()
        {
            Table = new Dictionary<IDeviceController, IList<OnlineUpdate>>();
        }
    }
}
