using System;
using System.Globalization;
using System.Windows.Data;

using BelneVel.Contracts;

namespace BelneVel.CellConfiguration
{
    /// <summary>
    /// Converts the project type of the current project to a image
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    public class ActiveProjectImageConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a ProjectType, including null, is treated as None and so gets
            // the ordinary project icon; only ActiveProject gets the active icon.
            return (value is ProjectType ? (ProjectType)value : ProjectType.None) == ProjectType.ActiveProject ? @"ActiveProject.ico" : "ProjectIcon.ico";
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one-way only, so a two-way binding on this converter throws as soon
            // as the target pushes a value back.
            throw new NotImplementedException();
        }
    }
}
