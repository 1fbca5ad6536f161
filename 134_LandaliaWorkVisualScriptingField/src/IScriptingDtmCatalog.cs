/*
 * Finds device entries by vendor, product code and revision, returning one, or by vendor and
 * product code or by display name, returning several.
 */
using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    public interface IScriptingDtmCatalog
    {
        IScriptingDeviceDtm GetDevice(string vendor, string productCode, string revisionNo);

        IEnumerable<IScriptingDeviceDtm> GetDevices(string vendor, string productCode);

        IEnumerable<IScriptingDeviceDtm> GetDevices(string displayName);
    }
}
