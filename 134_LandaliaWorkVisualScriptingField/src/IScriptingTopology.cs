/*
 * Creates, lists and removes links between devices, where a link ends at another device or at a
 * virtual device named by a string. The CreateLink overloads differ in whether the
 * always-available flag is passed. A link can be removed by the same endpoints used to create it,
 * or as an ILink from GetLinks. Every mutating member returns a bool.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    public interface IScriptingTopology
    {
        bool CreateLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort);

        bool CreateLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort, bool isAlwaysAvailable);

        bool CreateLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort);

        IEnumerable<ILink> GetLinks();

        IEnumerable<string> GetWarnings();

        bool MakeLinkDisconnectable(ILink link, bool value);

        bool RemoveAllLinks();

        bool RemoveLink(IScriptingDeviceDtm fromDevice, IScriptingDeviceDtm toDevice, string fromPort, string toPort);

        bool RemoveLink(IScriptingDeviceDtm fromDevice, string toVirtualDevice, string fromPort, string toPort);

        bool RemoveLink(ILink link);
    }
}
