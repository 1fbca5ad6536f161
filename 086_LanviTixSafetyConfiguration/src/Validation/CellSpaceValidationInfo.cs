/*
 * Stores the Z max and Z min results for the cell space height, filled by
 * CellSpaceValidationExtensions.Validate on space data.
 */
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class CellSpaceValidationInfo : ICellSpaceValidationInfo
    {
        /// <summary>
        /// Max comes before min here, the reverse of CartesianSpaceSizeValidationInfo, so keep the
        /// argument order in mind when calling.
        /// </summary>
        public CellSpaceValidationInfo(IValidationResultWithUnit<double> zMaxValidation, IValidationResultWithUnit<double> zMinValidation)
        {
            ZMaxValidation = zMaxValidation;
            ZMinValidation = zMinValidation;
        }

        public IValidationResultWithUnit<double> ZMaxValidation { get; }

        public IValidationResultWithUnit<double> ZMinValidation { get; }
    }
}
