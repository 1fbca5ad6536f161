/*
 * Reports the horizontal and vertical DPI scale factors and the screen scale setting of the
 * display. It also rescales pixel sizes by these factors, with separate methods for heights and
 * widths so that each axis uses its own factor.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.Dtms.Base.UserInterface.DisplaySettings
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1615:ElementReturnValueMustBeDocumented", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed.")]
    internal interface IWindowsDisplaySettings
    {
        float XDpiScaleFactor { get; }

        float YDpiScaleFactor { get; }

        int AutoRescaleToHeightDpi(int pixels);

        int AutoRescaleToWidthDpi(int pixels);

        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1615:ElementReturnValueMustBeDocumented", Justification = "Reviewed.")]
        WindowsScreenSettings WindowsScreenScale { get; }
    }
}
