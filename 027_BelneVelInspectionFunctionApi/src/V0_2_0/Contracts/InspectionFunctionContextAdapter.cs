using System;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V0_2_0.Contracts
{
    /// <summary>
    /// Bundles a context with the result of validating its parameter values, so an inspection
    /// function can decide whether to run using both.
    /// </summary>
    public class InspectionFunctionContextAdapter
    {
        #region Private Fields

        private readonly InspectionFunctionContextBase inspectionFunctionContext;
        private readonly InspectionFunctionParameterValuesValidationResult inspectionFunctionParameterValuesValidationResult;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionContextAdapter" /> class.
        /// </summary>
        /// <param name="inspectionFunctionContext">The inspection function context.</param>
        /// <param name="inspectionFunctionParameterValuesValidationResult">The inspection function parameter values validation result.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if on or more arguments are null.</exception>
        internal InspectionFunctionContextAdapter([NotNull]InspectionFunctionContextBase inspectionFunctionContext, [NotNull]InspectionFunctionParameterValuesValidationResult inspectionFunctionParameterValuesValidationResult)
        {
            // Both parts are required, so the properties below never return null.
            if (inspectionFunctionContext == null)
            {
                throw new ArgumentNullException("inspectionFunctionContext");
            }

            if (inspectionFunctionParameterValuesValidationResult == null)
            {
                throw new ArgumentNullException("inspectionFunctionParameterValuesValidationResult");
            }

            this.inspectionFunctionContext = inspectionFunctionContext;
            this.inspectionFunctionParameterValuesValidationResult = inspectionFunctionParameterValuesValidationResult;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The inspection function context.
        /// </summary>
        public InspectionFunctionContextBase InspectionFunctionContext
        {
            get
            {
                return this.inspectionFunctionContext;
            }
        }

        /// <summary>
        /// Gets the inspection function parameters validation result.
        /// </summary>
        public InspectionFunctionParameterValuesValidationResult FunctionParametersValidationResult
        {
            get
            {
                return this.inspectionFunctionParameterValuesValidationResult;
            }
        }

        #endregion
    }
}
