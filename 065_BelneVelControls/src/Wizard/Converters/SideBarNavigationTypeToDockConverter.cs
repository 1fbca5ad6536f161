/*
 * Picks where the sidebar docks for a page: Dock.Top for parent page view models and Dock.Left for
 * anything else, null and non-page values included. Converting back returns Binding.DoNothing, so
 * the source stays unchanged.
 */
namespace BelneVel.Controls.Wizard.Converters
{
    using BelneVel.Controls.Wizard.Contracts;
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    [ValueConversion(typeof(IWizardPageViewModel), typeof(Dock))]
    public class SideBarNavigationTypeToDockConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is IWizardParentPageViewModel)
            {
                return Dock.Top;
            }

            return Dock.Left;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
