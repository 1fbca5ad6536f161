/*
 * Checks the parameter values in an inspection function context against the parameters the
 * function declares. The result carries a success flag and one message for each rejected value. A
 * value passes only if it names a declared parameter identifier, is non-null and has exactly the
 * declared runtime type. A missing or empty value list counts as success, while a function whose
 * GetParameters returns null fails outright with a single message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionFunctionApi.V0_2_0.Contracts;
using BelneVel.InspectionFunctionApi.V0_2_0.Resources;

namespace BelneVel.InspectionFunctionApi.V0_2_0
{
    /// <summary>
    /// Holds no fields, so each result depends only on the arguments of that call.
    /// </summary>
    internal class InspectionFunctionValidationService : IInspectionFunctionValidationService
	{ 
        #region Public Members

        /// <summary>
        /// Validates the inspection function parameter values.
        /// </summary>
        /// <param name="inspectionFunction">The inspection function.</param>
        /// <param name="inspectionFunctionParameterValues">The inspection function parameter values.</param>
        /// <returns>The validation result.</returns>
        public InspectionFunctionParameterValuesValidationResult ValidateInspectionFunctionParameterValues([NotNull] InspectionFunction inspectionFunction, IEnumerable<InspectionFunctionParameterValue> inspectionFunctionParameterValues)
        {
            if (inspectionFunction == null)
            {
                throw new ArgumentNullException("inspectionFunction");
            }

            // Null and empty value lists are both treated as nothing to check and succeed, even
            // when the function declares parameters.
            if (inspectionFunctionParameterValues == null)
            {
	            return new InspectionFunctionParameterValuesValidationResult(true);
            }

            // Copied once so the emptiness test and the loop below walk the same items without
            // enumerating the caller's sequence twice.
            List<InspectionFunctionParameterValue> functionParameterValues = inspectionFunctionParameterValues.ToList();
            if (!functionParameterValues.Any())
            {
                return new InspectionFunctionParameterValuesValidationResult(true);
            }

	        ReadOnlyCollection<InspectionFunctionParameter> inspectionFunctionParameters = inspectionFunction.GetParameters();

            // GetParameters is virtual and an override may return null; the base implementation
            // always returns a collection.
            if (inspectionFunctionParameters == null)
			{
				string noInspectionFunctionParameters =
					Resources.Resources.ValidationServiceNoInspectionFunctionParametersErrorMessage.FormatInvariant(inspectionFunction.Name);

	            return new InspectionFunctionParameterValuesValidationResult(false, new List<string>{noInspectionFunctionParameters});
			}

            // Every value is checked and all failures are collected, rather than stopping at the
            // first.
            List<string> errorMessages = new List<string>();

			// ReSharper disable once PossibleMultipleEnumeration
			foreach (InspectionFunctionParameterValue functionParameterValue in functionParameterValues)
            {
                if (!this.IsValidInspectionFunctionParameterValue(functionParameterValue, inspectionFunctionParameters))
                {
                    // Falls back to a fixed placeholder when the value has no parameter, or the
                    // parameter's identifier is null or empty, so the message always has an
                    // identifier to show.
                    string parameterIdentifier = Resources.Resources.UnknowParameterIdentifier;
					if (functionParameterValue.Parameter != null)
					{
						parameterIdentifier = functionParameterValue.Parameter.Identifier;
						if (string.IsNullOrEmpty(parameterIdentifier))
						{
							parameterIdentifier = Resources.Resources.UnknowParameterIdentifier;
						}
					}

                    string errorMessage = Resources.Resources.InvalidInspectionFunctionParameterValueErrorMessage.FormatInvariant(
                        parameterIdentifier,
                        inspectionFunction.Name);
                    errorMessages.Add(errorMessage);                    
                }
            }

            // Only an empty message list means success. With value A valid and value B of the
            // wrong type, the result is false with one message naming B.
            if (!errorMessages.Any())
            {
                return new InspectionFunctionParameterValuesValidationResult(true);
            }

	        return new InspectionFunctionParameterValuesValidationResult(false, errorMessages);
        }

        #endregion

		#region Private Members

		/// <summary>
		/// Determines whether the specified inspection function parameter value is valid.
		/// </summary>
		/// <param name="inspectionFunctionParameterValue">The inspection function parameter value.</param>
		/// <param name="inspectionFunctionParameters">The inspection function parameters.</param>
		/// <returns><c>true</c> if the inspection function parameter
		/// value is valid; otherwise, <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">Thrown if on or more arguments are null.</exception>
		private bool IsValidInspectionFunctionParameterValue([NotNull] InspectionFunctionParameterValue inspectionFunctionParameterValue, [NotNull] IEnumerable<InspectionFunctionParameter> inspectionFunctionParameters)
	    {
		    // A null element in the value list throws here. That ends the whole validation with an
		    // exception instead of adding an error message.
		    if (inspectionFunctionParameterValue == null)
		    {
			    throw new ArgumentNullException("inspectionFunctionParameterValue");
		    }

			if (inspectionFunctionParameters == null)
			{
				throw new ArgumentNullException("inspectionFunctionParameters");
			}

		    InspectionFunctionParameter functionParameter = inspectionFunctionParameterValue.Parameter;
		    if (functionParameter == null)
		    {
			    return false;
		    }

		    // Parameters are matched by identifier string using ordinal equality, not by
		    // reference. A value built from a different parameter object with the same identifier
		    // is therefore accepted, and among duplicate declared identifiers the first one wins.
		    InspectionFunctionParameter inspectionFunctionParameter =
			    inspectionFunctionParameters.FirstOrDefault(p => p.Identifier == functionParameter.Identifier);
		    if (inspectionFunctionParameter == null)
		    {
				return false;
			}

		    // A null value is rejected even when the parameter's default value is null. So a
		    // context built from defaults by CreateInspectionFunctionContext can fail validation.
		    if (inspectionFunctionParameterValue.Value == null)
		    {
			    return false;
		    }

		    // Requires exact type equality, with no conversion or inheritance. For a parameter of
		    // type int, a boxed long 5 fails, as does an instance of a derived class. A parameter
		    // whose ParameterType is null rejects every value.
		    return inspectionFunctionParameter.ParameterType == inspectionFunctionParameterValue.Value.GetType();
	    }

		#endregion
	}
}
