/*
 * Links and unlinks simulation signals by connecting the simulation interfaces on their nodes. An
 * interface counts for a signal when one of its signal-string fields carries the signal's name.
 * GetSignalInterfaces finds those interfaces, and FindSignalField gives that field's section and
 * field index. GetSignalConnectionInterface uses the same position on a connected interface to
 * find the signal at the far end. The class keeps no state between calls.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.FieldBus.Interfaces;
using TelveVo.Create3D;
using ISignal = TelveVo.Create3D.ISignal;

namespace LanviTix.FieldBus.Implementation
{
    /// <summary>
    /// Plug and play of the host for signals: a signal takes part through the interfaces of its node
    /// that hold a signal field named after it; two signals are linked by connecting such interfaces,
    /// and the signal at the other end is the one the field at the same place of the connected
    /// interface names.
    /// </summary>
    [Export(typeof(IPlugAndPlayHelper))]
    public class PlugAndPlayHelper : IPlugAndPlayHelper
    {
        /// <inheritdoc />
        public void ConnectSignals(ISignal signalA, ISignal signalB)
        {
            // B's interfaces are collected once, so each of A's interfaces can be checked against
            // all of them.
            var interfacesB = GetSignalInterfaces(signalB).ToList();
            foreach (var interfaceA in GetSignalInterfaces(signalA))
            {
                // Already linked through this pair: nothing to do.
                if (interfacesB.Any(x => interfaceA.ConnectedInterfaces.Contains(x)))
                {
                    return;
                }

                // Only the first compatible interface of B is tried for each A interface. If that
                // Connect fails, the loop moves on to A's next interface, and when none succeeds
                // the call ends silently.
                var interfaceB = interfacesB.FirstOrDefault(x => interfaceA.IsCompatibleWith(x));
                if (interfaceB != null && interfaceA.Connect(interfaceB, true))
                {
                    return;
                }
            }
        }

        /// <inheritdoc />
        public void DisconnectSignals(ISignal signalA, ISignal signalB)
        {
            var interfacesB = GetSignalInterfaces(signalB).ToList();
            foreach (var interfaceA in GetSignalInterfaces(signalA))
            {
                if (interfacesB.Any(x => interfaceA.ConnectedInterfaces.Contains(x)))
                {
                    // Disconnect is given no partner, so it is called once for each interface of A
                    // that reaches any of B's interfaces.
                    interfaceA.Disconnect();
                }
            }
        }

        /// <inheritdoc />
        public bool IsSignalConnected(ISignal signal)
        {
            return GetSignalInterfaces(signal).Any(x => x.IsConnected);
        }

        /// <inheritdoc />
        public bool GetSignalConnectionInterface(ISignal signal, IList<ISimInterface> endPoints, IList<ISignal> connectedSignals, IList<ISimInterface> signalInterfaces)
        {
            // Results are appended to the caller's lists, which are not cleared. End points may
            // repeat, while each connected signal is added once.
            foreach (var signalInterface in GetSignalInterfaces(signal))
            {
                signalInterfaces.Add(signalInterface);
                // The interface passed the filter in GetSignalInterfaces, so the section found
                // here is never -1.
                var place = FindSignalField(signalInterface, signal.Name);
                foreach (var endPoint in signalInterface.ConnectedInterfaces)
                {
                    endPoints.Add(endPoint);
                    // For example, if this signal is field 2 of section 1 here, the far signal is
                    // the one named by field 2 of section 1 on the end point.
                    var otherSignal = GetSignalAt(endPoint, place.Section, place.Field);
                    if (otherSignal != null && !connectedSignals.Contains(otherSignal))
                    {
                        connectedSignals.Add(otherSignal);
                    }
                }
            }

            // This also counts entries the caller's list held before the call.
            return signalInterfaces.Any();
        }

        private static IEnumerable<ISimInterface> GetSignalInterfaces(ISignal signal)
        {
            var behaviors = signal?.Node?.Behaviors;
            if (behaviors == null)
            {
                return Enumerable.Empty<ISimInterface>();
            }

            // A null signal, node or behavior list gives no interfaces.
            return behaviors.OfType<ISimInterface>().Where(x => FindSignalField(x, signal.Name).Section >= 0);
        }

        // The section and field index of the signal field that names the signal; -1 when there is none.
        private static (int Section, int Field) FindSignalField(ISimInterface simInterface, string signalName)
        {
            // Null sections or field lists count as empty, and the first match in section order,
            // then field order, wins.
            var sections = simInterface.Sections ?? new List<ISimInterfaceSection>();
            for (var s = 0; s < sections.Count; s++)
            {
                var fields = sections[s].Fields ?? new List<ISimInterfaceField>();
                for (var f = 0; f < fields.Count; f++)
                {
                    if (fields[f].Type == SimInterfaceFieldType.SignalString && fields[f].Name == signalName)
                    {
                        return (s, f);
                    }
                }
            }

            return (-1, -1);
        }

        private static ISignal GetSignalAt(ISimInterface endPoint, int section, int field)
        {
            if (endPoint.Sections == null || section >= endPoint.Sections.Count)
            {
                return null;
            }

            var fields = endPoint.Sections[section].Fields;
            if (fields == null || field >= fields.Count || fields[field].Type != SimInterfaceFieldType.SignalString)
            {
                return null;
            }

            // Takes the first ISignal behavior on the end point's node with the field's name, or
            // null if the node or its behaviors are missing.
            return endPoint.Node?.Behaviors?.OfType<ISignal>().FirstOrDefault(x => x.Name == fields[field].Name);
        }
    }
}
