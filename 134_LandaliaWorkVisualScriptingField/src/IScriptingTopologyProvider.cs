/*
 * Matches the topology contract except for two members: it has no device-to-device CreateLink
 * without the always-available flag, and no RemoveLink taking an ILink. A caller holding only a
 * provider must therefore pass the flag explicitly and remove links by their endpoints.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    public interface IScriptingTopologyProvider
    {
        bool CreateLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort, bool isAlwaysAvailable);

        bool CreateLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort);

        IEnumerable<ILink> GetLinks();

        IEnumerable<string> GetWarnings();

        bool MakeLinkDisconnectable(ILink link, bool value);

        bool RemoveAllLinks();

        bool RemoveLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort);

        bool RemoveLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort);
    }
}
