/*
 * Base class for multi-value converters that find their inputs by type rather than by position in
 * the binding. Subclasses implement Convert and read their inputs through TryGet.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.UpdateManager.RolloutManagement.View.Converters
{
    public abstract class RolloutConverter : IMultiValueConverter
    {
        public abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// An empty array gives the binding no values to write back to its sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[0];
        }

        /// <summary>
        /// Returns the first element whose runtime type is T, so if two bindings supply the same
        /// type, the earlier one wins. Null elements never match, and a boxed UpdateJobState does
        /// match T = UpdateJobState?.
        /// </summary>
        protected bool TryGet<T>(object[] values, out T value)
        {
            foreach (var v in values)
            {
                if (v is T)
                {
                    value = (T)v;
                    return true;
                }
            }

            value = default(T);
            return false;
        }
    }
}
