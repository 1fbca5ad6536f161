/*
 * A critical-parameter provider returns named checksums for a device controller. It signals
 * changes through a delegate that receives the provider itself, so one handler can serve many
 * providers and still tell which one changed.
 */
namespace BelneVel.AtomsServices.Interfaces.CriticalParameters
{
    using System.Collections.Generic;

    using BelneVel.Atoms.Device;

    using BelneVel.Contracts.CriticalParameters;

    public delegate void CriticalParameterChangedHandler(
        ICriticalParameterProvider provider);

    public interface ICriticalParameterProvider
    {
        #region events

        event CriticalParameterChangedHandler CriticalParameterChanged;

        #endregion

        #region methods

        IEnumerable<NamedChecksum> GetCriticalParameters(
            IDeviceController deviceController);

        #endregion
    }
}
