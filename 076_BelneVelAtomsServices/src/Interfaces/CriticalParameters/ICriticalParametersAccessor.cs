/*
 * Reads and writes a CriticalParameters object, builds master checksums for a passed instance, and
 * reports the file path it works on.
 */
namespace BelneVel.AtomsServices.Interfaces.CriticalParameters
{
    using BelneVel.Contracts.CriticalParameters;

    public interface ICriticalParametersAccessor
    {
        #region methods

        void BuildMasterChecksums(CriticalParameters criticalParameters);

        CriticalParameters GetCriticalParameters();

        void WriteCriticalParameters(CriticalParameters criticalParameters);

        string GetFilePath();

        #endregion
    }
}
