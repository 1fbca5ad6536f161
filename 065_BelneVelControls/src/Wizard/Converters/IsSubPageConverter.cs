/*
 * Tells bindings whether a wizard page view model is a sub-page, giving true only for
 * IWizardSubPageViewModel instances. A value that is not a page view model, including null,
 * throws. Converting back returns Binding.DoNothing, so the source is never written.
 */
namespace BelneVel.Controls.Wizard.Converters
{
    using BelneVel.Controls.Wizard.Contracts;
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    [ValueConversion(typeof(IWizardPageViewModel), typeof(bool))]
    public class IsSubPageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var pageViewModel = value as IWizardPageViewModel;
            if (!(value is IWizardPageViewModel))
            {
                throw new ArgumentException("given value is no wizard page view model.");
            }

            return pageViewModel is IWizardSubPageViewModel;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
