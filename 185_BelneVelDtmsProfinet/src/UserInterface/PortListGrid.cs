/*
 * A read-only grid that shows one row per device port from a PROFINET scan and computes cable
 * delays between linked ports. AddRow fills a row in stages. It first takes name, IP and MAC from
 * the DTM's stored parameters and then overwrites them with online device information.
 * Identification and maintenance data follow, and when a port is given, its state and connections.
 * A row whose port has a Connection object carries the DTM and that connection in its Tag.
 * UpdateCableDelays pairs each tagged row with its link partner through GSDML port submodule data
 * and fills the last column. The name column sorts through RowComparer, and the other columns use
 * the default grid sort.
 */
namespace BelneVel.Dtms.Profinet.UserInterface
{
    using System;
    using FDTProfinetIOParameterSchema = BelneVel.Dtms.Common.Xml.FDTProfinetIOParameterSchema;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;

    using BelneVel.Dtms.Base.Interfaces;
    using BelneVel.Dtms.Base.Network;
    using BelneVel.Dtms.Base.UserInterface;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
    using BelneVel.Dtms.Profinet.Interfaces;
    using BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse;
    using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

    using Jigfdt.Fdt100;

    using Base.Base;
    using Common;
    using Common.Xml;
    using Network.DeviceProxy;
    using Xml.Gsdml;

    /// <summary>
    /// Cell indexes 0 to 11 follow the CreateColumn order in the constructor: name, IP, MAC, order
    /// number, serial number, firmware, port, MAU type, state, damping reserve, connected-to and
    /// cable delay. AddRow, UpdateCableDelays and RowComparer address cells by these positions, so
    /// reordering the columns breaks them.
    /// </summary>
    class PortListGrid : DataGridView, IDtmControl, IOwnedByDtm
    {
        /// <summary>
        /// Lock to lock manipulating data rows which can also be done by another thread.
        /// </summary>
        private readonly object rowsLockObject = new object();

        /// <summary>
        /// Save the last sorted direction
        /// </summary>
        private ListSortDirection lastDirection;

        /// <summary>
        /// Initializes a new instance of the <see cref="PortListGrid"/> class.
        /// </summary>
        public PortListGrid()
        {
            // Starts as Descending so that the first click on the name column, which flips it,
            // sorts ascending.
            this.lastDirection = ListSortDirection.Descending;

            this.ReadOnly = true;
            // Double buffering reduces flicker while rows are added during a scan.
            this.DoubleBuffered = true;
            this.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                       | AnchorStyles.Left)
                       | AnchorStyles.Right;
            this.Height = 200;
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.CreateColumn("CommDtm_Ui_Name");
            this.CreateColumn("CommDtm_Ui_IP");
            this.CreateColumn("CommDtm_Ui_Mac");
            this.CreateColumn("DeviceDtm_Ui_OrderNumber");
            this.CreateColumn("DeviceDtm_Ui_SerialNumber");
            this.CreateColumn("DeviceDtm_Ui_FirmwareVersion");
            this.CreateColumn("DeviceDtm_Port");
            this.CreateColumn("CommDtm_Ui_MauType");
            this.CreateColumn("CommDtm_Ui_State");
            this.CreateColumn("CommDtm_Ui_DampingReserve");
            this.CreateColumn("CommDtm_Ui_ConnectedTo");
            this.CreateColumn("CommDtm_Ui_CableDelay");
            this.DefaultCellStyle.BackColor = Color.LightGray;
        }

        bool IDtmControl.Visible { get => this.Visible; set => this.Visible = value; }

        public void Apply()
        {
        }

        public void SetReference(object instance, System.Reflection.PropertyInfo property)
        {
        }

        /// <summary>
        /// Occurs when changes will occur.
        /// </summary>
        public event EventHandler OnChanged;

        /// <summary>
        /// Occurs when the value of the valid property has been changed.
        /// </summary>
        public event EventHandler OnIsValidChanged;

        /// <summary>
        /// Occurs when the value of the modified property has been changed.
        /// </summary>
        public event EventHandler OnModifiedChanged;

        /// <summary>
        /// Gets a value indicating whether the value of the DTM has been changed.
        /// </summary>
        public bool Modified => false;

        /// <summary>
        /// Indication of this property value.
        /// </summary>
        public bool IsValid => true;

        public string DtmName { get; set; }

        public string DtmToolTip { get; set; }

        public string DtmUnit { get; set; }

        public IDtmBase Owner { get; set; }

        public void UpdateLocalizedStrings()
        {
            // Each column's Name is the key passed to CreateColumn; UpdateLocalizedCaption is
            // called with the Owner DTM to refresh its caption.
            foreach (DataGridViewColumn column in this.Columns)
            {
                column.UpdateLocalizedCaption(this.Owner);
            }
        }

        public override void Sort(DataGridViewColumn dataGridViewColumn, ListSortDirection direction)
        {
            // Only the name column uses the custom sort. It ignores the requested direction, flips
            // lastDirection on every call, and orders by station name with the port as
            // tie-breaker.
            if (dataGridViewColumn.Name == "CommDtm_Ui_Name")
            {
                this.lastDirection = this.lastDirection == ListSortDirection.Ascending
                                         ? ListSortDirection.Descending
                                         : ListSortDirection.Ascending;

                this.Sort(new RowComparer(this.lastDirection));
            }
            else
            {
                base.Sort(dataGridViewColumn, direction);
            }
        }

        internal void AddRow(IPnioResponseData pniodata, Jigfdt.Fdt100.IDtm dtm, IDeviceOnlineProxy device, Network.DceRpc.PnioResponse.Port port)
        {
            // Rows may be requested from a thread-pool continuation, and Invoke runs this same
            // method synchronously on the UI thread. Only ConfiguredDeviceOnlineProxy instances
            // are forwarded; for any other proxy type, a call from a background thread returns
            // without adding a row.
            if (this.InvokeRequired)
            {
                if (device is ConfiguredDeviceOnlineProxy)
                {
                    this.Invoke(new Action<IPnioResponseData, Jigfdt.Fdt100.IDtm, ConfiguredDeviceOnlineProxy, Network.DceRpc.PnioResponse.Port>(this.AddRow), pniodata, dtm, device, port);
                }

                return;
            }

            if (device is IDeviceOnlineProxy deviceOnlineProxy)
            {
                // The row is added before the lock is taken; the lock guards only the filling of
                // its cells.
                int line = this.Rows.Add();
                DataGridViewRow row = this.Rows[line];

                lock (this.rowsLockObject)
                {
                    // Configured name, IP and MAC come from the DTM parameters of the first bus
                    // information entry; when no device list exists, the null-conditional leaves
                    // network null and these cells are skipped.
                    FDTProfinetIOParameterSchema.Network network = FdtHelper.GetParameters(dtm).DtmDevice.BusInformation[0].UserDefinedBus.pnio_DeviceList?.Network;

                    if (network != null)
                    {
                        row.Cells[0].Value = network.displayNameOfStation;
                        row.Cells[0].ToolTipText = network.nameOfStation;
                        row.Cells[1].Value = network.ipAddress;
                        row.Cells[2].Value = network.macAddress;
                    }

                    IOnlineDeviceInformation onlineDeviceInfo = deviceOnlineProxy.OnlineDeviceInfo;
                    // Online name, IP and MAC are written next and replace the configured values
                    // in cells 0 to 2; the tooltip holds the Punycode form of the name.
                    DisplayDeviceInformations(row, onlineDeviceInfo);

                    DisplayPnioResponseData(row, pniodata);

                    // Port columns 6 to 10 and the row Tag are filled only when a port was passed.
                    FillRowWithPortInformationIfAvailable(row, dtm, pniodata, onlineDeviceInfo, port);
                }
            }
        }

        /// <summary>
        /// Clears the list of rows.
        /// </summary>
        internal void ClearRows()
        {
            this.Rows.Clear();
        }

        internal void UpdateCableDelays()
        {
            // The map key is "STATION/PORTID" in upper case, so matching ignores case: station
            // "dev-a" with port submodule Id "port-001" becomes "DEV-A/PORT-001".
            Dictionary<string, IPortSubmoduleItemBuiltin> delayMap = new Dictionary<string, IPortSubmoduleItemBuiltin>();

            // build port-map
            foreach (DataGridViewRow row in this.Rows)
            {
                // Only rows whose port had a Connection carry a Tag, and their DTM provides the
                // device access point with the port submodule definitions.
                if (row.Tag is KeyValuePair<Jigfdt.Fdt100.IDtm, Network.DceRpc.PnioResponse.Connection> tag)
                {
                    IDeviceAccessPointItem deviceAccessPoint = tag.Key.GetDeviceAccessPoint();
                    if (deviceAccessPoint?.SystemDefinedSubmoduleList != null)
                    {
                        // The station name is cell 0, which holds the display name written by
                        // AddRow.
                        string stationName = (string)row.Cells[0].Value;
                        foreach (IPortSubmoduleItemBuiltin portSubmodule in deviceAccessPoint.SystemDefinedSubmoduleList.PortSubmodules)
                        {
                            if (!string.IsNullOrEmpty(portSubmodule.Id))
                            {
                                string mapKey = $"{stationName}/{portSubmodule.Id}".ToUpperInvariant();
                                // When several rows share a station, the first entry per key is
                                // kept and later duplicates are ignored.
                                if (!delayMap.ContainsKey(mapKey))
                                {
                                    delayMap.Add(mapKey, portSubmodule);
                                }
                            }
                        }
                    }
                }
            }

            foreach (DataGridViewRow row in this.Rows)
            {
                // Rows without a Tag (no port or no Connection) get an empty delay cell.
                if (!(row.Tag is KeyValuePair<Jigfdt.Fdt100.IDtm, Network.DceRpc.PnioResponse.Connection> tag))
                {
                    row.Cells[11].Value = string.Empty;
                    continue;
                }

                // This end's key is built from station name and port ID; the partner's key is the
                // connected-to text "station/port" from cell 10. If that cell lists several
                // partners joined by commas, the key matches nothing and the partner port is null.
                string thisPortMapKey = $"{(string)row.Cells[0].Value}/{(string)row.Cells[6].Value}".ToUpperInvariant();
                string thatPortMapKey = ((string)row.Cells[10].Value).ToUpperInvariant();

                // A port missing from the map yields null, and ComputeDelay then treats the port
                // delays as unavailable.
                IPortSubmoduleItemBuiltin thisPort = delayMap.ContainsKey(thisPortMapKey) ? delayMap[thisPortMapKey] : null;
                IPortSubmoduleItemBuiltin thatPort = delayMap.ContainsKey(thatPortMapKey) ? delayMap[thatPortMapKey] : null;

                // Only cable delay and cable length are shown; the line delay output is discarded.
                ComputeDelay(thisPort, thatPort, tag.Value.LineDelay, out var _, out var cableDelay, out var cableLength);

                // For example "500 ns (91.2 m)", or "n/a (n/a)" when no cable delay could be
                // derived.
                row.Cells[11].Value = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", cableDelay, cableLength);
            }
        }

        /// <summary>
        /// Computes the link delays
        /// The correction on Rx/Tx side is ignored
        /// </summary>
        /// <param name="thisPort">ingress port</param>
        /// <param name="otherPort">egress port</param>
        /// <param name="lineDelayValue">measure delay value</param>
        /// <param name="lineDelay">line delay property. contains the raw measured total line delay</param>
        /// <param name="cableDelay">cable delay property. contains the effective cable delay</param>
        /// <param name="cableLength">cable length (cable length = cableDelay / 5.48)</param>
        private static void ComputeDelay(IPortSubmoduleItemBase thisPort, IPortSubmoduleItemBase otherPort, uint lineDelayValue, out string lineDelay, out string cableDelay, out string cableLength)
        {
            uint portDelaySum = 0;
            bool delaysAvailable = false;
            uint cableDelayNs = 0;

            // Port delays are used only when this port specifies a maximum Tx delay and the
            // partner a maximum Rx delay; for example, Tx 300 plus Rx 200 gives a sum of 500.
            if (thisPort != null && thisPort.MaxPortTxDelaySpecified && otherPort != null && otherPort.MaxPortRxDelaySpecified)
            {
                // compute the sum of the maximum port delays
                delaysAvailable = true;
                portDelaySum = thisPort.MaxPortTxDelay + otherPort.MaxPortRxDelay;
            }

            uint lineDelayNs;

            // With bit 31 clear, the value is the measured line delay in ns. A value of 1000 with
            // a port sum of 500 gives a cable delay of 500. Without port delays, or when the value
            // does not exceed the sum, the cable delay stays 0 and shows as n/a.
            if ((lineDelayValue & 0x8000_0000) == 0)
            {
                // normal line-delay
                lineDelayNs = lineDelayValue;
                if (delaysAvailable && lineDelayValue > portDelaySum)
                {
                    cableDelayNs = lineDelayValue - portDelaySum;
                }
            }
            else
            {
                // technical violation; delay is negative (description in IEC61158-6, 10.3.3.13.3.2)
                cableDelayNs = lineDelayValue & 0x7FFF_FFFF;
                // With bit 31 set, the low 31 bits are the cable delay, e.g. 0x8000_0100 gives
                // 256. The line delay is rebuilt as 256 plus the port sum. The comparison keeps
                // that addition from wrapping around, and the line delay is 0 when port delays are
                // missing or the sum would overflow.
                if (delaysAvailable && (cableDelayNs <= (uint.MaxValue - portDelaySum)))
                {
                    lineDelayNs = cableDelayNs + portDelaySum;
                }
                else
                {
                    lineDelayNs = 0;
                }
            }

            lineDelay = ToNs(lineDelayNs);
            cableDelay = ToNs(cableDelayNs);
            // Length is the cable delay divided by 5.48, printed in metres with one decimal: 500 /
            // 5.48 = 91.24 is shown as "91.2 m", and a zero cable delay gives "n/a".
            cableLength = (cableDelayNs == 0) ? "n/a" : string.Format(CultureInfo.InvariantCulture, "{0:F1} m", cableDelayNs / 5.48);
        }

        /// <summary>
        /// Convert delay to a string
        /// </summary>
        /// <param name="value">delay in ns</param>
        /// <returns>formatted delay</returns>
        private static string ToNs(uint value)
        {
            // Zero is treated as unknown and shown as "n/a" rather than "0 ns".
            return value != 0 ? string.Format(CultureInfo.InvariantCulture, "{0} ns", value) : "n/a";
        }

        /// <summary>
        /// Creates the column.
        /// </summary>
        /// <param name="name">The name.</param>
        private void CreateColumn(string name)
        {
            // Each column is a read-only text column named by the given key, and Sort matches on
            // that name.
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn
            {
                Name = name,
                ReadOnly = true
            };
            this.Columns.Add(col);
        }

        /// <summary>
        /// Displays the device informations.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="deviceInfo">The device information.</param>
        private static void DisplayDeviceInformations(DataGridViewRow row, IOnlineDeviceInformation deviceInfo)
        {
            row.Cells[0].Value = deviceInfo.NameOfStation.DisplayName;
            // The explicit cast requires the name of station to implement IProfinetNameOfStation
            // and throws otherwise.
            row.Cells[0].ToolTipText = ((IProfinetNameOfStation)deviceInfo.NameOfStation).Punycode;
            row.Cells[1].Value = deviceInfo.IPAddress;
            row.Cells[2].Value = deviceInfo.PhysicalAddress.ToString();
        }

        private void DisplayPnioResponseData(DataGridViewRow row, IPnioResponseData data)
        {
            // Order number, serial number and software revision from the identification and
            // maintenance data go into cells 3 to 5.
            row.Cells[3].Value = data.IdentificationAndMaintenanceData.OrderNumber;
            row.Cells[4].Value = data.IdentificationAndMaintenanceData.SerialNumber;
            row.Cells[5].Value = data.IdentificationAndMaintenanceData.SoftwareRevision;
        }

        /// <summary>
        /// Fills the row with port information if available.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="dtm">The DTM.</param>
        /// <param name="pnioResponseData">The pnio response data.</param>
        /// <param name="onlineDeviceInfo">The online device information.</param>
        /// <param name="port">The port.</param>
        private static void FillRowWithPortInformationIfAvailable(DataGridViewRow row, Jigfdt.Fdt100.IDtm dtm, IPnioResponseData pnioResponseData, IOnlineDeviceInformation onlineDeviceInfo, Network.DceRpc.PnioResponse.Port port)
        {
            // If any input is missing, the row keeps only its device data, with empty port columns
            // and no Tag; this is the path for devices reported without ports.
            if ((row == null) || (pnioResponseData == null) || (onlineDeviceInfo == null) || (port == null))
            {
                return;
            }

            // Cells 0 to 5 are written again from the same sources AddRow used, and then the port
            // columns are added.
            row.Cells[0].Value = onlineDeviceInfo.NameOfStation.DisplayName;
            row.Cells[0].ToolTipText = ((IProfinetNameOfStation)onlineDeviceInfo.NameOfStation).Punycode;
            row.Cells[1].Value = onlineDeviceInfo.IPAddress;
            row.Cells[2].Value = onlineDeviceInfo.PhysicalAddress.ToString();

            row.Cells[3].Value = pnioResponseData.IdentificationAndMaintenanceData.OrderNumber;
            row.Cells[4].Value = pnioResponseData.IdentificationAndMaintenanceData.SerialNumber;
            row.Cells[5].Value = pnioResponseData.IdentificationAndMaintenanceData.SoftwareRevision;
            row.Cells[6].Value = port.PortID;
            row.Cells[7].Value = port.MauType;
            row.Cells[8].Value = port.State.ToString();
            row.Cells[9].Value = port.DampingReserve;
            // empty becomes true after the first connection, so later ones are appended with ", ";
            // two links give "dev-b/port-002, dev-c/port-001".
            bool empty = false;

            foreach (ITopologyConnection item in port.Connections)
            {
                if (item is Network.DceRpc.PnioResponse.Connection connection)
                {
                    // Each Connection-typed item replaces the Tag, so with several connections the
                    // last one is what UpdateCableDelays uses.
                    row.Tag = new KeyValuePair<Jigfdt.Fdt100.IDtm, Network.DceRpc.PnioResponse.Connection>(dtm, connection);
                }

                if (empty)
                {
                    row.Cells[10].Value = row.Cells[10].Value + ", " + item.TopologyNameOfStation + "/" + item.PortID;
                }
                else
                {
                    empty = true;
                    row.Cells[10].Value = item.TopologyNameOfStation + "/" + item.PortID;
                }
            }
        }
    }

    /// <summary>
    /// Comparer class for sorting rows in a DataGridView
    /// </summary>
    internal class RowComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Sort Direction
        /// </summary>
        private static int sortOrderModifier = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="RowComparer"/> class.
        /// </summary>
        /// <param name="sortOrder">The sort order.</param>
        public RowComparer(ListSortDirection sortOrder)
        {
            // The modifier is static, so it is shared by all RowComparer instances and each
            // construction sets it for every instance; any other direction value leaves it
            // unchanged.
            if (sortOrder == ListSortDirection.Descending)
            {
                sortOrderModifier = -1;
            }
            else if (sortOrder == ListSortDirection.Ascending)
            {
                sortOrderModifier = 1;
            }
        }

        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>The comparison result in the sort direction; 1 if failed</returns>
        public int Compare(object x, object y)
        {
            try
            {
                DataGridViewRow nObjectX = (DataGridViewRow)x;
                DataGridViewRow nObjectY = (DataGridViewRow)y;

                // A row with no name sorts before named rows in ascending order and after them in
                // descending order.
                if (nObjectX.Cells[0].Value == null)
                {
                    return -sortOrderModifier;
                }

                if (nObjectY.Cells[0].Value == null)
                {
                    return sortOrderModifier;
                }

                // string.Compare without options uses the current culture; equal names fall back
                // to the port column, with the same null handling.
                int result = string.Compare(nObjectX.Cells[0].Value.ToString(), nObjectY.Cells[0].Value.ToString());
                if (result == 0)
                {
                    if (nObjectX.Cells[6].Value == null)
                    {
                        return -sortOrderModifier;
                    }

                    if (nObjectY.Cells[6].Value == null)
                    {
                        return sortOrderModifier;
                    }

                    result = string.Compare(nObjectX.Cells[6].Value.ToString(), nObjectY.Cells[6].Value.ToString());
                }

                // Multiplying by the modifier reverses the order for descending.
                return result * sortOrderModifier;
            }
            catch (Exception)
            {
                // Any failure, such as an argument that is not a row, reports x as the greater
                // value.
                return 1;
            }
        }
    }
}
