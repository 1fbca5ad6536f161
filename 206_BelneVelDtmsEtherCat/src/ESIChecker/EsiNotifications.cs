/*
 * Defines the event data raised while ESI device descriptions are checked: a device found in two
 * files, an invalid device, an unreadable file and an invalid reference. It also defines a handler
 * that turns those events into DTM messages. EsiDeviceIdentity carries the vendor ID, product code
 * and revision number that identify a device, and both device-related argument types share it.
 * EsiNotificationHandler attaches to an IEsiCacheEvents source and forwards each event to an
 * IDtmMessageNotification under a fixed message key. Device problems go out as warnings and file
 * or reference problems as errors. The owner must pair SubscribeToEsiEvents with
 * UnsubscribeFromEsiEvents.
 */
using System;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.EtherCat.ESIChecker.Interfaces;

namespace BelneVel.Dtms.EtherCat.ESIChecker
{
    /// <summary>
    /// Reports one device identity present in two ESI files. The ToString text names both files and
    /// the identity numbers but not the device name.
    /// </summary>
    public class DuplicateDeviceFoundEventArgs : EventArgs
    {
        internal DuplicateDeviceFoundEventArgs(string esiName1, string esiName2, EsiDeviceIdentity deviceIdentity)
        {
            EsiName1 = esiName1;
            EsiName2 = esiName2;
            DeviceIdentity = deviceIdentity;
        }

        public EsiDeviceIdentity DeviceIdentity { get; }

        public string EsiName1 { get; }

        public string EsiName2 { get; }

        public override string ToString()
        {
            return
                string.Format(
                    "The duplicate device was found in two ESI files: {0}, {1} with VendorID: {2}, Product Code: {3} and Revision Number {4}",
                    EsiName1,
                    EsiName2,
                    DeviceIdentity.VendorId,
                    DeviceIdentity.ProductCode,
                    DeviceIdentity.RevisionNumber);
        }
    }

    public class EsiDeviceIdentity
    {
        /// <summary>
        /// The parameter order is name, vendor, product code, revision; the uint values are stored
        /// as given, with no range check.
        /// </summary>
        internal EsiDeviceIdentity(string deviceName, uint vendorId, uint productCode, uint revisionNo)
        {
            DeviceName = deviceName;
            ProductCode = productCode;
            RevisionNumber = revisionNo;
            VendorId = vendorId;
        }

        public string DeviceName { get; }

        public uint ProductCode { get; }

        public uint RevisionNumber { get; }

        public uint VendorId { get; }
    }

    public class InvalidDeviceFoundEventArgs : EventArgs
    {
        internal InvalidDeviceFoundEventArgs(string esiName, EsiDeviceIdentity deviceIdentity)
        {
            EsiName = esiName;
            DeviceIdentity = deviceIdentity;
        }

        public EsiDeviceIdentity DeviceIdentity { get; }

        public string EsiName { get; }

        public override string ToString()
        {
            return string.Format(
                "The invalid device was found VendorID: {0}, Product Code: {1}, Revision Number {2} in the device description {3}",
                DeviceIdentity.VendorId,
                DeviceIdentity.ProductCode,
                DeviceIdentity.RevisionNumber,
                EsiName);
        }
    }

    /// <summary>
    /// Carries where reading an ESI file failed: the line, the position and the reader's message,
    /// all passed through unchanged.
    /// </summary>
    public class InvalidEsiFoundEventArgs : EventArgs
    {
        internal InvalidEsiFoundEventArgs(string esiName, int line, int pos, string msg)
        {
            EsiName = esiName;
            Line = line;
            Position = pos;
            Message = msg;
        }

        public string EsiName { get; }

        public int Line { get; }

        public string Message { get; }

        public int Position { get; }

        public override string ToString()
        {
            return string.Format(
                "The ESI device description {0} couldn'be read. The line: {1}, position: {2}, message: {3}",
                EsiName,
                Line,
                Position,
                Message);
        }
    }

    /// <summary>
    /// Like InvalidEsiFoundEventArgs, but it also names the offending reference; unlike the other
    /// argument types, its constructor is public.
    /// </summary>
    public class InvalidEsiReferenceFoundEventArgs : EventArgs
    {
        public InvalidEsiReferenceFoundEventArgs(string esiName, string reference, int line, int pos, string msg)
        {
            EsiName = esiName;
            Reference = reference;
            Line = line;
            Message = msg;
            Position = pos;
        }

        public string EsiName { get; }

        public int Line { get; }

        public string Message { get; }

        public int Position { get; }

        public string Reference { get; }

        public override string ToString()
        {
            return
                string.Format(
                    "The invalid reference {0} for ESI {1} was found. The line: {2} and the position: {3} with message: {4}.",
                    Reference,
                    EsiName,
                    Line,
                    Position,
                    Message);
        }
    }

    /// <summary>
    /// Bridges ESI cache events to the DTM notifier and holds no state beyond the two references
    /// passed in.
    /// </summary>
    internal class EsiNotificationHandler
    {
        private readonly IEsiCacheEvents esiCacheHandler;

        private readonly IDtmMessageNotification notifier;

        internal EsiNotificationHandler(IDtmMessageNotification dtmNotifier, IEsiCacheEvents esiCacheEvents)
        {
            this.esiCacheHandler = esiCacheEvents;
            this.notifier = dtmNotifier;
        }

        /// <summary>
        /// Each call adds the four handlers again, so calling it twice without
        /// UnsubscribeFromEsiEvents in between makes every event produce two messages.
        /// </summary>
        public void SubscribeToEsiEvents()
        {
            this.esiCacheHandler.InvalidEsiFound += this.OnInvalidEsiFound;
            this.esiCacheHandler.InvalidDeviceFound += this.OnInvalidDeviceFound;
            this.esiCacheHandler.DuplicateDeviceFound += this.OnDuplicateDeviceFound;
            this.esiCacheHandler.InvalidEsiReferenceFound += this.OnInvalidEsiReferenceFound;
        }

        /// <summary>
        /// Removes one registration of each handler, mirroring SubscribeToEsiEvents; after this the
        /// cache events no longer hold a reference to this handler.
        /// </summary>
        public void UnsubscribeFromEsiEvents()
        {
            this.esiCacheHandler.InvalidEsiFound -= this.OnInvalidEsiFound;
            this.esiCacheHandler.InvalidDeviceFound -= this.OnInvalidDeviceFound;
            this.esiCacheHandler.DuplicateDeviceFound -= this.OnDuplicateDeviceFound;
            this.esiCacheHandler.InvalidEsiReferenceFound -= this.OnInvalidEsiReferenceFound;
        }

        private void OnDuplicateDeviceFound(object sender, DuplicateDeviceFoundEventArgs e)
        {
            var deviceIdentity = e.DeviceIdentity;

            // Reported as a warning. The arguments follow the key as file one, file two, vendor,
            // product code, revision, device name: the ToString order with the device name added.
            this.notifier.NotifyWarning("ecat_ESI_DuplicateDeviceFound", e.EsiName1, e.EsiName2,
                deviceIdentity.VendorId, deviceIdentity.ProductCode, deviceIdentity.RevisionNumber,
                deviceIdentity.DeviceName);
        }

        private void OnInvalidDeviceFound(object sender, InvalidDeviceFoundEventArgs e)
        {
            var deviceIdentity = e.DeviceIdentity;

            // Also a warning. The ESI name comes after the identity numbers and before the device
            // name.
            this.notifier.NotifyWarning("ecat_ESI_InvalidDeviceFound", deviceIdentity.VendorId,
                deviceIdentity.ProductCode, deviceIdentity.RevisionNumber, e.EsiName, deviceIdentity.DeviceName);
        }

        private void OnInvalidEsiFound(object sender, InvalidEsiFoundEventArgs e)
        {
            // Unreadable ESI files are errors rather than warnings, reported with the file name,
            // line, position and reader message.
            this.notifier.NotifyError("ecat_ESI_InvalidEsiFound", e.EsiName, e.Line, e.Position, e.Message);
        }

        private void OnInvalidEsiReferenceFound(object sender, InvalidEsiReferenceFoundEventArgs e)
        {
            // Also an error. The reference comes first, then the file name and the location data.
            this.notifier.NotifyError("ecat_ESI_InvalidEsiReferenceFound", e.Reference, e.EsiName, e.Line, e.Position,
                e.Message);
        }
    }
}
