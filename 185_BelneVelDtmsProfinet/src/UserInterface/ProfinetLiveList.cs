/*
 * Shows the PROFINET devices found on the network next to the devices configured under the owner
 * DTM, and lets the user name, re-address, reset or flash them. AttachToDtm reserves the owner's
 * DCP client and starts a private background worker. On each tick the worker sends signal
 * requests, then, on demand or under auto scan, scans and merges the results into Devices.Content.
 * Button handlers read the same list and call the DCP client directly. Devices doubles as the lock
 * object shared by the UI handlers and the worker, and DetachFromDtm stops the worker before it
 * releases the client.
 */
namespace BelneVel.Dtms.Profinet.UserInterface
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using BelneVel.Dtms.Base.Attributes;
    using BelneVel.Dtms.Base.Base;
    using BelneVel.Dtms.Base.EventArgs;
    using BelneVel.Dtms.Base.HelperClasses;
    using BelneVel.Dtms.Base.Invokation;
    using BelneVel.Dtms.Base.Network;
    using BelneVel.Dtms.Base.UserInterface;
    using BelneVel.Dtms.Base.UserInterface.SimpleControls;
    using BelneVel.Dtms.Common;
    using BelneVel.Dtms.Common.Helpers;
    using BelneVel.Dtms.Common.Interfaces;
    using BelneVel.Dtms.Profinet.Interfaces;
    using BelneVel.Dtms.Profinet.Network;

    /// <summary>
    ///     Represents the user interface to list all profinet devices that are online.
    /// </summary>
    [ToolboxItem(false)]
    [ComVisible(true)]
    [Guid("B0E2D84B-0522-4493-B901-F76FBD643BED")]
    [Function("CommDtm_DeviceList", States = DtmStates.Offline, CommandId = "Device.DevicesList")]
    public class ProfinetLiveList : DtmUserInterfaceBase
    {
        /// <summary>
        /// Created in the constructor and started from InitializeDeviceList. It runs Updater.Tick
        /// repeatedly until DetachFromDtm stops it.
        /// </summary>
        private readonly PeriodicBackgroundWorkerBase backgroundWorker;
        /// <summary>
        /// Reserved in AttachToDtm and released and set to null in DetachFromDtm. Both the button
        /// handlers and the worker's Scan and Signal use it in between.
        /// </summary>
        private IDcpClient dcpClient;
        /// <summary>
        /// Kept so that DetachFromDtm unsubscribes ChildRemoved from exactly the channels
        /// AttachToDtm subscribed to.
        /// </summary>
        private IReadOnlyCollection<ICommunicationChannelBase> communicationChannels;
        /// <summary>
        /// One-shot scan request: ScanButtonClick sets it on the UI side, and UpdateDeviceList
        /// reads and clears it from the worker.
        /// </summary>
        private bool updateDeviceList;

        public ProfinetLiveList()
        {
            this.backgroundWorker = new Updater(this);
        }

        /// <inheritdoc cref="DtmUserInterfaceBase.CanClose" />
        protected override bool CanClose => true;

        private DeviceNameEditor Devices { get; set; }

        private IDtmButton NameButton { get; set; }

        private IDtmButton ResetButton { get; set; }

        private IDtmButton SignalButton { get; set; }

        private IDtmButton StopSignalButton { get; set; }

        private IDtmSimpleCheckBox AutoScanCheckBox { get; set; }

        private IDtmButton ScanButton { get; set; }

        private DtmTabPage Tab { get; set; }

        /// <summary>
        /// Called by the worker once per tick to decide whether to scan, and consumes any pending
        /// request. For example, with auto scan off, one click on Scan makes the next call return
        /// true and the call after it false. With auto scan on, every call returns true.
        /// </summary>
        internal bool UpdateDeviceList()
        {
            var result = this.updateDeviceList;
            this.updateDeviceList = false;
            return this.AutoScanCheckBox.Checked || result;
        }

        /// <inheritdoc cref="DtmUserInterfaceBase.AttachToDtm" />
        protected override void AttachToDtm(IDtmBase dtm)
        {
            // Devices serves as the monitor for everything that touches the device list or the DCP
            // client. It is set in InitializeFields, so it must exist before attaching.
            lock (this.Devices)
            {
                this.dcpClient = ((IProfinetCommunicationDtm)this.Owner).CommunicationChannel.GetDcpClient();
                // Matched by Release in DetachFromDtm, so attach and detach must come in pairs.
                this.dcpClient.Reserve();
                this.InitializeDeviceList();
                dtm.ChildParameterChanged += this.DtmChildParameterChanged;
                this.communicationChannels = dtm.CommunicationChannels;
                foreach (var communicationChannel in this.communicationChannels)
                {
                    communicationChannel.ChildRemoved += this.ACommunicationChannelChildRemoved;
                }
            }
        }

        /// <inheritdoc cref="DtmUserInterfaceBase.DetachFromDtm" />
        protected override void DetachFromDtm()
        {
            // The worker is stopped before the client is released and nulled, because Tick reaches
            // dcpClient through Scan and Signal.
            lock (this.Devices)
            {
                this.backgroundWorker.Stop();
                this.dcpClient.Release();
                this.dcpClient = null;
                this.Devices.Content.Clear();
                this.Owner.ChildParameterChanged -= this.DtmChildParameterChanged;
                foreach (var communicationChannel in this.communicationChannels)
                {
                    communicationChannel.ChildRemoved -= this.ACommunicationChannelChildRemoved;
                }
            }
        }

        /// <inheritdoc cref="DtmUserInterfaceBase.InitializeFields" />
        protected override void InitializeFields()
        {
            // Builds the grid and the bottom-row controls. Auto scan starts checked and Scan
            // starts disabled, which matches the rule in AutoScanCheckBoxClick. Stop signal starts
            // disabled until a signal is requested.
            this.HideDefaultButtons = true;
            this.Tab = this.CreateTab("Communication_UI_DeviceList");
            this.Devices = this.Tab.Create<DeviceNameEditor>();
            this.Devices.Name = "Communication_UI_DeviceNameEditor";
            // The grid is a fixed amount shorter than the tab and anchored on all four sides, so
            // it keeps that gap when the tab resizes. The buttons are anchored bottom-left.
            this.Devices.Height = this.Tab.Height - 29;
            this.Devices.Anchor = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.StopSignalButton = this.CreateButton("Communication_UI_StopSignal", false, this.StopButtonClicked);
            this.SignalButton = this.CreateButton("Communication_UI_Signal", true, this.SignalButtonClick);
            this.ResetButton = this.CreateButton("Communication_UI_Reset", true, this.ResetButtonClick);
            this.NameButton = this.CreateButton("Communication_UI_Name", true, this.NameButtonClick);
            this.AutoScanCheckBox = this.CreateCheckBox("Communiciton_UI_AutoScan", true, this.AutoScanCheckBoxClick);
            this.ScanButton = this.CreateButton("Communication_UI_Scan", false, this.ScanButtonClick);
        }

        /// <summary>
        /// Puts a check box on the tab with the given initial state and hooks the handler to
        /// CheckedChanged. Setting Checked before hooking the handler keeps the initial value from
        /// firing it.
        /// </summary>
        private IDtmSimpleCheckBox CreateCheckBox(
            string name,
            bool isChecked,
            EventHandler clickEvent)
        {
            var checkBox = this.Tab.Create<DtmSimpleCheckBox>(name);
            checkBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            checkBox.Checked = isChecked;
            checkBox.CheckedChanged += clickEvent;
            return checkBox;
        }

        /// <summary>
        /// Every button is one and a half default widths wide, using integer arithmetic; for
        /// example, a default width of 75 gives 112.
        /// </summary>
        private IDtmButton CreateButton(string name, bool enabled, EventHandler clickEvent)
        {
            var stopSignalButton = this.Tab.Create<DtmButton>(name);
            stopSignalButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            stopSignalButton.Enabled = enabled;
            stopSignalButton.Width = DefaultButtonSize.Width * 3 / 2;
            stopSignalButton.Click += clickEvent;
            return stopSignalButton;
        }

        /// <summary>
        /// Maps a grid row index to its list entry by comparing each entry's Row reference with the
        /// row. It returns null when the index is past the last row or no entry owns that row.
        /// </summary>
        private OnlineDevice GetDeviceInRow(int index)
        {
            if (index >= this.Devices.Rows.Count)
            {
                return null;
            }

            var row = this.Devices.Rows[index];
            foreach (var o in this.Devices.Content)
            {
                if (ReferenceEquals(o.Row, row))
                {
                    return o;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the entries the user has edited. Entries whose PhysicalAddress is None are left
        /// out, because every DCP request here is addressed by physical address.
        /// </summary>
        private List<OnlineDevice> GetEditedDevices()
        {
            var result = new List<OnlineDevice>();
            foreach (var device in this.Devices.Content)
            {
                if (device.Modified && !PhysicalAddress.None.Equals(device.PhysicalAddress))
                {
                    result.Add(device);
                }
            }

            return result;
        }

        /// <summary>
        /// Uses whole-row selection when there is one, and otherwise the rows behind the selected
        /// cells. Entries with no physical address are dropped in both cases.
        /// </summary>
        private List<OnlineDevice> GetSelectedDevices()
        {
            var result = new List<OnlineDevice>();
            var selectedRows = this.Devices.SelectedRows;
            if (selectedRows.Count == 0)
            {
                // Several selected cells can sit in one row, so the device is added only once; the
                // row branch needs no such check.
                foreach (DataGridViewCell row in this.Devices.SelectedCells)
                {
                    var device = this.GetDeviceInRow(row.RowIndex);
                    if (device != null && !PhysicalAddress.None.Equals(device.PhysicalAddress) && !result.Contains(device))
                    {
                        result.Add(device);
                    }
                }
            }
            else
            {
                foreach (DataGridViewRow row in selectedRows)
                {
                    var device = this.GetDeviceInRow(row.Index);
                    if (device != null && !PhysicalAddress.None.Equals(device.PhysicalAddress))
                    {
                        result.Add(device);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Empties both the content list and the grid rows, then starts the worker unless it is
        /// already running. The first scan then rebuilds the list.
        /// </summary>
        private void InitializeDeviceList()
        {
            this.Devices.Content.Clear();
            this.Devices.Rows.Clear();
            if (!this.backgroundWorker.IsRunning)
            {
                this.backgroundWorker.Start();
            }
        }

        /// <summary>
        /// Does nothing when there are no edited entries or the user answers No; the default button
        /// is No. Otherwise it sends the edits.
        /// </summary>
        private void NameButtonClicked(object sender, EventArgs e)
        {
            var targets = this.GetEditedDevices();
            if (!targets.Any())
            {
                return;
            }

            if (this.Owner.MessageBox(
                    "Communication_UI_NameConfirm",
                    "Communication_UI_Name",
                    MessageBoxIcon.Question,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2,
                    targets.Count) == DialogResult.No)
            {
                return;
            }

            this.NotifyErrorsIfNeed(targets);
        }

        /// <summary>
        /// Applies each edited entry's pending changes. A changed name goes through
        /// NotifyErrorForName first. Then subnet, IP and gateway must each pass both the regular
        /// expression and IPAddress.TryParse; the first one that fails is reported and the rest of
        /// that device is skipped. The IP settings are only sent when at least one of the three
        /// differs from the device's current value.
        /// </summary>
        private void NotifyErrorsIfNeed(List<OnlineDevice> targets)
        {
            foreach (var device in targets)
            {
                if (!device.EditName.Equals(device.Name))
                {
                    this.NotifyErrorForName(device);
                }

                IPAddress subnetMask = null;
                if (!RegularExpressions.ProfinetSubnetMask.IsMatch(device.EditSubnet)
                    || !IPAddress.TryParse(device.EditSubnet, out subnetMask))
                {
                    this.Owner.DtmMessageNotifier.NotifyError(
                        "CommDtm_Ui_IpSettingsFailedInvalidSubnet",
                        device.PhysicalAddress,
                        device.EditSubnet);
                    continue;
                }

                IPAddress ipAddress = null;
                if (!RegularExpressions.IpAddress.IsMatch(device.EditIp)
                    || !IPAddress.TryParse(device.EditIp, out ipAddress))
                {
                    this.Owner.DtmMessageNotifier.NotifyError(
                        "CommDtm_Ui_IpSettingsFailedInvalidIP",
                        device.PhysicalAddress,
                        device.EditIp);
                    continue;
                }

                IPAddress gateway = null;
                if (!RegularExpressions.IpAddress.IsMatch(device.EditGateway)
                    || !IPAddress.TryParse(device.EditGateway, out gateway))
                {
                    this.Owner.DtmMessageNotifier.NotifyError(
                        "CommDtm_Ui_IpSettingsFailedInvalidGateway",
                        device.PhysicalAddress,
                        device.EditGateway);
                    continue;
                }

                // All three values parsed, so none is null here. If nothing changed, no DCP
                // request is sent.
                if (ipAddress.Equals(device.Ip) && gateway.Equals(device.Gateway) && subnetMask.Equals(device.Subnet))
                {
                    continue;
                }

                var result = this.dcpClient.SetIpSettings(device.PhysicalAddress, ipAddress, subnetMask, gateway);
                switch (result)
                {
                    // Success and NotSupported are silent. TimedOut and Failure are reported, and
                    // any other response throws.
                    case DcpResponse.Success:
                        break;

                    case DcpResponse.NotSupported:
                        break;

                    case DcpResponse.TimedOut:
                        this.Owner.DtmMessageNotifier.NotifyError(
                            "CommDtm_Ui_IpSettingsFailedTimeout",
                            device.PhysicalAddress);
                        break;

                    case DcpResponse.Failure:
                        this.Owner.DtmMessageNotifier.NotifyError(
                            "CommDtm_Ui_IpSettingsFailed",
                            device.PhysicalAddress);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// An invalid name is reported without contacting the device. Otherwise the name is sent,
        /// and only TimedOut and Failure are reported; other responses pass silently.
        /// </summary>
        private void NotifyErrorForName(OnlineDevice device)
        {
            if (!device.EditName.ValidationResult.IsValid)
            {
                this.Owner.DtmMessageNotifier
                    .NotifyError("CommDtm_Ui_NamingFaildInvalidProfinetName", device.PhysicalAddress, device.EditName);
                return;
            }

            var result = this.dcpClient.Name(device.PhysicalAddress, device.EditName);
            if (result == DcpResponse.TimedOut)
            {
                this.Owner.DtmMessageNotifier.NotifyError("CommDtm_NamingFailedTimeout", device.PhysicalAddress);
            }
            else if (result == DcpResponse.Failure)
            {
                this.Owner.DtmMessageNotifier.NotifyError("CommDtm_NamingFailed", device.PhysicalAddress);
            }
        }

        /// <summary>
        /// Takes the Devices lock, the monitor that Scan and Signal also use, around the call
        /// through Owner.Invoke. The reset and signal buttons follow the same pattern.
        /// </summary>
        private void NameButtonClick(object sender, EventArgs e)
        {
            lock (this.Devices)
            {
                this.Owner.Invoke(this.NameButtonClicked, sender, e);
            }
        }

        /// <summary>
        /// Only sets the request flag; the scan itself runs on the worker's next tick.
        /// </summary>
        private void ScanButtonClick(object sender, EventArgs e)
        {
            this.updateDeviceList = true;
        }

        private void AutoScanCheckBoxClick(object sender, EventArgs e)
        {
            // Manual scanning is allowed only while auto scan is off, because auto scan already
            // scans on every tick.
            this.ScanButton.Enabled = !((CheckBox)sender).Checked;
        }

        /// <summary>
        /// Resets the selected devices after a Yes/No confirmation that defaults to No. On success,
        /// the edited name is cleared only for unmodified entries, so pending user edits survive.
        /// Responses other than Success, TimedOut and Failure are ignored.
        /// </summary>
        private void ResetButtonClicked(object sender, EventArgs e)
        {
            var devices = this.GetSelectedDevices();
            if (devices.Count == 0)
            {
                return;
            }

            if (this.Owner.MessageBox(
                    "Communication_UI_ResetConfirm",
                    "Communication_UI_Reset",
                    MessageBoxIcon.Question,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2,
                    devices.Count) == DialogResult.No)
            {
                return;
            }

            foreach (var d in devices)
            {
                var result = this.dcpClient.ResetToFactoryDefaults(d.PhysicalAddress);
                switch (result)
                {
                    case DcpResponse.Success:
                        if (!d.Modified)
                        {
                            d.EditName = null;
                        }

                        break;

                    case DcpResponse.TimedOut:
                        this.Owner.DtmMessageNotifier
                            .NotifyError("Communication_UI_FailedToResetTimeout", d.PhysicalAddress);
                        break;

                    case DcpResponse.Failure:
                        this.Owner.DtmMessageNotifier.NotifyError("Communication_UI_FailedToReset", d.PhysicalAddress);
                        break;
                }
            }
        }

        private void ResetButtonClick(object sender, EventArgs e)
        {
            lock (this.Devices)
            {
                this.Owner.Invoke(this.ResetButtonClicked, sender, e);
            }
        }

        /// <summary>
        /// Only marks the selected entries. The DCP signal request is sent by Updater.Signal on the
        /// following ticks and is repeated for as long as Signal stays set.
        /// </summary>
        private void SignalButtonClicked(object sender, EventArgs e)
        {
            this.StopSignalButton.Enabled = true;
            var targets = this.GetSelectedDevices();
            foreach (var t in targets)
            {
                t.Signal = true;
            }
        }

        private void SignalButtonClick(object sender, EventArgs e)
        {
            lock (this.Devices)
            {
                this.Owner.Invoke(this.SignalButtonClicked, sender, e);
            }
        }

        /// <summary>
        /// Clears Signal on every entry, not only the selected ones. The worker's next tick then
        /// sets IsSignaling to false for them.
        /// </summary>
        private void StopButtonClicked(object sender, EventArgs e)
        {
            this.StopSignalButton.Enabled = false;
            lock (this.Devices)
            {
                foreach (var o in this.Devices.Content)
                {
                    o.Signal = false;
                }
            }
        }

        private void DtmChildParameterChanged(object sender, DtmEventArgs e)
        {
            this.DeleteFromDisplayList(e.Dtm);
        }

        private void ACommunicationChannelChildRemoved(object sender, DtmEventArgs e)
        {
            this.DeleteFromDisplayList(e.Dtm);
        }

        /// <summary>
        /// Removes list entries that correspond to the given device DTM, and throws for any other
        /// kind of DTM. Entries bound to a generic PROFINET DTM are matched by SystemTag. Other
        /// entries are matched when the Punycode station name and the textual IP, gateway and
        /// subnet all equal the DTM's configured network values.
        /// </summary>
        private void DeleteFromDisplayList(Jigfdt.Fdt100.IDtm dtm)
        {
            if (!(dtm is GenericProfinetDeviceDtm deviceDtm))
            {
                throw new ArgumentException("dtm");
            }

            lock (this.Devices)
            {
                for (var index = 0; index < this.Devices.Content.Count; index++)
                {
                    var device = this.Devices.Content[index];
                    if (device.Dtm is GenericProfinetDeviceDtm deviceFromlist)
                    {
                        if (deviceFromlist.SystemTag == deviceDtm.SystemTag)
                        {
                            this.Devices.Content.RemoveAt(index);
                        }
                    }
                    else
                    {
                        var ipAddress = device.Ip.ToString();
                        var gateway = device.Gateway.ToString();
                        var subnetMask = device.Subnet.ToString();
                        if (((IProfinetNameOfStation)device.Name).Punycode
                            == deviceDtm.UserDefinedBus.pnio_DeviceList.Network.nameOfStation
                            && ipAddress
                            == deviceDtm.UserDefinedBus.pnio_DeviceList.Network.ipAddress
                            && gateway
                            == deviceDtm.UserDefinedBus.pnio_DeviceList.Network.ipDefaultGateway
                            && subnetMask
                            == deviceDtm.UserDefinedBus.pnio_DeviceList.Network.ipSubnetMask)
                        {
                            this.Devices.Content.RemoveAt(index);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the background worker and holds a reference to the owning list for its fields
        /// and DCP client.
        /// </summary>
        private class Updater : PeriodicBackgroundWorkerBase
        {
            private readonly Delegate updateContent;

            public Updater(ProfinetLiveList owner)
                : base(1000)
            {
                this.Owner = owner;
                // Binding UpdateContent here needs Devices to be set already, so the grid must
                // exist before the worker is created.
                this.updateContent = new UpdateContentDelegate(this.Owner.Devices.UpdateContent);
            }

            private ProfinetLiveList Owner { get; }

            /// <summary>
            /// Signal requests go out on every tick. Scanning and the grid refresh happen only when
            /// UpdateDeviceList says so, and the refresh is skipped once the worker has been told
            /// to stop.
            /// </summary>
            protected override void Tick()
            {
                this.Signal();
                if (this.Owner.UpdateDeviceList())
                {
                    this.Scan();
                    if (this.KeepRunning)
                    {
                        this.Owner.Devices.Invoke(this.updateContent);
                    }
                }
            }

            /// <summary>
            /// Merges one DCP scan into Devices.Content in stages under the Devices lock. Each
            /// matched scan result is removed from the working copy, so what remains at the end is
            /// new. For example, suppose the scan returns A, which equals an existing entry, B,
            /// which differs but shares a physical address with an entry, and C, which matches
            /// nothing. Then A is updated in the Equals pass, B in the address pass, and C is added
            /// as a new entry.
            /// </summary>
            private void Scan()
            {
                var result = new List<ProfinetOnlineDeviceInformation>(this.Owner.dcpClient.Scan());
                // If the worker was stopped while the scan was running, the results are dropped
                // and the list is left unchanged.
                if (!this.KeepRunning)
                {
                    return;
                }

                lock (this.Owner.Devices)
                {
                    // The loop walks backwards so that RemoveAt does not shift entries that have
                    // not been visited yet. Entries that are missing from the scan are kept as
                    // offline if configured and removed otherwise.
                    for (var i = this.Owner.Devices.Content.Count - 1; i >= 0; i--)
                    {
                        var device = this.Owner.Devices.Content[i];
                        var notFound = true;
                        foreach (var r in result)
                        {
                            if (device.Equals(r))
                            {
                                notFound = false;
                                break;
                            }
                        }

                        if (!notFound)
                        {
                            continue;
                        }

                        // Don't remove unloaded ones. They are in the list because they were loaded once.
                        if (device.Configured)
                        {
                            device.Update(null);
                        }
                        else
                        {
                            this.Owner.Devices.Content.RemoveAt(i);
                        }
                    }

                    // Adds an entry for each child DTM of the first communication channel that has
                    // no equal entry yet. After each addition, every entry is refreshed with
                    // Update(null).
                    foreach (var d in this.Owner.Owner.CommunicationChannels[0].Children)
                    {
                        var device = new OnlineDevice((IProfinetDeviceDtm)d);
                        var notFound = true;
                        foreach (var o in this.Owner.Devices.Content)
                        {
                            if (device.Equals(o))
                            {
                                notFound = false;
                                break;
                            }
                        }

                        if (notFound)
                        {
                            this.Owner.Devices.Content.Add(device);
                            this.UpdateDevicesDisplayInfo(this.Owner.Devices.Content);
                        }
                    }

                    // Entries without a physical address come only from configuration. Those that
                    // no longer equal any child DTM are removed.
                    for (var i = this.Owner.Devices.Content.Count - 1; i >= 0; i--)
                    {
                        var device = this.Owner.Devices.Content[i];
                        if (PhysicalAddress.None.Equals(device.PhysicalAddress))
                        {
                            var notFound = true;
                            foreach (var d in this.Owner.Owner.CommunicationChannels[0].Children)
                            {
                                var onlineDevice = new OnlineDevice((IProfinetDeviceDtm)d);
                                if (device.Equals(onlineDevice))
                                {
                                    notFound = false;
                                    break;
                                }
                            }

                            if (notFound)
                            {
                                this.Owner.Devices.Content.RemoveAt(i);
                            }
                        }
                    }

                    for (var i = result.Count - 1; i >= 0; i--)
                    {
                        var searchResult = result[i];
                        foreach (var device in this.Owner.Devices.Content)
                        {
                            if (device.Equals(searchResult))
                            {
                                device.Update(searchResult);
                                result.RemoveAt(i);
                                break;
                            }
                        }
                    }

                    // Scan results that matched nothing by Equals are matched by physical address
                    // alone, so a known device whose other data changed updates its existing
                    // entry.
                    for (var i = result.Count - 1; i >= 0; i--)
                    {
                        var searchResult = result[i];
                        foreach (var device in this.Owner.Devices.Content)
                        {
                            if (device.PhysicalAddress.Equals(searchResult.PhysicalAddress))
                            {
                                device.Update(searchResult);
                                result.RemoveAt(i);
                                break;
                            }
                        }
                    }

                    for (var i = result.Count - 1; i >= 0; i--)
                    {
                        this.Owner.Devices.Content.Add(new OnlineDevice(result[i]));
                    }
                }
            }

            /// <summary>
            /// Calls Update(null) on every entry, the same call Scan uses for configured devices
            /// that are missing from the scan.
            /// </summary>
            private void UpdateDevicesDisplayInfo(IEnumerable<OnlineDevice> content)
            {
                foreach (var device in content)
                {
                    device.Update(null);
                }
            }

            /// <summary>
            /// Requests a signal from each entry whose Signal flag is set and stores the result in
            /// IsSignaling. A failure is reported only when the previous request succeeded: true
            /// then false gives an error, while false then false stays silent. Entries without the
            /// flag are marked not signaling.
            /// </summary>
            private void Signal()
            {
                lock (this.Owner.Devices)
                {
                    foreach (var d in this.Owner.Devices.Content)
                    {
                        if (d.Signal)
                        {
                            var potentialError = d.IsSignaling;
                            d.IsSignaling = this.Owner.dcpClient.Signal(d.PhysicalAddress);
                            if (!d.IsSignaling && potentialError)
                            {
                                this.Owner.Owner.DtmMessageNotifier
                                    .NotifyError("CommDtm_FailedToSignal", d.PhysicalAddress);
                            }
                        }
                        else
                        {
                            d.IsSignaling = false;
                        }
                    }
                }
            }

            /// <summary>
            /// Parameterless delegate type used to wrap Devices.UpdateContent for the Invoke call
            /// in Tick.
            /// </summary>
            private delegate void UpdateContentDelegate();
        }
    }

    /// <summary>
    /// Its three overrides are empty, so the dialog builds no controls and does nothing on attach
    /// or detach.
    /// </summary>
    [Function("Device_NamingDialog", States = DtmStates.Offline)]
    public class NamingDevice : DtmUserInterfaceBase
    {
        /// <summary>
        /// The dialog has no fields of its own: naming is done in the live list.
        /// </summary>
        protected override void AttachToDtm(IDtmBase dtm)
        {
        }

        protected override void DetachFromDtm()
        {
        }

        protected override void InitializeFields()
        {
        }
    }
}
