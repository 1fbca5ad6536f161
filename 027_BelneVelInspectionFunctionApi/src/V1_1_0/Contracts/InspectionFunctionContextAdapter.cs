/*
 * Pairs a built inspection function context with the result of validating its parameter values, so
 * a caller receives both together. InspectionFunction.CreateInspectionFunctionContextAdapter
 * builds it after running the validation service, and CanExecuteValidation then reads the wrapped
 * context from it.
 */
namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    #region

    using JetBrains.Annotations;
    using System;

    #endregion

    /// <summary>
    ///     Class containing an inspection function context object, representing the environment and 
    ///     interface of an inspection function.
    /// </summary>
    public class InspectionFunctionContextAdapter
    {
        #region fields

        private readonly InspectionFunctionContextBase inspectionFunctionContext;
        private readonly InspectionFunctionParameterValuesValidationResult inspectionFunctionParameterValuesValidationResult;

        #endregion

        #region constructor

        /// <summary>
        /// Internal, so code outside this assembly gets an adapter only through
        /// InspectionFunction.CreateInspectionFunctionContextAdapter, which validates the parameter
        /// values first.
        /// </summary>
        internal InspectionFunctionContextAdapter(
            [NotNull]InspectionFunctionContextBase inspectionFunctionContext,
            [NotNull]InspectionFunctionParameterValuesValidationResult inspectionFunctionParameterValuesValidationResult)
        {
            // Both checks run before any field is assigned, so neither property of a constructed
            // adapter is ever null.
            if (inspectionFunctionContext == null)
            {
                throw new ArgumentNullException(nameof(inspectionFunctionContext));
            }

            if (inspectionFunctionParameterValuesValidationResult == null)
            {
                throw new ArgumentNullException(nameof(inspectionFunctionParameterValuesValidationResult));
            }

            this.inspectionFunctionContext = inspectionFunctionContext;
            this.inspectionFunctionParameterValuesValidationResult = inspectionFunctionParameterValuesValidationResult;
        }

        #endregion


        #region properties

        /// <summary>
        ///     Gets the inspection function context.
        /// </summary>
        /// <value>
        ///     The inspection function context.
        /// </value>
        public InspectionFunctionContextBase InspectionFunctionContext => this.inspectionFunctionContext;

        #endregion

        /// <summary>
        /// Holds the parameter check made when the adapter was built; later changes to a parameter
        /// value's Value do not update it.
        /// </summary>
        public InspectionFunctionParameterValuesValidationResult FunctionParametersValidationResult => this.inspectionFunctionParameterValuesValidationResult;
    }
}
