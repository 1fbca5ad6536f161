/*
 * Holds one status message for display: its text, its MessageSeverity and an icon chosen from the
 * severity. Both values are set once by the constructor through private setters. Each setter
 * raises change notifications for both Severity and Text, so bindings on either one refresh
 * together.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using BelneVel.Controls;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.BrisaLio.OptionPackages.Resources;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    [CLSCompliant(false)]
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global", Justification = "Global namespace is irrelevant for databinding usage")]
    [SuppressMessage("ReSharper", "AutoPropertyCanBeMadeGetOnly.Global", Justification = "Global namespace is irrelevant for databinding usage")]
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global", Justification = "Global namespace is irrelevant for databinding usage")]
    public class Message : NotifyPropertyChanged
    {
        private MessageSeverity severity;
        private string text;

        public Message(string text, MessageSeverity severity)
        {
            Text = text;
            Severity = severity;
        }

        public MessageSeverity Severity
        {
            get => severity;

            private set
            {
                severity = value;
                FirePropertyChanged(() => Severity);
                FirePropertyChanged(() => Text);
            }
        }

        /// <summary>
        /// The icon is built anew from the application resources on every read, and Source raises
        /// no change notification of its own. Progress and Success icons go through ToBitmapSource,
        /// while Error and Warning go through ToImageSource.
        /// </summary>
        public ImageSource Source
        {
            get
            {
                switch (Severity)
                {
                    case MessageSeverity.Progress:
                        return global::BelneVel.BrisaLio.Properties.Resources.progress.ToBitmapSource();
                    case MessageSeverity.Error:
                        return global::BelneVel.BrisaLio.Properties.Resources.Error.ToImageSource();
                    case MessageSeverity.Success:
                        return global::BelneVel.BrisaLio.Properties.Resources.Success.ToBitmapSource();
                    case MessageSeverity.Warning:
                        return global::BelneVel.BrisaLio.Properties.Resources.DialogProblem.ToImageSource();
                    case MessageSeverity.None:
                        return null;
                }

                // Reached for any severity value outside the listed cases, which, like None, gives
                // no icon.
                return null;
            }
        }

        public string Text
        {
            get => text;

            private set
            {
                text = value;
                FirePropertyChanged(() => Severity);
                FirePropertyChanged(() => Text);
            }
        }
    }
}
