/*
 * Wraps one device for the selection screen, and the constructor that is used records how the
 * device was found: loaded from an existing entry, reported by discovery, or typed by hand. That
 * mode later decides whether the view model asks the watcher to monitor the device's address, and
 * the minimal release version is always read from the owning view model.
 */
namespace BelneVel.Vrp.DeviceSelection
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using BelneVel.Vrp.Base;

    /// <summary>
    /// Represents a single Device entry.
    /// Used within the DeviceSelectionView(Model).
    /// </summary>
    public class SimpleDeviceEntry : DeviceEntryBase
    {
        private readonly DeviceSelectionViewModel owner;
        private readonly DeviceSelectionMode inputMode;

        internal SimpleDeviceEntry(DeviceSelectionViewModel owner, DeviceEntryBase source)
            : base(owner.Trace)
        {
            this.owner = owner;
            this.inputMode = DeviceSelectionMode.Unknown;
            // The base address is copied from the stored entry and its basic infos are taken over
            // before querying starts, so known values show until the query answers.
            this.Init(source.BaseAddress);
            this.TakeOverBasicInfos(source);
            this.StartQueryBasicInfos();
        }

        internal SimpleDeviceEntry(DeviceSelectionViewModel owner, IPAddress baseAddress)
            : base(owner.Trace)
        {
            this.owner = owner;
            this.inputMode = DeviceSelectionMode.Discovery;
            this.Init(baseAddress);
        }

        internal SimpleDeviceEntry(DeviceSelectionViewModel owner, IPHostEntry host)
            : base(owner.Trace)
        {
            this.owner = owner;
            this.inputMode = DeviceSelectionMode.Manual;
            // Only the first IPv4 address of the host is used; if the host has none, Init is not
            // called.
            foreach (var address in host.AddressList)
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    this.Init(address);
                    break;
                }
            }

            // The host name is set only when the lookup returned one; a typed IP address gives a
            // host with no name, so the default stays.
            if (!string.IsNullOrEmpty(host.HostName))
            {
                this.HostName = host.HostName;
            }
        }

        public DeviceSelectionMode InputMode
        {
            get { return this.inputMode; }
        }

        protected override Version MinimalReleaseVersion
        {
            get
            {
                // Read on each access, so it follows the owner's connection state and is an empty
                // Version while the owner is disconnected.
                return this.owner.MinimalReleaseVersion;
            }
        }
    }
}
