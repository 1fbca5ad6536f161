using System;
using System.Windows.Controls;

using LanviTix.SafetyConfiguration.UI.Properties;

namespace LanviTix.SafetyConfiguration.UI.Overview
{
    /// <summary>
    /// A static class providing a formatting format suitable for the context of an overview list.
    /// </summary>
    public static class OverviewTimeStampFormatter
    {
        /// <summary>
        /// Get a string format suitable for the context of an overview list.
        /// </summary>
        /// <param name="dateTime">A <see cref="DateTime"/> object to format.</param>
        /// <returns>The formatted string.</returns>
        public static string AsFormattedString(this DateTime dateTime)
        {
            // The localized Time text is used as the format string, so its translation must
            // contain {0}; without it the time is silently dropped. A null Resources.Culture makes
            // both formatting calls fall back to the current thread culture.
            string formattedTime = string.Format(Resources.Culture, Resources.Time, dateTime.ToString("t", Resources.Culture));
            // The short date always comes first, then a comma, then the time text.
            return string.Format(Resources.Culture, "{0}, {1}", dateTime.ToString("d", Resources.Culture), formattedTime);
        }
    }

    /// <summary>
    /// Interaction logic for OverviewView.xaml
    /// </summary>
    public partial class OverviewView : UserControl
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="OverviewView"/> class.
        /// </summary>
        public OverviewView()
        {
            // This loads the XAML markup; without it the control stays empty.
            this.InitializeComponent();
        }
    }
}
