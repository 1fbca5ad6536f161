/*
 * Holds the X and Y results for one polygon corner of the cell space, created by
 * CellSpaceValidationExtensions.Validate on a polygon node. Height is validated on the space data
 * instead.
 */
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal class CellSpaceCornerValidationInfo : ICellSpaceCornerValidationInfo
    {
        public CellSpaceCornerValidationInfo(IValidationResultWithUnit<double> xValidation, IValidationResultWithUnit<double> yValidation)
        {
            XValidation = xValidation;
            YValidation = yValidation;
        }

        public IValidationResultWithUnit<double> XValidation { get; }

        public IValidationResultWithUnit<double> YValidation { get; }
    }
}
