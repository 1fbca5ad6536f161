namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    using BelneVel.ProjectMerge.MergeHelpers;
    using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;

    /// <summary>
    /// MergeTree node converter to change background depending of the change state of the node.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public class MergeTreeNodeBrushConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Converts values from the source to the target.
        /// </summary>
        /// <param name="values">Values from the source – each accessed by its index and cast to its .NET type.</param>
        /// <param name="targetType">The target .NET type.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion. The value could be null in the call, and in that case the converter should use current culture.</param>
        /// <returns>
        /// A transformed value from the source to the target.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Brush targets are served; any other target gets UnsetValue, which makes the
            // binding fall back.
            if (targetType != typeof(Brush))
            {
                return DependencyProperty.UnsetValue;
            }

            // The bound values are read by position: 0 change type, 1 node, 2 element name, 3 and
            // 4 two flags. Any value of the wrong type falls back to a default.
            var changeType = values[0] is NodeChangeType ? (NodeChangeType)values[0] : NodeChangeType.Unchanged;
            var isMergeTreeBaseNode = values[1] as MergeTreeBaseNode;
            // string.Compare accepts a null left side, so a missing or non-string name simply does
            // not match.
            var calledOnStructureTextBox = string.Compare(values[2] as string, "structureTextBlock") == 0;
            // The flag is true unless both flags are true; for example, true and false gives true,
            // while true and true gives false. A missing flag also gives true.
            var isCheckbockChecked = (values[3] is bool && values[4] is bool) ? !((bool)values[3] && (bool)values[4]) : true;
            // A value that is not a merge tree node counts as selected, so only real nodes can
            // turn off the change colouring.
            var isSelected = isMergeTreeBaseNode?.OnlineValueSelected ?? true;

            // The structure text block loses change colouring when the online value is not
            // selected; every other caller always gets it.
            if (!calledOnStructureTextBox || isSelected)
            {
                switch (changeType)
                {
                    case NodeChangeType.New:
                        if(isCheckbockChecked)
                        {
                            return Brushes.Green;
                        }
                        else
                        {
                            return Brushes.Magenta;
                        }

                    case NodeChangeType.Changed:
                        if (isCheckbockChecked)
                        {
                            return Brushes.Red;
                        }
                        else
                        {
                            return Brushes.Yellow;
                        }

                    case NodeChangeType.Deleted:
                        if (isCheckbockChecked)
                        {
                            return Brushes.Blue;
                        }
                        else
                        {
                            return Brushes.Yellow;
                        }
                }
            }

            // Unchanged nodes and nodes whose colouring was turned off get black or white text,
            // depending on the same flag.
            if (isCheckbockChecked)
            {
                return Brushes.Black;
            }
            else
            {
                return Brushes.White;
            }
        }

        /// <summary>
        /// Converts values from the target to the source.
        /// </summary>
        /// <returns>
        /// Returns an array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <param name="value">The target data being passed to the source.</param>
        /// <param name="targetTypes">An array of target types to convert to.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion. The value could be null in the call, and in that case the converter should use current culture.</param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // This is a one-way binding; going back yields an empty array.
            return new object[0];
        }
        #endregion
    }
}
