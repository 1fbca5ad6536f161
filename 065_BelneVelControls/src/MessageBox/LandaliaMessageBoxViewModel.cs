using System.Windows;

namespace BelneVel.Controls.MessageBox
{
    /// <summary>
    /// The content of a <see cref="LandaliaMessageBoxDialog"/>: text, caption, buttons and symbol, and the button the user chose.
    /// </summary>
    public class LandaliaMessageBoxViewModel
    {
        public LandaliaMessageBoxViewModel(string message, string caption, MessageBoxButton buttons, MessageBoxImage image)
        {
            this.Message = message;
            this.Caption = caption;
            this.Buttons = buttons;
            this.Image = image;
            this.Result = buttons == MessageBoxButton.OK ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        public string Message { get; }

        public string Caption { get; }

        public MessageBoxButton Buttons { get; }

        public MessageBoxImage Image { get; }

        /// <summary>
        /// Gets or sets the button the user chose; closing the dialog otherwise answers Cancel (OK for a box with only OK).
        /// </summary>
        public MessageBoxResult Result { get; set; }
    }
}
