using System;

namespace BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection.ProfilesOnDemand
{
    /// <summary>
    /// Raised when the creation of an on-demand profile has finished; the result is read from the view model.
    /// </summary>
    public class OnDemandProfileCreationFinishedEventArgs : EventArgs
    {
    }
}
