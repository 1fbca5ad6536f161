/*
 * States a file can be in during an import: unset, unknown, existing or missing.
 */
namespace BelneVel.PartialProjectHandler.ImportWizard.PlcOption
{
    public enum ImportFileState
    {
        NotSet,
        Unknown,
        Exists,
        NotExists
    }
}
