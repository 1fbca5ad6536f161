/*
 * Compares a current CriticalParameters with a comparative one and returns the named checksums
 * that differ.
 */
namespace BelneVel.AtomsServices.Interfaces.CriticalParameters
{
    using System.Collections.Generic;

    using BelneVel.Contracts.CriticalParameters;

    public interface ICriticalParametersComparer
    {
        #region methods

        IEnumerable<NamedChecksum> GetChanges(
            CriticalParameters current, 
            CriticalParameters comperative);

        #endregion
    }
}
