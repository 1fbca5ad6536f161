/*
 * Adds ResetIfUnused to ISafetyStopAxis, the same call that ISafetyAxisInternal and
 * ISingleAxisRange declare.
 */
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyStopAxisInternal : ISafetyStopAxis
    {
        #region Methods

        void ResetIfUnused();

        #endregion
    }
}
