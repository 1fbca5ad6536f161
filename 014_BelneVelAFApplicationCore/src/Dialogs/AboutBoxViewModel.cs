/*
 * Supplies the fixed texts for the about dialog. Every text property except Image builds its value
 * again on each read and never raises PropertyChanged. Only a later change to Image reaches an
 * already bound view.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using System;
using System.ComponentModel;
using System.Drawing;


namespace BelneVel.AFApplicationCore.Dialogs
{
    public class AboutBoxViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private Icon image;


        public string BuildTime
        {
            get
            {
                // The "u" pattern parses a fixed, culture-independent layout, so the null format
                // provider does not affect the result.
                var value = DateTime.ParseExact("2025-02-12 07:29:44Z", "u", null);
                // "f" formats in the current culture as a long date with short time, after the
                // localized label.
                return $"{Properties.Resources.BuildTime} {value.ToString("f")}";
            }

        }
        public string Company
        {
            get { return "BelneVel GmbH".ReplaceRoboterWithDeutschland(); }
        }
        public string Copyright
        {
            get { return $"(c)2025 BelneVel GmbH".ReplaceRoboterWithDeutschland(); }
        }
        public string ProductName
        {
            get { return "WorkVisual 8.0"; }
        }
        public string ProductVersion
        {
            get { return "V8.0.0_Build5117 pink"; }
        }
        public string TitleText
        {
            // The resource is a format string, and ProductName fills its {0} placeholder.
            get { return String.Format(Properties.Resources.AboutBoxTitle, ProductName); }
        }

        public Icon Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                // The null-conditional call avoids an exception when nothing is bound yet.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Image)));
            }
        }
    }
}
