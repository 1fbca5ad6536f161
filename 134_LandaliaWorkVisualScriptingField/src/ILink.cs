/*
 * A read-only view of a link from a device port to another device or to a target known by name,
 * plus an always-available flag.
 */
namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    public interface ILink
    {
        IScriptingDeviceDtm FromDevice { get; }

        string FromPort { get; }

        bool IsAlwaysAvailable { get; }

        IScriptingDeviceDtm ToDevice { get; }

        string ToDeviceName { get; }

        string ToPort { get; }
    }
}
