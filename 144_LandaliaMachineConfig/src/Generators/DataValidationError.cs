/*
 * Reasons generator input can fail validation: robot count, machine ID, machine relation,
 * controller version and linear unit series conflicts.
 */
namespace Landalia.MachineConfig.Generators
{
    public enum DataValidationError
    {
        NoRobotDefined,
        MultipleRobotsDefined,
        UnsetMachineId,
        ConflictingMachineIds,
        MachineIdNotFound,
        NotSupportedMachineRelation,
        UnsetControllerVersion,
        InvalidControllerVersion,
        ConflictingLinearUnitSeries,
    }
}
