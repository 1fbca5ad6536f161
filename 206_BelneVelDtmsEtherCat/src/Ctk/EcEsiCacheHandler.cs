/*
 * Receives ESI cache notifications through the EcEniEngine base handler and republishes them as
 * .NET events. Each override trims full file paths to bare file names with Path.GetFileName, packs
 * the values into the matching event-args type and raises the event. When no handler is attached,
 * the null-conditional Invoke drops the notification.
 */
using System;
using System.IO;
using BelneVel.Dtms.EtherCat.ESIChecker;
using BelneVel.Dtms.EtherCat.ESIChecker.Interfaces;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    /// <summary>
    /// Valvovia notification handling for ESI Cache Manager
    /// </summary>
    /// <see cref="EcEniEngine.EcEsiManagerEsiReferenceHandler"/>
    internal class EcEsiCacheHandler : EcEniEngine.EcEsiManagerEsiReferenceHandler, IEsiCacheEvents
    {
        public event EventHandler<DuplicateDeviceFoundEventArgs> DuplicateDeviceFound;
        public event EventHandler<InvalidDeviceFoundEventArgs> InvalidDeviceFound;
        public event EventHandler<InvalidEsiFoundEventArgs> InvalidEsiFound;
        public event EventHandler<InvalidEsiReferenceFoundEventArgs> InvalidEsiReferenceFound;

        public override void OnDuplicateDeviceFound(string fullEsiName1, string fullEsiName2, uint vendorId, uint productCode, uint revisionNo, string device1, string device2)
        {
            // For example, C:\Esi\Vendor.xml becomes Vendor.xml, so event receivers see only file
            // names, never directory parts.
            var esiName1 = Path.GetFileName(fullEsiName1);
            var esiName2 = Path.GetFileName(fullEsiName2);
            // The identity carries device1 as its name together with the vendor, product and
            // revision numbers.
            var identity = FindIdentity(vendorId, productCode, revisionNo, device1, device2);
            var arg = new DuplicateDeviceFoundEventArgs(esiName1, esiName2, identity);
            DuplicateDeviceFound?.Invoke(this, arg);
        }

        public override void OnEsiReferenceFound(string esiName, string reference)
        {
            // method is obsolete we must override since we inherit EsiManagerEsiReferenceHandler
        }

        public override void OnInvalidDeviceFound(string fullEsiName, uint vendorId, uint productCode, uint revisionNo, string device1, string device2)
        {
            var esiName = Path.GetFileName(fullEsiName);
            var identity = FindIdentity(vendorId, productCode, revisionNo, device1, device2);
            var arg = new InvalidDeviceFoundEventArgs(esiName, identity);
            InvalidDeviceFound?.Invoke(this, arg);
        }

        public override void OnInvalidEsiFound(string fullEsiName, int line, int pos, string msg)
        {
            var esiName = Path.GetFileName(fullEsiName);

            // Line and position are passed through unchanged, so receivers can point to the spot
            // in the ESI file.
            var arg = new InvalidEsiFoundEventArgs(esiName, line, pos, msg);
            InvalidEsiFound?.Invoke(this, arg);
        }

        public override void OnInvalidEsiReferenceFound(string fullEsiName, string fullReference, int line, int pos, string msg)
        {
            var esiName = Path.GetFileName(fullEsiName);
            // The reference path is trimmed to its file name in the same way as the ESI path.
            var reference = Path.GetFileName(fullReference);
            var arg = new InvalidEsiReferenceFoundEventArgs(esiName, reference, line, pos, msg);
            InvalidEsiReferenceFound?.Invoke(this, arg);
        }

        private static EsiDeviceIdentity FindIdentity(uint vendorId, uint productCode, uint revisionNo, string device1, string device2)
        {
            return new EsiDeviceIdentity(device1, vendorId, productCode, revisionNo);
        }        
    }
}
