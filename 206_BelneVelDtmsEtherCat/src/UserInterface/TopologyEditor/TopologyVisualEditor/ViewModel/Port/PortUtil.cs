/*
 * Turns a device's physics string into port entries named "A" to "D" by character position.
 * GetConnectors prefers the ports reported by the device's slave data when both sets carry the
 * same names, keeping only those named A to D. Otherwise it falls back to the list built from
 * physics.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port
{
    using System.Collections.Generic;
    using System.Linq;
    using Base.UserInterface.TopologyEditor.Common.Interfaces;
    using static Ctk.EcCtk;

    internal static class PortUtil
    {
        public static readonly Dictionary<int, string> AllAvailablePorts = new Dictionary<int, string>
                                                                           {
                                                                               { 0, "A" },
                                                                               { 1, "B" },
                                                                               { 2, "C" },
                                                                               { 3, "D" }
                                                                           };

        public static IList<SlaveDataPort> GetPortsFromPhysics(string physics)
        {
            var ports = new List<SlaveDataPort>();
            if (string.IsNullOrEmpty(physics))
            {
                // A null or empty string gives an empty list, not null.
                return ports;
            }

            // Only trailing spaces are removed, so every index keeps its position. For
            // example, " Y" stays " Y" and gives port B.
            var physicsTrim = physics.TrimEnd();
            for (var i = 0; i < physicsTrim.Length; i++)
            {
                if (physicsTrim[i] != ' ')
                {
                    // Name and label are both the letter. A non-space character at a fifth
                    // position has no key in AllAvailablePorts and throws.
                    ports.Add(
                        new SlaveDataPort { Name = AllAvailablePorts[i], Label = AllAvailablePorts[i] });
                }
            }

            return ports;
        }

        /// <summary>
        /// A DTM that is not a GenericEtherCatDeviceDtm has no physics, which gives an empty list.
        /// For example, physics "YY" gives A and B; if the slave data reports ports B and A, those
        /// slave-data objects are returned instead.
        /// </summary>
        public static IList<SlaveDataPort> GetConnectors(INamedDeviceDtm dtm)
        {
            var eCatDtm = dtm as GenericEtherCatDeviceDtm;
            var dataOfSlaveByDtm = (dtm as GenericEtherCatDeviceDtm)?.EcDeviceDtm?.GetDataOfSlaveByDtm();
            var physics = eCatDtm?.GetEtherCatParameters()?.EtherCATDeviceIdentity?.physics;
            var ports = GetPortsFromPhysics(physics);
            if (dataOfSlaveByDtm != null && PortsEquals(ports, dataOfSlaveByDtm.Ports.ToList()))
            {
                var ports2 = AllAvailablePorts.Values;
                return dataOfSlaveByDtm.Ports.Where(
                                           port => ports2.Contains(port.Name))
                                       .ToList();
            }

            return GetPortsFromPhysics(physics);
        }

        /// <summary>
        /// The lists must have the same count, and the distinct shared names must number as many as
        /// ports1. Because Intersect removes duplicates, names A,A against A,B give 1, not 2, and
        /// so false.
        /// </summary>
        public static bool PortsEquals(IList<SlaveDataPort> ports1, IList<SlaveDataPort> ports2)
        {
            if (ports1.Count == ports2.Count)
            {
                return ports1.Select(x => x.Name).Intersect(ports2.Select(x => x.Name)).Count()
                       == ports1.Count;
            }

            return false;
        }
    }
}
