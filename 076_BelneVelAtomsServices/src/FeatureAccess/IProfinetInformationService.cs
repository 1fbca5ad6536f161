/*
 * Reports a Profinet limited-access level and a version.
 */
namespace BelneVel.AtomsServices.FeatureAccess
{
    #region Using Directives

    using System;

    #endregion

    public interface IProfinetInformationService
    {
        #region Methods

        ProfinetLimitedAccess GetLimitedAccess();

        Version GetVersion();

        #endregion
    }

    /// <summary>
    /// None is 2, not 0, so a default value of this enum is S.
    /// </summary>
    public enum ProfinetLimitedAccess
    {
        S,

        MS,

        None,
    }
}
