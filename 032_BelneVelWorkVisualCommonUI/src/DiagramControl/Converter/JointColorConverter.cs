using System;
using System.Windows.Data;
using System.Windows.Media;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.Converter
{
    /// <summary>
    /// Converts Joint States into the return color.
    /// </summary>
    public class JointColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts <see cref="JointModel"/> states into <see cref="Color"/>.
        /// </summary>
        /// <param name="value">values[0] -&gt; SelectorModel (not used) <br /> values[1] -&gt; <see cref="JointModel"/></param>
        /// <param name="targetType">Must be null.</param>
        /// <param name="parameter">Must be null.</param>
        /// <param name="culture">Culture information.</param>
        /// <returns>Color belonging to state.</returns>
        /// <seealso cref="JointModel.SourceColor"/>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[1] must be the JointModel; values[0] is ignored, and a non-JointModel or null
            // entry yields null rather than a brush.
            var model = value[1] as JointModel;
            if (model == null)
            {
                return null;
            }
            // A new brush is created on every conversion from the colour the model holds for its
            // current state.
            switch (model.State)
            {
                case EntityStates.Highlighted:
                    return new SolidColorBrush(model.HighlightColor);
                case EntityStates.Dragged:
                case EntityStates.Dragging:
                    return new SolidColorBrush(model.DraggingColor);
                case EntityStates.Nothing:
                    return new SolidColorBrush(model.DefaultColor);
                case EntityStates.Selected:
                    return new SolidColorBrush(model.SelectedColor);
                case EntityStates.Preselected:
                    // Preselected yields no brush, so the bound property falls back to null for
                    // that state.
                    return null;
                case EntityStates.Fixed:
                    return new SolidColorBrush(model.FixedColor);
                default:
                    // Any value outside the declared EntityStates members throws; adding a state
                    // requires a case here.
                    throw new ArgumentOutOfRangeException();
            }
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
