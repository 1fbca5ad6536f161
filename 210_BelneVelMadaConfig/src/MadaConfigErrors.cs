/*
 * Numbers the error kinds from 1 to 11 with no gaps; no member has the value 0, so
 * default(MadaConfigErrors) matches no named error.
 */
namespace BelneVel.MadaConfig
{
    public enum MadaConfigErrors
    {
        VariableNotFound = 1,
        VariableReadError = 2,
        ExternalFileNotFound = 3,
        CodeGenerationDisabled = 4,
        VariableParseError = 5,
        CreateMadaParameterFailed = 6,
        CodeGenerationAborted = 7,
        ReadingExternalFilesFailed = 8,
        AxisNameNotValid = 9,
        MadaParameterNotFound = 10,
        GenerateFilesNotActivated = 11,
    }
}
