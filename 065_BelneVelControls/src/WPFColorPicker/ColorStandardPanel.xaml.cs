namespace BelneVel.Controls.WPFColorPicker
{
    using System;
    using System.Windows.Media;

    /// <summary>
    /// Custom arg to include the selected color in the event.
    /// </summary>
    public class DialogEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        public SolidColorBrush SelectedColor { get; set; }

        /// <summary>
        /// Gets or sets the Dialog result.
        /// </summary>
        public DialogResult DialogResult { get; set; }
    }
}
