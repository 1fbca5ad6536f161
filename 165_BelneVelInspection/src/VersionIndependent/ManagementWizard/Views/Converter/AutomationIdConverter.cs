namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Converter
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters;

    /// <summary>
    /// Converter to generate an unique automation id for each parameter depending on the inspection function
    /// </summary>
    public class AutomationIdConverter : IValueConverter
    {
        /// <summary>
        /// The converter keeps state between calls, so ids depend on the order in which bindings
        /// convert. One instance must serve one list, and parameters of one step must arrive
        /// consecutively.
        /// </summary>
        private Guid previousStepGuid = Guid.Empty;
        private int elementCount;

        /// <summary>
        /// Gets or sets the prefix of the generated automation ids.
        /// </summary>
        public string TypeValue { get; set; }

        /// <summary>
        /// Modifies the source data before passing it to the target for display in the UI.
        /// </summary>
        /// <param name="value">The source data being passed to the target.</param>
        /// <param name="targetType">The type of the target property, as a type reference (<see cref="T:System.Type" /> in Visual Basic).</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>
        /// The value to be passed to the target dependency property.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a ParameterAdapter, or whose parent is not an
            // InspectionStepAdapter, yields no id.
            ParameterAdapter parameterAdapater = value as ParameterAdapter;
            InspectionStepAdapter inspectionStepAdapter = parameterAdapater == null ? null : parameterAdapater.Parent as InspectionStepAdapter;
            if (inspectionStepAdapter == null)
            {
                return DependencyProperty.UnsetValue;
            }

            Guid planGuid = inspectionStepAdapter.InspectionFunctionIdentifier;
            // Parameters of the same step get consecutive numbers. With TypeValue "Param", a
            // step's three parameters yield "Param0", "Param1" and "Param2".
            if (planGuid == this.previousStepGuid)
            {
                return this.TypeValue + this.elementCount++;
            }

            // A new step restarts the count at zero. If steps alternate or are converted again,
            // earlier numbers repeat.
            this.elementCount = 0;
            this.previousStepGuid = planGuid;
            return this.TypeValue + this.elementCount++;
        }

        /// <summary>
        /// No ConvertBack method
        /// </summary>
        /// <param name="value">The target data being passed to the source.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>
        ///     A dependency property unset value.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
