/*
 * Holds the three bool overlay settings: geometric path, RCS path and tooltip help. All are off by
 * default and raise change notifications. Their Name values come from resources and double as the
 * keys the manipulator uses to find each property.
 */
using System.Collections.Generic;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using UxProperties = UX.LanviTix.ProcessLayer.Visualization3D.Properties;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    public class PathVisualizerSettings : IPathVisualizerSettings
    {
        /// <summary>
        /// Resource strings used both as property names and lookup keys; only the geometric path
        /// also gets a description.
        /// </summary>
        public static readonly string ShowGeometricPath = UxProperties.Resources.ShowGeometricPath;
        public static readonly string ShowGeometricPathDescription = UxProperties.Resources.ShowGeometricPathDescription;
        public static readonly string ShowRcsPath = UxProperties.Resources.ShowRcsPath;
        public static readonly string ShowToolTipHelp = UxProperties.Resources.ShowToolTipHelp;

        public IList<IProperty> Properties { get; } = new List<IProperty>()
        {
            new UxProperty<bool>() { Name = ShowGeometricPath, Value = false, NotifyOnChanges = true, IsVisible = true, Description = ShowGeometricPathDescription},
            new UxProperty<bool>() { Name = ShowRcsPath, Value = false, NotifyOnChanges = true, IsVisible = true},
            new UxProperty<bool>() { Name = ShowToolTipHelp, Value = false, NotifyOnChanges = true, IsVisible = true},
        };
    }
}
