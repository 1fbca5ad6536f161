/*
 * Orders severities from None (0) through Information, Warning and Error to Fatal (4).
 */
namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums
{
    public enum SeverityType
    {
        None = 0,
        Information,
        Warning,
        Error,
        Fatal
    }
}
