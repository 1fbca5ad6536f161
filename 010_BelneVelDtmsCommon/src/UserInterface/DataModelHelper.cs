/*
 * Extension helpers for the user-interface code. They look up an EnumerationValue by its integer,
 * brighten or darken a colour by a fixed step per channel, and unpack a drag-and-drop payload and
 * the cursor position from DragEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.Dtms.Common.UserInterface
{
    public static class DataModelHelper
    {
        /// <summary>
        /// Scans in order and returns the first entry whose Value matches, so later duplicates are
        /// never found; null means no match.
        /// </summary>
        public static EnumerationValue Get(this IEnumerable<EnumerationValue> list, int value)
        {
            foreach (EnumerationValue e in list)
            {
                if (e.Value == value)
                {
                    return e;
                }
            }
            return null;
        }

        internal static Color Brighter(this Color color)
        {
            // Alpha is kept and each RGB channel gets +32, clamped at 255, so (250, 100, 0)
            // becomes (255, 132, 32).
            return Color.FromArgb(color.A, Brighter(color.R), Brighter(color.G), Brighter(color.B));
        }

        internal static Color Darker(this Color color)
        {
            return Color.FromArgb(color.A, Darker(color.R), Darker(color.G), Darker(color.B));
        }

        internal static DragDropCommand<T> GetCommand<T>(this DragEventArgs e)
        {
            // Yields null when the payload holds no data under this exact closed generic type.
            return (DragDropCommand<T>)e.Data.GetData(typeof(DragDropCommand<T>));
        }

        internal static Point GetLocationInControl(this DragEventArgs e, Control control)
        {
            // e.X and e.Y are screen coordinates, so they are converted into the control's client
            // space.
            return control.PointToClient(new Point(e.X, e.Y));
        }

        // Helpers

        private static byte Brighter(byte value)
        {
            return (byte)Math.Min(255, value + 32);
        }

        private static byte Darker(byte value)
        {
            return (byte)Math.Max(0, value - 32);
        }
    }
}
