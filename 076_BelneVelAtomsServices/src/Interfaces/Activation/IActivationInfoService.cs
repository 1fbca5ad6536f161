/*
 * Exposes only two events, Activated and ActivationFailed, and both carry ActivationEventArgs.
 */
namespace BelneVel.AtomsServices.Interfaces.Activation
{
    using System;

    public interface IActivationInfoService
    {
        #region events

        event EventHandler<ActivationEventArgs> Activated;

        event EventHandler<ActivationEventArgs> ActivationFailed;

        #endregion
    }
}
