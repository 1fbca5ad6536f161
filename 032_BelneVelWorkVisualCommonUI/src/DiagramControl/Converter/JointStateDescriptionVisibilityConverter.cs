using System;
using System.Windows;
using System.Windows.Data;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.Converter
{
    /// <summary>
    /// Converts Joint description and state into a visibility state. 
    /// </summary>
    public class JointStateDescriptionVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts Description and state into visibility state. 
        /// </summary>
        /// <param name="value">values[0] -&gt; JointState <br /> values[1] -&gt; <see cref="JointModel"/>.Description</param>
        /// <param name="targetType">Must be null.</param>
        /// <param name="parameter">Must be null.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The single-value overload takes the state directly; Hidden is kept for the states
            // that return early.
            Visibility visibility = Visibility.Hidden;

            var state = (EntityStates) value;
            switch (state)
            {
                case EntityStates.Highlighted:
                    visibility = Visibility.Visible;
                    break;
                case EntityStates.Selected:
                    visibility = Visibility.Visible;
                    break;
                case EntityStates.Preselected:
                    visibility = Visibility.Visible;
                    break;
                // Fixed is not listed, so it reaches default and throws in this overload, unlike
                // the multi-value one.
                default:
                    throw new ArgumentOutOfRangeException();
                case EntityStates.Nothing:
                case EntityStates.Dragged:
                case EntityStates.Dragging:
                    return visibility;
            }

            return visibility;
        }

        /// <summary>
        /// -- Not implemented --
        /// </summary>
        /// <param name="value">not used</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>throws always <see cref="NotImplementedException"/></returns>
        /// <exception cref="NotImplementedException">Provokes always.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Converts Description and state into visibility state. 
        /// </summary>
        /// <param name="values">values[0] -&gt; JointState <br /> values[1] -&gt; <see cref="JointModel"/>.Description</param>
        /// <param name="targetType">Must be null.</param>
        /// <param name="parameter">Must be null.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var v = Visibility.Hidden;

            // state null sets everything to hidden
            if(!(values[0] is EntityStates))
            {
                return v;
            }

            var state = (EntityStates) values[0];

            // no text -> no visibility change
            if (!String.IsNullOrEmpty(values[1] as String))
            {
                switch (state)
                {
                    case EntityStates.Nothing:
                    case EntityStates.Dragged:
                    case EntityStates.Dragging:
                    // Fixed is accepted here and stays Hidden, whereas the single-value overload
                    // throws for it.
                    case EntityStates.Fixed:
                        break;
                    case EntityStates.Highlighted:
                        v = Visibility.Visible;
                        break;
                    case EntityStates.Selected:
                        v = Visibility.Visible;
                        break;
                    case EntityStates.Preselected:
                        v = Visibility.Visible;
                        break;
                    default:
                        // Only values outside the declared members reach this throw.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return v;
        }

        /// <summary>
        /// -- Not implemented --
        /// </summary>
        /// <param name="value">not used</param>
        /// <param name="targetTypes">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns>throws always <see cref="NotImplementedException"/></returns>
        /// <exception cref="NotImplementedException">Provokes always.</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
