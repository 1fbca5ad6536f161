/*
 * Exposes the path visualizer's settings as a list of IProperty objects.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using System.Collections.Generic;
    using TelveVo.Create3D;

    public interface IPathVisualizerSettings
    {
        IList<IProperty> Properties { get; }
    }
}
