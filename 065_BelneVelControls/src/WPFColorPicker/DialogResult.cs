/*
 * Flags enum whose Ok and Cancel values use separate bits, so they can be combined.
 */
namespace BelneVel.Controls.WPFColorPicker
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    [Flags]
    public enum DialogResult : int
    {
        Ok = 1,
        Cancel = 2,
    }
}
