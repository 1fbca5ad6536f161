/*
 * One drawable piece of a path, made of its positions, a settable WPF Color and a list of
 * properties.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using Color = System.Windows.Media.Color;
    using TelveVo.Create3D;

    public interface IViewPartData
    {
        Color Color { get; set; }

        IList<IPosition> Positions { get; }

        IList<IProperty> Properties { get; }
    }
}
