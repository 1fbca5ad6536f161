using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.Base.UserInterface.DisplaySettings
{
    /// <inheritdoc />
    public class WindowsDisplaySettings : IWindowsDisplaySettings
    {
        private const float DefaultDpi = 96F;
        /// <summary>
        /// Takes a pixels value in device-independent pixels (DP) and gives back a value in device pixels (DPI).
        /// </summary>
        /// <param name="pixels"></param> the height value in device-independent pixels (DP)
        /// <returns> the height value in device pixels (DPI) </returns>
        public int AutoRescaleToHeightDpi(int pixels)
        {
            // Truncates toward zero; at 144 DPI (factor 1.5), 11 pixels gives Math.Floor(16.5) =
            // 16.
            return (int)Math.Floor(pixels * YDpiScaleFactor);
        }
        /// <inheritdoc />
        public float XDpiScaleFactor { get; }
        /// <inheritdoc />
        public float YDpiScaleFactor { get; }

        public WindowsScreenSettings WindowsScreenScale { get; private set; }
        /// <summary>
        /// Takes a pixels value in device-independent pixels (DP) and gives back a value in device pixels (DPI).
        /// </summary>
        /// <param name="pixels"></param> the width value in device-independent pixels (DP)
        /// <returns> the width value in device pixels (DPI) </returns>
        public int AutoRescaleToWidthDpi(int pixels)
        {
            return (int)Math.Floor(pixels * XDpiScaleFactor);
        }

        /// <inheritdoc cref="IWindowsDisplaySettings" />
        public WindowsDisplaySettings()
        {
            // determine DPI being used on the current monitor.
            using (var screen = Graphics.FromHwnd(IntPtr.Zero))
            {
                var desktop = screen.GetHdc();
                var valueX = GetDeviceCaps(desktop, LogPixelsX);
                var valueY = GetDeviceCaps(desktop, LogPixelsY);
                SetWindowScreenScale(valueX, valueY);

                // Factor relative to 96 DPI; for example, 120 DPI gives 1.25.
                XDpiScaleFactor = valueX / DefaultDpi;
                YDpiScaleFactor = valueY / DefaultDpi;
            }
        }

        [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
        private static extern int GetDeviceCaps(IntPtr handlerDeviceCaps, int index);

        /// <summary>
        /// Logical pixels/inch in X
        /// </summary>
        /// <remarks>https://msdn.microsoft.com/en-us/library/dd183524(v=vs.85).aspx</remarks>
        private const int LogPixelsX = 88;

        /// <summary>
        /// Logical pixels/inch in Y
        /// </summary>
        /// <remarks>https://msdn.microsoft.com/en-us/library/dd183524(v=vs.85).aspx</remarks>
        private const int LogPixelsY = 90;

        private void SetWindowScreenScale(int logicalDpiX, int logicalDpiY)
        {
            // A scale is set only when both axes have the same value and it is one of the listed
            // values; otherwise WindowsScreenScale stays null.
            if (logicalDpiX == logicalDpiY)
            {
                switch (logicalDpiX)
                {
                    case 96:
                        WindowsScreenScale = WindowsScreenSettings.Small;
                        break;
                    case 120:
                        WindowsScreenScale = WindowsScreenSettings.Medium;
                        break;
                    case 144:
                        WindowsScreenScale = WindowsScreenSettings.Large;
                        break;
                    case 0:
                        WindowsScreenScale = WindowsScreenSettings.Custom;
                        break;
                }
            }
        }
    }
}
