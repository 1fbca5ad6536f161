/*
 * Passes every topology operation of the scripting API straight to an IScriptingTopologyProvider,
 * which holds the links and decides each bool result. A link goes either to a real device or, by
 * name, to a virtual device. The overloads route each case to the matching provider method.
 */
using System.Collections.Generic;
using Syritia.Fdt.Container;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Wraps an <see cref="IScriptingTopologyProvider" />.
    /// </summary>
    public class ScriptingTopology : IScriptingTopology
    {
        private readonly IScriptingTopologyProvider scriptingTopologyProvider;

        public ScriptingTopology(IScriptingTopologyProvider scriptingTopologyProvider)
        {
            this.scriptingTopologyProvider = scriptingTopologyProvider;
        }

        /// <inheritdoc />
        public IEnumerable<ILink> GetLinks()
        {
            return scriptingTopologyProvider.GetLinks();
        }

        /// <inheritdoc />
        public bool CreateLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort)
        {
            // Links between two real devices default to always available.
            return CreateLink(fromDevice, toDevice, fromPort, toPort, true);
        }

        /// <inheritdoc />
        public bool CreateLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort)
        {
            // Here the target is given only by name, as a virtual device.
            return scriptingTopologyProvider.CreateLink(fromDevice, toVirtualDevice, fromPort, toPort);
        }

        /// <inheritdoc />
        public bool CreateLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort, bool isAlwaysAvailable)
        {
            return scriptingTopologyProvider.CreateLink(fromDevice, toDevice, fromPort, toPort, isAlwaysAvailable);
        }

        /// <inheritdoc />
        public IEnumerable<string> GetWarnings()
        {
            // Warnings come from the provider as they are; this class adds none.
            return scriptingTopologyProvider.GetWarnings();
        }

        /// <inheritdoc />
        public bool RemoveAllLinks()
        {
            return scriptingTopologyProvider.RemoveAllLinks();
        }

        /// <inheritdoc />
        public bool RemoveLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort)
        {
            return scriptingTopologyProvider.RemoveLink(fromDevice, toDevice, fromPort, toPort);
        }

        /// <inheritdoc />
        public bool RemoveLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort)
        {
            return scriptingTopologyProvider.RemoveLink(fromDevice, toVirtualDevice, fromPort, toPort);
        }

        /// <inheritdoc />
        public bool RemoveLink(ILink link)
        {
            // Always takes the device overload and passes ToDevice. ToDeviceName is not forwarded,
            // and a Link built from a device name holds null in ToDevice.
            return RemoveLink(link.FromDevice, link.ToDevice, link.FromPort, link.ToPort);
        }

        /// <summary>
        /// Passes the ILink itself, unlike RemoveLink, so the provider receives the whole link,
        /// including its availability flag.
        /// </summary>
        public bool MakeLinkDisconnectable(ILink link, bool value)
        {
            return scriptingTopologyProvider.MakeLinkDisconnectable(link, value);
        }
    }
}
