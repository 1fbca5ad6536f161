/*
 * Checks the parameter values supplied for an inspection function against the parameters that
 * function declares. A null or empty set of values is valid. A value that fails adds one error
 * message, and the result is valid only when no messages were collected. If values are given but
 * the function declares no parameter list, a single error is returned instead.
 */
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.InspectionFunctionApi.V1_1_0.Contracts;
using BelneVel.InspectionFunctionApi.V1_1_0.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
namespace BelneVel.InspectionFunctionApi.V1_1_0
{
	internal class InspectionFunctionValidationService : IInspectionFunctionValidationService
	{
		public InspectionFunctionParameterValuesValidationResult ValidateInspectionFunctionParameterValues([NotNull] InspectionFunction inspectionFunction, IEnumerable<InspectionFunctionParameterValue> inspectionFunctionParameterValues)
		{
			if (inspectionFunction == null)
			{
				throw new ArgumentNullException("inspectionFunction");
			}
			if (inspectionFunctionParameterValues == null)
			{
				return new InspectionFunctionParameterValuesValidationResult(true);
			}
			// Materialised once so the input is enumerated a single time, covering both the
			// emptiness test and the loop.
			List<InspectionFunctionParameterValue> parameterValues = inspectionFunctionParameterValues.ToList();
			if (!parameterValues.Any())
			{
				return new InspectionFunctionParameterValuesValidationResult(true);
			}
			var declaredParameters = inspectionFunction.GetParameters();
			if (declaredParameters == null)
			{
				string message = Resources.Resources.ValidationServiceNoInspectionFunctionParametersErrorMessage.FormatInvariant(inspectionFunction.Name);
				return new InspectionFunctionParameterValuesValidationResult(false, new List<string>
				{
					message
				});
			}
			List<string> errorMessages = new List<string>();
			foreach (InspectionFunctionParameterValue item in parameterValues)
			{
				if (IsValidInspectionFunctionParameterValue(item, declaredParameters))
				{
					continue;
				}
				// Falls back to the resource text when the value has no parameter or the
				// parameter's identifier is null or empty.
				string parameterIdentifier = Resources.Resources.UnknowParameterIdentifier;
				if (item.Parameter != null)
				{
					parameterIdentifier = item.Parameter.Identifier;
					if (string.IsNullOrEmpty(parameterIdentifier))
					{
						parameterIdentifier = Resources.Resources.UnknowParameterIdentifier;
					}
				}
				errorMessages.Add(Resources.Resources.InvalidInspectionFunctionParameterValueErrorMessage.FormatInvariant(parameterIdentifier, inspectionFunction.Name));
			}
			if (!errorMessages.Any())
			{
				return new InspectionFunctionParameterValuesValidationResult(true);
			}
			return new InspectionFunctionParameterValuesValidationResult(false, errorMessages);
		}

		/// <summary>
		/// A value passes only if it references a parameter whose identifier matches a declared one
		/// (case-sensitive, first match), its value is not null, and the value's runtime type
		/// equals the declared ParameterType exactly. With a declared Int32 parameter, the value 5L
		/// (Int64) fails, and so does any subclass instance when the base type is declared.
		/// </summary>
		private bool IsValidInspectionFunctionParameterValue([NotNull] InspectionFunctionParameterValue inspectionFunctionParameterValue, [NotNull] IEnumerable<InspectionFunctionParameter> inspectionFunctionParameters)
		{
			if (inspectionFunctionParameterValue == null)
			{
				throw new ArgumentNullException("inspectionFunctionParameterValue");
			}
			if (inspectionFunctionParameters == null)
			{
				throw new ArgumentNullException("inspectionFunctionParameters");
			}
			InspectionFunctionParameter parameter = inspectionFunctionParameterValue.Parameter;
			if (parameter == null)
			{
				return false;
			}
			InspectionFunctionParameter inspectionFunctionParameter = inspectionFunctionParameters.FirstOrDefault((InspectionFunctionParameter p) => p.Identifier == parameter.Identifier);
			if (inspectionFunctionParameter == null)
			{
				return false;
			}
			if (inspectionFunctionParameterValue.Value == null)
			{
				return false;
			}
			return inspectionFunctionParameter.ParameterType == inspectionFunctionParameterValue.Value.GetType();
		}
	}
}
