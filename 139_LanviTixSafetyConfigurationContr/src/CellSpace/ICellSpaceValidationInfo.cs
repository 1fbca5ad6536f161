/*
 * Validation results, with units, for the cell space's lower and upper z bounds.
 */
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Contracts.CellSpace
{
    public interface ICellSpaceValidationInfo
    {
        IValidationResultWithUnit<double> ZMaxValidation { get; }

        IValidationResultWithUnit<double> ZMinValidation { get; }
    }
}
