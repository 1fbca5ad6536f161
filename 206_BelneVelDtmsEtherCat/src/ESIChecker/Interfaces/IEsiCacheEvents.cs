/*
 * Lets subscribers react when duplicate devices, invalid devices, invalid ESI data or invalid ESI
 * references are found; each event carries its own argument type.
 */
using System;

namespace BelneVel.Dtms.EtherCat.ESIChecker.Interfaces
{
    public interface IEsiCacheEvents
    {
        #region Events

        event EventHandler<DuplicateDeviceFoundEventArgs> DuplicateDeviceFound;
        event EventHandler<InvalidDeviceFoundEventArgs> InvalidDeviceFound;
        event EventHandler<InvalidEsiFoundEventArgs> InvalidEsiFound;
        event EventHandler<InvalidEsiReferenceFoundEventArgs> InvalidEsiReferenceFound;

        #endregion
    }
}
