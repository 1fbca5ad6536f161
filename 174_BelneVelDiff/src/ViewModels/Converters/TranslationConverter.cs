/*
 * Multi-value converter that translates a resource key through the application's resource service.
 * A second bound value can optionally fill a format placeholder.
 */
namespace BelneVel.Diff.ViewModels.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    using Syritia.Components;
    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.AFApplicationCore;
    using BelneVel.Diff.DataContracts;
    using BelneVel.Diff.Properties;

    public class TranslationConverter : IMultiValueConverter
    {
        private readonly ICommonResourceService2 resourceService;

        /// <summary>
        /// True only when the resource service was found at construction. Without the service,
        /// every call returns the first value untranslated.
        /// </summary>
        private readonly bool translate;

        public TranslationConverter()
        {
            this.resourceService = TheApplication.GetService<ICommonResourceService2>();
            if (this.resourceService != null)
            {
                this.translate = true;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Example: with [key, null] or [key, ""], the translated string is returned as is.
            // With [key, "X3"], the translated text is formatted with X3 as argument {0}. If the
            // first value is not a string, the second value is returned unchanged.
            if (values.Length == 2 && this.translate)
            {
                var stringValue = values[0] as string;

                if (stringValue != null)
                {
                    var secondValue = values[1] as string;
                    if (string.IsNullOrEmpty(secondValue))
                    {
                        return this.resourceService.GetString(stringValue);
                    }

                    return string.Format(this.resourceService.GetString(stringValue), secondValue);
                }

                return values[1];
            }

            // Also covers any value count other than two. An empty array gives null.
            return values.FirstOrDefault();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
