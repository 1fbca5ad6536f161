using System;
using System.Collections.Generic;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Templates;

namespace BelneVel.TreeViews.EditCommands
{
    /// <summary>
    /// A filter list names the interface types the add dialog offers. If the provider returns a
    /// null list, as with None, for the selected object, the add command is disabled.
    /// </summary>
    internal static class AddFilters
    {
        //
        // Summary:
        //     Tree Filter added objects.
        internal const IList<Type> None = null;

        //
        // Summary:
        //     Tree Filter physical objects.
        internal static readonly IList<Type> PhysicalObjects = new[] { typeof(IPhysicalObject) };

        //
        // Summary:
        //     Tree Filter active devices.
        internal static readonly IList<Type> ActiveDevices = new[] { typeof(IActiveDevice) };

        //
        // Summary:
        //     Tree Filter all hardware.
        internal static readonly IList<Type> AllHardware = new[] { typeof(IDeviceController), typeof(IActiveDevice) };

        //
        // Summary:
        //     Tree Filter for ExternalFiles
        internal static readonly IList<Type> ExternalFiles = new[] { typeof(IExternalFile), typeof(ITemplateDescription), typeof(ITemplate) };
    }
}
