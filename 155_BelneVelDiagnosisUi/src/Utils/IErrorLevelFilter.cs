/*
 * Exposes only the optional error level that a selected filter stands for.
 */
using BelneVel.DiagnosisData;

namespace BelneVel.DiagnosisUi.Utils
{
    public interface IErrorLevelFilter
    {
        ErrorLevel? ErrorLevelEnum { get; }
    }
}
