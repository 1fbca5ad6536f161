using System.Windows;
using BelneVel.Editors.Common.Contracts;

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
            this.Result = buttons == MessageBoxButton.OK ? MessageResult.OK : MessageResult.Cancel;
        }

        public string Message { get; }

        public string Caption { get; }

        public MessageBoxButton Buttons { get; }

        public MessageBoxImage Image { get; }

        /// <summary>
        /// Gets or sets the button the user chose (the editors' <see cref="MessageResult"/>, whose values are the WPF ones); closing the dialog otherwise answers Cancel (OK for a box with only OK).
        /// </summary>
        public MessageResult Result { get; set; }
    }
}
