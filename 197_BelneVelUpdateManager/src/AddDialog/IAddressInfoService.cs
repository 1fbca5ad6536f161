/*
 * Contract for a disposable service that takes address changes and raises a StateAvailable event.
 */
using System;

namespace BelneVel.UpdateManager.AddDialog
{
    public interface IAddressInfoService : IDisposable
    {
        event EventHandler<AddressInfoEventArgs> StateAvailable;

        void ChangeAddress(string address);
    }
}
