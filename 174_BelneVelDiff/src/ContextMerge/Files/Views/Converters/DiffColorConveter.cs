/*
 * Base for multi-value converters that colour a diff line. The binding supplies the DiffEditor
 * first and the line's DiffDescription second. A subclass turns the editor and diff type into a
 * brush, usually a copy made through TransformBrush. BackgroundBrush is the fallback when either
 * value is missing or of the wrong type, and it stays null unless set.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using BelneVel.Diff.ContextMerge.Files.Comparer;

namespace BelneVel.Diff.ContextMerge.Files.Views.Converters
{
    public abstract class DiffColorConveter : IMultiValueConverter
    {
        /// <summary>
        /// Applied to every brush copied by TransformBrush. The default of 1 leaves the editor's
        /// colours fully opaque.
        /// </summary>
        public double Opacity { get; set; } = 1;

        public Brush BackgroundBrush { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var diffEditor = values[0] as DiffEditor;
            if (diffEditor != null)
            {
                var diffDescription = values[1] as DiffDescription;
                if (diffDescription == null)
                {
                    return this.BackgroundBrush;
                }
                var diffType = this.GetDiffType(diffDescription);

                return this.GetBrush(diffEditor, diffType);
            }
            return this.BackgroundBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        protected abstract Brush GetBrush(DiffEditor diffEditor, TextLineDiffType type);

        /// <summary>
        /// Hook for subclasses that need to derive a different diff type from the description. By
        /// default it uses the description's own type.
        /// </summary>
        protected virtual TextLineDiffType GetDiffType(DiffDescription diffDescription)
        {
            return diffDescription.DiffType;
        }

        /// <summary>
        /// Clones the editor's brush so that changing its opacity leaves the original untouched.
        /// The copy is frozen, which makes it read-only and lets it be shared across bindings.
        /// </summary>
        protected Brush TransformBrush(Brush brush)
        {
            var b = brush.Clone();
            b.Opacity = this.Opacity;
            b.Freeze();
            return b;
        }
    }
}
