/*
 * One-way WPF converter that turns a comparison result into the label for one side of the
 * comparison. IsActualObject picks the actual side or the compare side.
 */
namespace BelneVel.Diff.ViewModels.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using BelneVel.Diff.DataContracts;
    using Syritia.Components;
    using BelneVel.AFApplicationCore;
    using Atoms.KinematicMachine;

    public class ActualCompareObjectDisplayNameConverter : IValueConverter
    {
        /// <summary>
        /// Chooses which side is read: true reads the actual object's name and object, false reads
        /// the compare side. Each converter instance has a single fixed setting.
        /// </summary>
        public bool IsActualObject
        {
            get; set;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var comparisonResult = value as IComparisonResult;
            if (comparisonResult == null)
            {
                return null;
            }

            if (this.IsActualObject)
            {
                // An explicit display name wins. An empty string counts as missing and falls back
                // to the object's ToString. If both are absent, the method ends by returning null.
                if (!string.IsNullOrEmpty(comparisonResult.DisplayNameActualObject))
                {
                    return comparisonResult.DisplayNameActualObject;
                }

                if (comparisonResult.ActualObject != null)
                {
                    return comparisonResult.ActualObject.ToString();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(comparisonResult.DisplayNameCompareObject))
                {
                    return comparisonResult.DisplayNameCompareObject;
                }

                if (comparisonResult.CompareObject != null)
                {
                    return comparisonResult.CompareObject.ToString();
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the bound source untouched, so edits in the view are never
            // written back.
            return Binding.DoNothing;
        }
    }
}
