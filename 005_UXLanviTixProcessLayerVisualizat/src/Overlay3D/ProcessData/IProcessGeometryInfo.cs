/*
 * Groups a process name with brushes, a font, the associated item as an object and an Action for
 * mouse handling.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessData
{
    using System;
    using System.Windows.Media;

    public interface IProcessGeometryInfo
    {
        Brush Background { get; }

        FontFamily FontFamily { get; }

        Brush Foreground { get; }

        object Item { get; }

        Action MouseAction { get; }

        string ProcessName { get; }
    }
}
