/*
 * Outcome of a validation, including a missing file, a not-loaded state and record-count
 * mismatches.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.Helper
{
    public enum ValidationResult
    {
        None,
        Valid,
        Invalid,
        FileDoesNotExist,
        NotLoaded,
        LessRecordsInOriginal,
        LessRecordsInValidation
    }
}
