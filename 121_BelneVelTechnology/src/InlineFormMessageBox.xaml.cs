/*
 * A WPF message dialog with a caption, an optional image, a message and a row of buttons created
 * at run time. Show builds the dialog and translates every text through the supplied delegate. It
 * then displays the dialog through TheApplication.ShowWpfDialog and returns the resource key of
 * the button the user clicked. The properties raise PropertyChanged, so the XAML bindings, which
 * resolve against the dialog itself, pick up changes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Controls;
using BelneVel.Controls.DialogBase;

namespace BelneVel.Technology
{
    public partial class InlineFormMessageBox : DialogBase, INotifyPropertyChanged
    {
        private string caption;
        private object image;
        private bool imageVisible = true;
        /// <summary>
        /// Shown until a message is set.
        /// </summary>
        private string message = "No message";

        public InlineFormMessageBox()
        {
            InitializeComponent();
            // Makes the dialog its own binding source for the properties below.
            DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Caption
        {
            get => caption;
            set
            {
                // Setting the same value again raises no notification.
                if (value == caption)
                {
                    return;
                }

                caption = value;
                RaisePropertyChanged();
            }
        }

        public object Image
        {
            get => image;
            set
            {
                // For object values, == compares references, so an equal but distinct image still
                // raises a notification.
                if (value == image)
                {
                    return;
                }

                image = value;
                RaisePropertyChanged();
            }
        }

        public bool ImageVisible
        {
            get => imageVisible;
            set
            {
                if (value == imageVisible)
                {
                    return;
                }

                imageVisible = value;
                RaisePropertyChanged();
            }
        }

        public string Message
        {
            get => message;
            set
            {
                if (value == message)
                {
                    return;
                }

                message = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// messageParams are passed only to the message translation; caption and button texts are
        /// translated with null arguments. The result is null unless a button was clicked, for
        /// instance when the dialog is closed some other way.
        /// </summary>
        public static string Show(Func<string, object[], string> translate,
            MessageBoxSymbols symbol,
            string captionKey,
            string[] buttonResourceKeys,
            string messageKey,
            params object[] messageParams)
        {
            var dialog = new InlineFormMessageBox
            {
                Message = translate(messageKey, messageParams),
                Caption = translate(captionKey, null),
                Image = GetImage(symbol)
            };

            string resultString = null;

            // Buttons dock right, so the first one added ends up rightmost. Reversing the keys
            // puts them on screen in array order. For example, keys Yes, No show No at the right
            // edge and Yes to its left.
            foreach (string resourceKey in Enumerable.Reverse(buttonResourceKeys))
            {
                var button = new Button
                {
                    Content = translate(resourceKey, null),
                    Tag = resourceKey,
                    Margin = new Thickness(4, 4, 4, 4),
                    Padding = new Thickness(5, 2, 5, 2),
                    MinWidth = 80.0
                };

                DockPanel.SetDock(button, Dock.Right);
                button.Click += (s, a) =>
                {
                    // Tag holds the untranslated key, which is what Show returns, not the button's
                    // text.
                    resultString = ((Button)s).Tag as string;
                    dialog.Close();
                };
                dialog.buttonPanel.Children.Add(button);
            }

            // resultString is read after this call returns, so it stays null unless a Click
            // handler ran before then.
            TheApplication.ShowWpfDialog(dialog);

            return resultString;
        }

        /// <summary>
        /// Maps each symbol to a system icon, with Question using the asterisk icon. NoSymbol gives
        /// no image, and any other unknown value throws ArgumentOutOfRangeException.
        /// </summary>
        private static ImageSource GetImage(MessageBoxSymbols symbol)
        {
            switch (symbol)
            {
                case MessageBoxSymbols.NoSymbol: return null;
                case MessageBoxSymbols.Information: return System.Drawing.SystemIcons.Information.ToImageSource();
                case MessageBoxSymbols.Question: return System.Drawing.SystemIcons.Asterisk.ToImageSource();
                case MessageBoxSymbols.Warning: return System.Drawing.SystemIcons.Warning.ToImageSource();
                case MessageBoxSymbols.Error: return System.Drawing.SystemIcons.Error.ToImageSource();
                case MessageBoxSymbols.Application: return System.Drawing.SystemIcons.Application.ToImageSource();
                case MessageBoxSymbols.Logo: return System.Drawing.SystemIcons.WinLogo.ToImageSource();
                default:
                    throw new ArgumentOutOfRangeException(nameof(symbol), symbol, null);
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters call this without
        /// arguments.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
