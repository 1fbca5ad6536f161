using System;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    /// <summary>
    /// Pairs a context with the parameter check result taken when the adapter was built. The
    /// constructor is internal, so outside code gets adapters only through InspectionFunction.
    /// </summary>
    public class InspectionFunctionContextAdapter
    {
        internal InspectionFunctionContextAdapter(
            [NotNull] InspectionFunctionContextBase inspectionFunctionContext,
            [NotNull] InspectionFunctionParameterValuesValidationResult inspectionFunctionParameterValuesValidationResult)
            {
                // Both arguments are required, so an adapter never exists without a check result.
                this.InspectionFunctionContext = inspectionFunctionContext ?? throw new ArgumentNullException("inspectionFunctionContext");
                this.FunctionParametersValidationResult =
                    inspectionFunctionParameterValuesValidationResult
                    ?? throw new ArgumentNullException(nameof(inspectionFunctionParameterValuesValidationResult));
            }

        public InspectionFunctionContextBase InspectionFunctionContext { get; }

        /// <summary>
        ///     Returns a client-validated result of the <see cref="InspectionFunctionContextBase.ParameterValues" />. This should be seen as
        ///     a preview
        ///     of the real evaluation because some parameter are or could be derived using other parameters. Hereby, subject of
        ///     change to previous
        ///     parameter values. While the preview is valid for default values.
        /// </summary>
        public InspectionFunctionParameterValuesValidationResult FunctionParametersValidationResult { get; }
    }
}
