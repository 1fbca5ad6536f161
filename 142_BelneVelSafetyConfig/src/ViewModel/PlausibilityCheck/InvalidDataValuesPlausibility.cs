/*
 * Collects the error info of every value in seven safety data sections that reports itself
 * invalid, using reflection instead of code for each section. GetAllInvalidDataValues passes each
 * section object to GetInvalidDataValues. That method walks the object's public properties, asks
 * value objects for their error info and descends into collections of nested parameter data
 * objects. IsValid wraps every collected message in a single-parameter-invalid result built
 * without a solution argument, keeping section order.
 */
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <summary>
    /// Plausibility check to find invalid data values.
    /// </summary>
    public class InvalidDataValuesPlausibility : IPlausibilityCheck
    {
        private readonly IInvalidDataValuesPlausibilityParameters evaluationParameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDataValuesPlausibility"/> class.
        /// </summary>
        /// <param name="invalidDataValuesPlausibilityParameters">
        /// The necessary parameters for the invalid data values plausibility check.
        /// <see cref="IInvalidDataValuesPlausibilityParameters"/>
        /// </param>
        public InvalidDataValuesPlausibility(IInvalidDataValuesPlausibilityParameters invalidDataValuesPlausibilityParameters)
        {
            if (invalidDataValuesPlausibilityParameters == null)
            {
                throw new ArgumentNullException(nameof(invalidDataValuesPlausibilityParameters));
            }

            this.evaluationParameters = invalidDataValuesPlausibilityParameters;
        }

        /// <inheritdoc/>
        public IList<IPlausibilityResult> IsValid()
        {
            // One result per message, or an empty list when no value reports an error.
            return this.GetAllInvalidDataValues().Select<ILocalizedMessage, IPlausibilityResult>(localizedMessage => new PlausibilityResult(localizedMessage, PlausibilityType.SingleParameterInvalid)).ToList();
        }

        /// <summary>
        /// Static because it only touches dataObject; a null dataObject throws at GetType.
        /// </summary>
        private static IEnumerable<ILocalizedMessage> GetInvalidDataValues(object dataObject)
        {
            var errorInfos = new List<ILocalizedMessage>();

            foreach (PropertyInfo property in dataObject.GetType().GetProperties())
            {
                var isExcludedData = property.GetCustomAttributes(typeof(ExcludeFromDataReflection), true);
                var isExcludedPlausibility = property.GetCustomAttributes(typeof(ExcludeFromPlausibilityCheck), true);

                // Indexers are skipped because GetValue without index arguments cannot read them,
                // as are properties marked with either exclusion attribute.
                if (property.GetIndexParameters().Length == 0 && isExcludedData.Length == 0 && isExcludedPlausibility.Length == 0)
                {
                    object propertyValue = property.GetValue(dataObject, null);

                    // A value object is asked directly; null error info means the value is valid.
                    if (propertyValue is IInternalValueData valueData)
                    {
                        var errorInfo = valueData.GetPlausibilityErrorInfo();
                        if (errorInfo != null)
                        {
                            errorInfos.Add(errorInfo);
                        }
                    }
                    else
                    {
                        // Collections are recognised by the namespace of the declared property
                        // type, so List<T> or ObservableCollection<T> qualify while a custom
                        // collection type in another namespace is not walked. A non-collection
                        // property that is not value data is not descended into either.
                        if (property.PropertyType.Namespace != null && property.PropertyType.Namespace.StartsWith("System.Collections"))
                        {
                            var enumerable = propertyValue as IEnumerable;
                            // A null collection is skipped.
                            if (enumerable != null)
                            {
                                foreach (var entry in enumerable)
                                {
                                    // Parameter data objects get the same property walk
                                    // recursively, bare value data entries are checked directly,
                                    // and other entries are ignored.
                                    if (entry is IParameterDataObject)
                                    {
                                        errorInfos.AddRange(GetInvalidDataValues(entry));
                                    }
                                    else
                                    {
                                        var valueDataEntry = entry as IInternalValueData;
                                        if (valueDataEntry != null)
                                        {
                                            var errorInfo = valueDataEntry.GetPlausibilityErrorInfo();
                                            if (errorInfo != null)
                                            {
                                                errorInfos.Add(errorInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return errorInfos;
        }

        /// <summary>
        /// The fixed section order here decides the order of the returned results.
        /// </summary>
        private IList<ILocalizedMessage> GetAllInvalidDataValues()
        {
            var invalidDataValues = new List<ILocalizedMessage>();

            invalidDataValues.AddRange(GetInvalidDataValues(this.evaluationParameters.CommonData));
            invalidDataValues.AddRange(GetInvalidDataValues(this.evaluationParameters.MachineData));
            invalidDataValues.AddRange(GetInvalidDataValues(this.evaluationParameters.AxisData));
            invalidDataValues.AddRange(GetInvalidDataValues(this.evaluationParameters.SpaceData));
            invalidDataValues.AddRange(GetInvalidDataValues(this.evaluationParameters.ToolData));
            invalidDataValues.AddRange(GetInvalidDataValues(this.evaluationParameters.BrakeBeforeRestrictedAreasData));
            invalidDataValues.AddRange(GetInvalidDataValues(this.evaluationParameters.DeviceManagementData));

            return invalidDataValues;
        }
    }
}
