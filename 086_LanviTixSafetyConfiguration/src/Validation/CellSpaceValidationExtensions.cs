/*
 * Validates the cell space in two parts. Each polygon node gives its own X/Y corner result, one
 * call per node, and the space data gives its Z max and Z min results.
 */
using LanviTix.SafetyConfiguration.Contracts.CellSpace;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal static class CellSpaceValidationExtensions
    {
        public static ICellSpaceCornerValidationInfo Validate(this ISafetyPolygonNode polygonNode)
        {
            var xValidation = ValidationResultFactory.Create(polygonNode.X);
            var yValidation = ValidationResultFactory.Create(polygonNode.Y);

            return new CellSpaceCornerValidationInfo(xValidation, yValidation);
        }

        public static ICellSpaceValidationInfo Validate(this ISafetySpaceData spaceData)
        {
            // Z max is created and passed before Z min, the order CellSpaceValidationInfo's
            // constructor takes.
            var ZMaxValidation = ValidationResultFactory.Create(spaceData.ZMax);
            var ZMinValidation = ValidationResultFactory.Create(spaceData.ZMin);

            return new CellSpaceValidationInfo(ZMaxValidation, ZMinValidation);
        }
    }
}
