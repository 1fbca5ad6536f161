/*
 * Runs diagnosis for one EtherCAT master reached in server mode over IP. It builds its own device
 * configuration from the communication DTM's device, connects, scans the bus, and gives per-slave
 * CoE, AoE, FoE, EEPROM alias and state access, each time looking up the diag slave by physical
 * address through the communication DTM. The constructor registers the instance as the DTM's
 * diagnosis and as error handler of its own app instance, so engine and core notifications go to
 * the shared EcCtk error handler. Scan switches EcCtk notifications off while it runs and raises
 * ConnectionLost when it fails, as does a cyclic frame response error reported by the device.
 * Besides the constructor's setup, the only state reused between calls is a one-entry cache of the
 * last object dictionary read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Globalization;
using Syritia.Fdt.Container.TopologyScan.States;
using EcCore;
using EcEniEngine;
using BelneVel.Dtms.Base.Exceptions;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.EtherCat.Resources;

namespace BelneVel.Dtms.EtherCat.Ctk
{    
    /// <summary>
    /// Serves as EcAppInstance.IErrorHandler for the app instance it creates, so notifications
    /// raised while configuring or scanning reach the two Handle methods below.
    /// </summary>
    internal class EcCtkDiagnosis : EcAppInstance.IErrorHandler
    {
        #region Fields
        /// <summary>
        /// Object dictionary read for lastSlaveDiagCoeOdAddress; null until the first successful
        /// read in GetSlaveDiagCoeOd.
        /// </summary>
        private EcSlaveDiagCoe lastSlaveDiagCoeOd;
        /// <summary>
        /// Address the cached dictionary belongs to; starts at 0, but the cache is only used when
        /// lastSlaveDiagCoeOd is also non-null, so address 0 never matches before a real read.
        /// </summary>
        private ushort lastSlaveDiagCoeOdAddress;
        /// <summary>
        /// True when the communication DTM's firmware compares below 8.5.0; Scan then reports
        /// failures with ecat_BusScanFailed and no error text instead of the messages that carry
        /// LastErrorText.
        /// </summary>
        private bool useScanUntilV84;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds a separate device from the communication DTM's device EMI and points it at the
        /// remote master; throws MasterStackException when the DTM has no device.
        /// </summary>
        public EcCtkDiagnosis(EtherCatCommunicationDtm commDtm, IPAddress address, ushort port, ushort instanceNumber)
        {
            this.CommDtm = commDtm;

            this.useScanUntilV84 = this.CommDtm.EcCommDtm.GetWovConfig().IsFirmwareVersionSmaller("8.5.0");

            // The app instance gets this object as its error handler, so the notification
            // forwarding below covers everything the instance does from here on.
            this.AppInstance = new EcAppInstance(this, EcAppInstance.GlobalIoManager);
            // With the ESI cache disabled the instance finds ESI data through a finder bound to
            // the communication DTM, and Scan later reports missing ESI data per slave instead of
            // aborting.
            if (EcCtk.DisableEsiCache)
            {                
                this.AppInstance.EsiFinder = new EcEsiFinder(commDtm.EcCommDtm);
            }
            EcDevice device = commDtm.EcCommDtm.Device;
            if (device == null)
            {
                throw new MasterStackException();
            }
            // The new device is created from the source device's EMI, added to this instance's
            // configuration and has its dependencies updated before any of its settings are
            // changed.
            this.Device = this.AppInstance.Configuration.CreateDevice(device.Emi);
            this.AppInstance.Configuration.AddDevice(this.Device);
            this.Device.UpdateDependencies(false);

            // Server mode plus the remote IP address, port and master instance point the device at
            // the given master; port and instance are formatted with the invariant culture so the
            // stored text does not depend on the current culture.
            this.Device.SettingsData.Settings.Mode = EcDeviceCfgSettings.MasterMode.ServerMode;
            this.Device.Emi.RemoteSystemGrp["IPAddress"].Value = address.ToString();
            this.Device.Emi.RemoteSystemGrp["Port"].Value = port.ToString(CultureInfo.InvariantCulture);
            this.Device.Emi.RemoteSystemGrp["MasterInstance"].Value = instanceNumber.ToString(CultureInfo.InvariantCulture);
            // Writes the modified Settings object back through SettingsData after all remote
            // values are set.
            this.Device.SettingsData.Write(this.Device.SettingsData.Settings, false);            

            // Registers this object as the communication DTM's diagnosis, and subscribes to the
            // device's notifications so that a cyclic frame response error raises ConnectionLost.
            commDtm.EcCommDtm.Diagnosis   = this;
            this.Device.GenericNotificationEvent += this.GenericNotificationHandler;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with null event args when Scan fails or the device reports a cyclic frame
        /// response error; see SignalConnectionLost.
        /// </summary>
        public event EventHandler ConnectionLost;
        #endregion

        #region Properties
        public EtherCatCommunicationDtm CommDtm { get; private set; }
        public EcAppInstance            AppInstance { get; private set; }
        public EcDevice                 Device { get; private set; }
        /// <summary>
        /// Reflects the device's connection, not any flag kept in this class.
        /// </summary>
        public bool                     IsOpen { get { return this.Device.IsConnected; } }
        /// <summary>
        /// Configured means the master reports at least Preop, which relies on the ordering of
        /// EcEtherCatState values.
        /// </summary>
        public bool                     IsConfigured { get { return this.Device.GetMasterState() >= EcEtherCatState.Preop; } }
        #endregion

        #region Methods
        #region Notification handling
        /// <summary>
        /// Both handlers pass the notification to the shared EcCtk error handler, together with
        /// this instance's communication DTM as context.
        /// </summary>
        public void HandleEniEngineNotification(EcEniEngineCode code, params object[] args)
        {
            EcCtk.Instance.ErrorHandler.HandleEniEngineNotification(this.CommDtm.EcCommDtm, code, args);
        }
        public void HandleCoreNotification(EcCoreCode code, params object[] args)
        {
            EcCtk.Instance.ErrorHandler.HandleCoreNotification(this.CommDtm.EcCommDtm, code, args);
        }
        #endregion

        /// <summary>
        /// Returns the index of each object dictionary entry of the slave at the given physical
        /// address. Returns null when no diag slave exists there or the dictionary read fails. The
        /// dictionary comes from the one-entry cache in GetSlaveDiagCoeOd, so repeated calls for
        /// the same address read the slave only once.
        /// </summary>
        public ushort[] GetObjectDictionary(ushort physicalAddress)
        {
            EcSlaveDiagCoe diag = GetSlaveDiagCoeOd(physicalAddress);
            if (diag == null)
            {
                return null;
            }

            List<ushort> objectDictionary = new List<ushort>();
            foreach (EcSlaveDiagCoe.OdEntry odEntry in diag.OdEntries)
            {                
                objectDictionary.Add((ushort)odEntry.Index);
            }

            return objectDictionary.ToArray();
        }

        /// <summary>
        /// Returns the result of ConfigureMasterForGenPreopEni unchanged; IsConfigured shows
        /// afterwards whether the master reached Preop.
        /// </summary>
        public bool Configure()
        {
            return this.Device.ConfigureMasterForGenPreopEni();
        }
        /// <summary>
        /// Resets the communication DTM's message filter before connecting; a failed connect throws
        /// MasterStackException with the device's last error code and text, marked as specialized.
        /// </summary>
        public void Open()
        {
            this.CommDtm.EcCommDtm.ResetMessageFilter();

            if (!this.Device.Connect())
            {
                throw new MasterStackException(this.Device.LastErrorCode, this.Device.LastErrorText, true);
            }

            // Existing slaves are cleared first so the slave list is rebuilt from the bus
            // configuration; ReadBusConfigOnly runs only when ReadBusConfig reports success.
            this.Device.ClearAllSlaves();
            if (this.Device.ReadBusConfig(false, true, false))
            {
                this.Device.ReadBusConfigOnly();
            }
        }
        /// <summary>
        /// Only disconnects; Dispose calls it while the device is still connected.
        /// </summary>
        public void Close()
        {                       
            this.Device.Disconnect();
        }
        /// <summary>
        /// Scans the bus and returns one EtherCatSlaveInformation per slave in device order, and
        /// hands the slave-to-info pairs to the communication DTM through SetScanResult. A false
        /// result from Progress.Show returns an empty list. A failed scan or zero discovered slaves
        /// also returns an empty list, after a GUI message and ConnectionLost. An unsupported bus
        /// layout, or a slave without ESI info while the ESI cache is in use, throws
        /// FdtCallExitException instead.
        /// </summary>
        public IList<EtherCatSlaveInformation> Scan(IScanState state)
        {                       
            List<EtherCatSlaveInformation> scanResult = new List<EtherCatSlaveInformation>();

            // Notifications stay off for the whole scan; each return and each FdtCallExitException
            // thrown below switches them back on before leaving.
            EcCtk.Instance.EnableNotifications(false);

            // Both flags are passed to Device.Scan; a full bus scan is requested unless one of the
            // server-mode checks below treats the remote master as already configured.
            bool busScan        = true;
            bool rasIsConfigured = false;
            if (this.Device.SettingsData.Settings.Mode == EcDeviceCfgSettings.MasterMode.ServerMode)
            {
                // A master that reports a defined state and a non-zero configuration checksum
                // counts as configured, so no bus scan is requested.
                if (this.Device.GetMasterState() > EcEtherCatState.Undefined && this.Device.GetConfigCheckSum() != 0)
                {
                    busScan = false;
                    rasIsConfigured = true;
                }

                if (busScan && this.Device.IsMasterVersionSmaller("02.04.02.07", true))
                {
                    busScan = false;
                    rasIsConfigured = true;
                }
                else if (busScan && this.Device.IsMasterVersionSmaller("02.05.01.00", true))
                {
                    if (this.Device.GetMasterState() > EcEtherCatState.Undefined)
                    {
                        busScan = false;
                        rasIsConfigured = true;
                    }
                }
            }

            // prjTemplate stays null, and scan is assigned inside the lambda run by Progress.Show;
            // when Show returns false, scan is not checked and the empty list is returned without
            // a message.
            bool scan = false;
            EcDevice.ProjectTemplate prjTemplate = null;
            if (!Progress.Show(state, "Scanning ...", () =>
                {
                    scan = this.Device.Scan(busScan, rasIsConfigured, false, prjTemplate);
                }))
            {
                EcCtk.Instance.EnableNotifications(true);
                return scanResult;
            }
            if (!scan)
            {
                // Errors recognized by MasterStackException.IsSpocError get their own message;
                // otherwise the message depends on the firmware flag set in the constructor.
                if (MasterStackException.IsSpocError(this.Device.LastErrorCode))
                {
                    this.NotifyGuiByDiagInstance("ecat_ErrorSpocActive");
                }
                else if (this.useScanUntilV84)
                {
                    this.NotifyGuiByDiagInstance("ecat_BusScanFailed");
                }
                else
                {
                    this.NotifyGuiByDiagInstance("ecat_BusScanFailed85", this.Device.LastErrorText);
                }
                SignalConnectionLost();
                EcCtk.Instance.EnableNotifications(true);
                return scanResult;
            }

            int localSlaveCount;
            int discoveredSlaveCount;
            // A failed count read and a scan that found no slaves are handled alike; only
            // discoveredSlaveCount decides.
            if (this.Device.ReadSlaveCount(out localSlaveCount, out discoveredSlaveCount) == false || discoveredSlaveCount == 0)
            {
                if (this.useScanUntilV84)
                {
                    this.NotifyGuiByDiagInstance("ecat_BusScanFailed");
                }
                else
                {
                    this.NotifyGuiByDiagInstance("ecat_BusScanFailedNoSlaves", this.Device.LastErrorText);
                }
                SignalConnectionLost();
                EcCtk.Instance.EnableNotifications(true);
                return scanResult;
            }

            // Read bus config
            this.Device.ReadBusConfigOnly();

            // Check slave type in case device's ProcessImage is mapped with headers    
            if(!string.IsNullOrEmpty(this.Device.Emi.MasterGrp["ProcessImageWithHeaders"].Value) && (this.Device.Emi.MasterGrp["ProcessImageWithHeaders"].GetAsUint32(EcEmiProperty.EObject.Default) & 0x08) != 0)
            {
                // Reached only when bit 0x08 of a non-empty ProcessImageWithHeaders value is set.
                // Any slave with another slave connected at its IN_P1S port then makes the scan
                // unsupported: a message is shown and FdtCallExitException is thrown.
                foreach (EcSlave slave in this.Device.Slaves)
                {
                    EcSlave.SlavePort port = slave.Ports.FirstOrDefault(p => p.Name == EcSlave.SlavePort.PortName.IN_P1S);
                    if (port != null)
                    {
                        EcTreeEntity tree = slave.Device.Tree.GetConnectedSlave(slave, port.Name);
                        if (tree != null)
                        {
                            EcCtk.Instance.EnableNotifications(true);
                            NotifyGuiByDiagInstance(ResStrings.ecat_BusScanNotSupported);
                            throw new FdtCallExitException();
                        }
                    }
                }
            }

            // Counts slaves whose cached requested state is at least Preop; it is later compared
            // with the slave count to detect an incomplete MDP scan or PDO upload.
            int activeSlaveCount = 0;
            List<ConfigBusScan> busScanSlaves = new List<ConfigBusScan>();
            foreach (EcSlave slave in this.Device.Slaves)
            {
                EtherCatSlaveInformation slaveInfo = new EtherCatSlaveInformation();
                slaveInfo.VendorId = slave.VendorId;
                slaveInfo.ProductCode = slave.ProductCode;
                slaveInfo.RevisionNumber = slave.RevisionNo;
                // Serial numbers are not read during the scan and stay 0.
                slaveInfo.SerialNumber = 0;

                // With the ESI cache in use, the first slave without valid ESI info aborts the
                // whole scan. Notifications are re-enabled, an EsiInfoMissing notification with
                // the slave's address and identity is raised, and FdtCallExitException is thrown,
                // so no result is returned.
                if (EcCtk.DisableEsiCache == false)
                {
                    if (!slave.EniSlave.IsEsiInfoValid)
                    {
                        object[] arguments = { slave.Address, slave.VendorId, slave.ProductCode, slave.RevisionNo };
                        EcCtk.Instance.EnableNotifications(true);
                        EcCtk.Instance.ErrorHandler.HandleEniEngineNotification(this.CommDtm.EcCommDtm, EcEniEngineCode.EcEniEngineCode_Eni_EsiInfoMissing, arguments);
                        throw new FdtCallExitException();
                    }
                }

                // A slave counts as eBus when its first non-output port is of type EBus.
                EcSlave.SlavePort port2 = slave.Ports.FirstOrDefault(p => p.IsOutput == false);
                if (port2 != null && port2.Type == EcSlave.SlavePort.PortType.EBus)
                {
                    slaveInfo.IsEBus = true;
                }
                scanResult.Add(slaveInfo);

                busScanSlaves.Add(new ConfigBusScan{ Slave = slave, SlaveInfo = slaveInfo});

                EcEtherCatState setSlaveState;
                EcEtherCatState curSlaveState;
                // The requested state comes from the cache; when the cache read fails the slave is
                // not counted as active.
                if (slave.GetSlaveStateByAddressFromCache(out setSlaveState, out curSlaveState) && (int)setSlaveState >= (int)EcEtherCatState.Preop)
                {
                    ++activeSlaveCount;
                }
            }

            // Runs only after every info exists, because GetConnectedEbusSlaves looks up the infos
            // of downstream slaves in busScanSlaves; eBus slaves themselves keep
            // ConnectedEbusSlaves null.
            foreach (ConfigBusScan busScanSlave in busScanSlaves)
            {
                if (busScanSlave.SlaveInfo.IsEBus == false)
                {
                    busScanSlave.SlaveInfo.ConnectedEbusSlaves = GetConnectedEbusSlaves(busScanSlaves, busScanSlave);
                }
            }

            // Check MDP
            uint mdpCount = this.Device.CountSlavesWithMdpSupport();
            uint autoPdoUploadCount = this.Device.CountSlavesWithAutoPdoUploadSupport();
            // The warning applies only when at least one slave supports MDP or automatic PDO
            // upload. Example: with three slaves, one supporting MDP, and only two with a
            // requested state of Preop or higher, 2 != 3 shows ecat_MdpScanOrPdoUploadFailed. The
            // scan result is still returned.
            if ((mdpCount + autoPdoUploadCount) > 0)
            {
                if (this.Device.GetMasterState() < EcEtherCatState.Preop || this.Device.Slaves.Count != activeSlaveCount)
                {
                    // Something went wrong during MDP scan or PDO upload. Just write a warning message
                    this.NotifyGuiByDiagInstance("ecat_MdpScanOrPdoUploadFailed");
                }
            }

            // The communication DTM receives the pairs before the ESI messages below, so it gets
            // the same list whether or not any slave lacks ESI data.
            this.CommDtm.EcCommDtm.SetScanResult(busScanSlaves);

            // Print an error messages for every slave which is not in ESI database (This will not throw an exception)
            if (EcCtk.DisableEsiCache)
            {
                // Without the ESI cache a missing ESI entry only produces a message; the slave
                // name uses the slave's position in busScanSlaves, so the first slave is named
                // Slave 0.
                foreach (ConfigBusScan busScanSlave in busScanSlaves)
                {
                    if (busScanSlave.Slave.EniSlave.IsEsiInfoValid == false)
                    {
                        string devName = string.Format("Slave {0}", busScanSlaves.IndexOf(busScanSlave));
                        EcEniSlave slave = busScanSlave.Slave.EniSlave;
                        this.NotifyGuiByDiagInstance(ResStrings.valvovia_Eni_422, devName, slave.VendorId, slave.ProductCode, slave.RevisionNo);
                    }
                }
            }

            EcCtk.Instance.EnableNotifications(true);
            return scanResult;
        }

        /// <summary>
        /// Passes the message key or text and its arguments straight to the DTM's NotifyGuiError.
        /// </summary>
        public void NotifyGuiByDiagInstance(string msg, params object[] args)
        {
            // This helper allows us to show a message without showing the FDT progress dialog.
            // The FDT progress dialog blocks all further activities and takes the focus. 
            // Unfortunately this will prevent the message from being shown until the progress dialog is closed.
            this.CommDtm.EcCommDtm.GetDtm().NotifyGuiError(msg, args);
        }

        /// <summary>
        /// Reads from the diag slave's EEPROM with the arguments 4, 2 and 1000 and returns the
        /// bytes read, or null when the read fails; throws the parameterless MasterStackException
        /// when the device DTM has no diag slave.
        /// </summary>
        public byte[] ReadAliasAddress(GenericEtherCatDeviceDtm etherCatDtm)
        {
            EcSlave diagSlave = etherCatDtm.EcDeviceDtm.GetDiagSlave();
            if (diagSlave == null)
            {
                throw new MasterStackException();
            }

            byte[] aliasAddressBytes;
            if (EcSlaveDiagEeprom.Create(diagSlave).ReadCompleteEeprom(4, 2, out aliasAddressBytes, 1000))
            {
                return aliasAddressBytes;
            }
            return null;
        }
        /// <summary>
        /// Writes the given bytes with the same first argument 4 as the read and returns true on
        /// success. On failure it shows ecat_ErrorSpocActive when IsSpocError recognizes the
        /// device's last error code, and returns false either way.
        /// </summary>
        public bool WriteAliasAddress(GenericEtherCatDeviceDtm etherCatDtm, byte[] aliasAddressBytes)
        {
            EcSlave diagSlave = etherCatDtm.EcDeviceDtm.GetDiagSlave();
            if (diagSlave == null)
            {
                throw new MasterStackException();
            }

            if (EcSlaveDiagEeprom.Create(diagSlave).WriteCompleteEeprom(4, aliasAddressBytes, 1000))
            {
                return true;
            }
            if (MasterStackException.IsSpocError(this.Device.LastErrorCode))
            {
                NotifyGuiByDiagInstance("ecat_ErrorSpocActive");
            }
            return false;
        }

        /// <summary>
        /// Returns the read buffer, or null when no slave exists at the address or the read fails;
        /// the AoE error code and returned size are not passed on.
        /// </summary>
        public byte[] AoeRead(ushort physicalAddress, ushort targetPort, uint indexGroup, uint indexOffset, uint dataLength)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return null;
            }

            byte[] dataBuffer;
            uint AoeErrorCode, returnedDataSize;
            if (!EcSlaveDiagAoe.Create(diagSlave).Read(targetPort, indexGroup, indexOffset, dataLength, out dataBuffer, out AoeErrorCode, out returnedDataSize))
            {
                return null;
            }

            return dataBuffer;
        }
        /// <summary>
        /// Unlike AoeRead, a failed write throws MasterStackException with the device's last error,
        /// while an unknown address returns without doing anything.
        /// </summary>
        public void AoeWrite(ushort physicalAddress, ushort targetPort, uint indexGroup, uint indexOffset, byte[] data)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return;
            }

            uint AoeErrorCode, returnedDataSize;
            if (!EcSlaveDiagAoe.Create(diagSlave).Write(targetPort, indexGroup, indexOffset, data, out AoeErrorCode, out returnedDataSize))
            {
                throw new MasterStackException(this.Device.LastErrorCode, this.Device.LastErrorText, true);
            }
        }
        /// <summary>
        /// data carries the bytes to write into ReadWrite and, being passed by ref, holds what the
        /// call leaves in it afterwards, which is returned; returns null on an unknown address or a
        /// failed call.
        /// </summary>
        public byte[] AoeReadWrite(ushort physicalAddress, ushort targetPort, uint indexGroup, uint indexOffset, uint readDataLength, byte[] data)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return null;
            }

            uint AoeErrorCode, returnedDataSize;
            if (!EcSlaveDiagAoe.Create(diagSlave).ReadWrite(targetPort, indexGroup, indexOffset, readDataLength, ref data, out AoeErrorCode, out returnedDataSize))
            {
                return null;
            }

            return data;
        }

        /// <summary>
        /// Complete-access upload of the object at index, starting at subindex 0 and requesting up
        /// to buffer.Length bytes. The result is copied to the start of buffer and its length
        /// returned; a missing slave or a failed read throws MasterStackException.
        /// </summary>
        public int SdoUpload(ushort physicalAddress, ushort index, byte[] buffer)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                 throw new MasterStackException();
            }

            byte[] uploadData;
            if (!EcSlaveDiagCoe.Create(diagSlave).Read(ObjectIndex: index, SubObjectIndex: 0, Size: (uint)buffer.Length, CompleteAccess: true, DataBuffer: out uploadData))
            {
                throw new MasterStackException(this.Device.LastErrorCode, this.Device.LastErrorText, true);
            }

            // Only uploadData.Length bytes are copied, so bytes of buffer past that count keep
            // their previous contents.
            Array.Copy(uploadData, 0, buffer, 0, uploadData.Length);
            return uploadData.Length;
        }
        /// <summary>
        /// Same as the overload above, but reads one subindex without complete access.
        /// </summary>
        public int SdoUpload(ushort physicalAddress, ushort index, byte subIndex, byte[] buffer)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                throw new MasterStackException();
            }

            byte[] uploadData;
            if (!EcSlaveDiagCoe.Create(diagSlave).Read(ObjectIndex: index, SubObjectIndex: subIndex, Size: (uint)buffer.Length, CompleteAccess: false, DataBuffer: out uploadData))
            {
                throw new MasterStackException(this.Device.LastErrorCode, this.Device.LastErrorText, true);
            }

            Array.Copy(uploadData, 0, buffer, 0, uploadData.Length);
            return uploadData.Length;
        }
        /// <summary>
        /// Complete-access download to index starting at subindex 0, with buffer.Length as the size
        /// sent. An unknown address returns silently and a failed write throws
        /// MasterStackException.
        /// </summary>
        public void SdoDownload(ushort physicalAddress, ushort index, byte[] buffer, int length)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return;
            }

            if (!EcSlaveDiagCoe.Create(diagSlave).Write(ObjectIndex: index, SubObjectIndex: 0, Size: (uint)buffer.Length, CompleteAccess: true, DataBuffer: buffer))
            {
                throw new MasterStackException(this.Device.LastErrorCode, this.Device.LastErrorText, true);
            }
        }
        /// <summary>
        /// Single-subindex variant of the download above, without complete access; it handles a
        /// missing slave and a failed write the same way.
        /// </summary>
        public void SdoDownload(ushort physicalAddress, ushort index, byte subIndex, byte[] buffer, int length)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return;
            }

            if (!EcSlaveDiagCoe.Create(diagSlave).Write(ObjectIndex: index, SubObjectIndex: subIndex, Size: (uint)buffer.Length, CompleteAccess: false, DataBuffer: buffer))
            {
                throw new MasterStackException(this.Device.LastErrorCode, this.Device.LastErrorText, true);
            }
        }

        /// <summary>
        /// FoE upload of the named file with the given password, up to buffer.Length bytes, with
        /// the timeout parameter set to 10000. The data is copied to the start of buffer and its
        /// length returned; a missing slave or a failed upload throws.
        /// </summary>
        public int FileUpload(ushort physicalAddress, string fileName, uint password, byte[] buffer)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                throw new MasterStackException();
            }

            byte[] uploadData;
            if (!diagSlave.FoeUpload(fileName: fileName, maxLength: (uint)buffer.Length, password: password, timeout: 10000, dataBuffer: out uploadData))
            {
                throw new MasterStackException(this.Device.LastErrorCode, this.Device.LastErrorText, true);
            }

            Array.Copy(uploadData, 0, buffer, 0, uploadData.Length);
            return uploadData.Length;
        }
        /// <summary>
        /// FoE download of the whole buffer; an unknown address returns silently, and a failed
        /// download throws MasterStackException with the device's last error.
        /// </summary>
        public void FileDownload(ushort physicalAddress, string fileName, uint password, byte[] buffer, int length)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return;
            }

            if (!diagSlave.FoeDownload(fileName: fileName, dataBuffer: buffer, password: password, timeout: 10000))
            {
                throw new MasterStackException(this.Device.LastErrorCode, this.Device.LastErrorText, true);
            }
        }

        /// <summary>
        /// Maps the slave's cached EtherCAT state to the FDT schema state. An unknown address, or
        /// any state not listed here including Undefined, yields unknown. Example: a cached InitErr
        /// state returns Error.
        /// </summary>
        public FDTEtherCATCommunicationSchema.slaveState GetSlaveState(ushort physicalAddress)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return FDTEtherCATCommunicationSchema.slaveState.unknown;
            }

            EcEtherCatState ecSlaveState = diagSlave.GetSlaveStateByAddressFromCache();
            if (ecSlaveState == EcEtherCatState.Boot)
            {
                return FDTEtherCATCommunicationSchema.slaveState.BootStrap;
            }
            if (ecSlaveState == EcEtherCatState.InitErr)
            {
                return FDTEtherCATCommunicationSchema.slaveState.Error;
            }
            if (ecSlaveState == EcEtherCatState.Init)
            {
                return FDTEtherCATCommunicationSchema.slaveState.Init;
            }
            if (ecSlaveState == EcEtherCatState.Preop)
            {
                return FDTEtherCATCommunicationSchema.slaveState.PreOp;
            }
            if (ecSlaveState == EcEtherCatState.Safeop)
            {
                return FDTEtherCATCommunicationSchema.slaveState.SafeOp;
            }
            return FDTEtherCATCommunicationSchema.slaveState.unknown;
        }
        /// <summary>
        /// Inverse of GetSlaveState: only BootStrap, Error, Init, PreOp and SafeOp are sent to the
        /// slave; any other requested state, or an unknown address, returns without a call.
        /// </summary>
        public void SetSlaveState(ushort physicalAddress, FDTEtherCATCommunicationSchema.slaveState state)
        {
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return;
            }

            EcEtherCatState ecSlaveState = EcEtherCatState.Undefined;
            if (state == FDTEtherCATCommunicationSchema.slaveState.BootStrap)
            {
                ecSlaveState = EcEtherCatState.Boot;
            }
            else if (state == FDTEtherCATCommunicationSchema.slaveState.Error)
            {
                ecSlaveState = EcEtherCatState.InitErr;
            }
            else if (state == FDTEtherCATCommunicationSchema.slaveState.Init)
            {
                ecSlaveState = EcEtherCatState.Init;
            }
            else if (state == FDTEtherCATCommunicationSchema.slaveState.PreOp)
            {
                ecSlaveState = EcEtherCatState.Preop;
            }
            else if (state == FDTEtherCATCommunicationSchema.slaveState.SafeOp)
            {
                ecSlaveState = EcEtherCatState.Safeop;
            }
            
            if (ecSlaveState == EcEtherCatState.Undefined)
            {
                return;
            }

            diagSlave.SetSlaveStateByAddress(ecSlaveState);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disconnects only while connected, so calling it after Close or on a device that was
        /// never opened does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.IsOpen)
            {
                Close();
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Returns the infos of every slave reachable from this slave through output eBus ports, in
        /// depth-first order, or null when there are none; slaves missing from busScanSlaves are
        /// skipped. Example: A's output eBus port leads to B, and B's to C, so A gets [B, C].
        /// </summary>
        private static EtherCatSlaveInformation[] GetConnectedEbusSlaves(List<ConfigBusScan> busScanSlaves, ConfigBusScan busScanSlave)
        {
            List<EcSlave> connectedSlaves = new List<EcSlave>();
            CollectConnectedEbusSlaves(connectedSlaves, busScanSlave.Slave);

            List<EtherCatSlaveInformation> ebusSlaveInformation = new List<EtherCatSlaveInformation>();
            foreach (EcSlave connectedSlave in connectedSlaves)
            {
                ConfigBusScan connectedTreeEntity = busScanSlaves.FirstOrDefault(s => s.Slave == connectedSlave);
                if (connectedTreeEntity != null)
                {
                    ebusSlaveInformation.Add(connectedTreeEntity.SlaveInfo);
                }
            }

            // An empty result becomes null rather than an empty array, so slaves with nothing
            // attached carry null.
            if (ebusSlaveInformation.Count > 0)
            {
                return ebusSlaveInformation.ToArray();
            }

            return null;
        }
        private static void CollectConnectedEbusSlaves(List<EcSlave> connectedSlaves, EcSlave slave)
        {
            foreach (EcSlave.SlavePort ebusPort in slave.Ports)
            {
                if (ebusPort.IsOutput && ebusPort.Type == EcSlave.SlavePort.PortType.EBus)
                {// Follow the eBus down the tunnels
                    // Only output ports of type EBus are followed, and the recursion ends at
                    // slaves with none connected; the as cast drops a connected entity that is not
                    // an EcSlave.
                    EcSlave connectedSlave = slave.Device.Tree.GetConnectedSlave(slave, ebusPort.Name) as EcSlave;
                    if (connectedSlave != null)
                    {
                        connectedSlaves.Add(connectedSlave);

                        CollectConnectedEbusSlaves(connectedSlaves, connectedSlave);
                    }
                }
            }
        }
        /// <summary>
        /// Only CycFrameResponseError is acted on; every other notification code is ignored here.
        /// </summary>
        private void GenericNotificationHandler(object sender, GenericNotificationEventArgs e)
        {
            if (e.Code == NotificationCode.CycFrameResponseError)
            {
                SignalConnectionLost();
            }
        }
        /// <summary>
        /// Does nothing without subscribers; handlers receive null as event args.
        /// </summary>
        private void SignalConnectionLost()
        {
            if (ConnectionLost != null)
            {
                ConnectionLost.Invoke(this, null);
            }
        }
        /// <summary>
        /// One-entry cache: a hit needs the same address and a stored dictionary. On a miss the
        /// dictionary is read with ReadOdEnties(false, false). A failed read returns null and keeps
        /// the previous entry, and a successful read replaces it. Example: reading 1001, then 1002,
        /// then 1001 again reads from the slave three times.
        /// </summary>
        private EcSlaveDiagCoe GetSlaveDiagCoeOd(ushort physicalAddress)
        {
            if(this.lastSlaveDiagCoeOdAddress == physicalAddress && this.lastSlaveDiagCoeOd != null)
            {
                return this.lastSlaveDiagCoeOd;
            }
            EcSlave diagSlave = this.CommDtm.EcCommDtm.GetDiagSlaveByAddress(physicalAddress);
            if (diagSlave == null)
            {
                return null;
            }

            EcSlaveDiagCoe diag = EcSlaveDiagCoe.Create(diagSlave);
            if (!diag.ReadOdEnties(false,false))
            {
                return null;
            }

            this.lastSlaveDiagCoeOdAddress = physicalAddress;
            this.lastSlaveDiagCoeOd = diag;
            return this.lastSlaveDiagCoeOd;
        }
        #endregion
    }
}
