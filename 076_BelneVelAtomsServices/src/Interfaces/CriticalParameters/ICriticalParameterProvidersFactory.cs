/*
 * Supplies every critical-parameter provider as one enumerable.
 */
namespace BelneVel.AtomsServices.Interfaces.CriticalParameters
{
    using System.Collections.Generic;

    public interface ICriticalParameterProvidersFactory
    {
        #region methods

        IEnumerable<ICriticalParameterProvider> GetCriticalParametersProviders();

        #endregion
    }
}
