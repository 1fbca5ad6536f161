/*
 * Implements a PROFINET communication channel: it finds devices on the network through a DCP
 * client, serves FDT XML connect, disconnect, read and scan frames, and checks and names the
 * device DTMs added beneath it. Connect() creates the DCP client and Disconnect() disposes it;
 * until Connect() has run, scans return nothing and frame connects report NoCommunication. A frame
 * connect stores a Connection, holding a broker, under its communication reference. Transact reads
 * through that broker, and a frame disconnect removes the entry. Adding a child gives it a unique
 * AR ID and station name through OnAddChild, and the ChildAdded handler builds its TCI menu.
 */
using BelneVel.CoreUtil.ExtensionMethods;
using FDTDataTypesSchema = BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.Network;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOCommunicationSchema;
using BelneVel.Dtms.Common.Xml.FDTProfinetIOScanIdentSchema;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.Network;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.Network.DeviceProxy;
using BelneVel.Dtms.Profinet.Resources;
using Jigfdt.Fdt100;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Profinet
{
    [BusProtocolAttribute(BusProtocols.Profinet)]
    public class ProfinetCommunicationChannel : CommunicationChannelBase, IProfinetCommunicationChannel
    {
        /// <summary>
        /// Number of devices with a reduction ratio of 1 that the channel accepts before
        /// ValidateReductionTime issues its warning.
        /// </summary>
        private const int MaxUpdateTime1MsDevices = 16;

        /// <summary>
        /// Set in Initialize from Owner; it stays null when the owner does not implement
        /// IProfinetCommunicationDtm. Most members read it, so Initialize must run first.
        /// </summary>
        private IProfinetCommunicationDtm profinetCommunicationDtm;
        /// <summary>
        /// Open connections keyed by the communication reference from the connect frame; filled by
        /// ScanResult, read by ReadRequest and emptied by Disconnect(frame).
        /// </summary>
        private readonly Dictionary<Guid, Connection> connections = new Dictionary<Guid, Connection>();
        /// <summary>
        /// Exists only between Connect() and Disconnect(); null otherwise, which the frame-based
        /// Connect tolerates through the null-conditional call.
        /// </summary>
        private IDcpClient dcpClient;
        private bool isConnected;
        /// <summary>
        /// Set by CancelScan and checked by Scan(busProtocol) only after the blocking DCP scan
        /// returns, so a cancel discards results rather than interrupting the scan.
        /// </summary>
        private bool scanCanceled;

        public ProfinetCommunicationChannel()
        {
            // The handler casts every new child to GenericProfinetDeviceDtm, so adding a child of
            // another type raises InvalidCastException there.
            ChildAdded += ProfinetCommunicationChannel_OnChildAdded;
        }

        /// <summary>
        /// Built as a new snapshot list on each access, so callers iterating it are unaffected by
        /// later child changes.
        /// </summary>
        public IReadOnlyCollection<IProfinetDeviceDtm> Devices =>
            Children.OfType<IProfinetDeviceDtm>().ToList().AsReadOnly();

        public override bool CanConnect
        {
            get
            {
                // Reading this property has a side effect: when no adapter is selected, the user
                // is shown an error each time it is queried.
                bool canConnect = profinetCommunicationDtm.NetworkAdapter != null;
                if (!canConnect)
                {
                    Owner.DtmMessageNotifier.NotifyError("CommDtm_NoNetworkAdapter");
                }

                return canConnect;
            }
        }

        public override bool CanDisconnect
        {
            get
            {
                return IsConnected;
            }
        }

        public override bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }

        public override bool CanAdd(IDtm dtm)
        {
            // Besides the type check, the device must fit the device limit and use a send clock
            // factor of 32. The reduction ratio test counts this device as one more 1 ms device if
            // its own ratio is 1.
            var device = dtm as GenericProfinetDeviceDtm;
            // The && chain short-circuits, so once the device count check fails, the timing checks
            // and their messages are skipped. Casting with "as" gives null for other DTM types,
            // which are answered with false before the timing checks.
            return ValidateSupportedDevicesAmount(true) &&
                   device != null &&
                   ValidateReductionTime(IsReductionTimeEquals1Ms(device)) &&
                   ValidateSendClockFactor(device);
        }

        public override bool CanRemove(IDtm dtm)
        {
            return true;
        }

        public override void CancelScan()
        {
            scanCanceled = true;
        }

        public override void Connect()
        {
            if (IsConnected)
            {
                return;
            }
            // The DCP client is bound to the adapter selected at connect time; changing the
            // adapter later needs a Disconnect and Connect to take effect.
            dcpClient = new DcpClient(profinetCommunicationDtm.NetworkAdapter);

            isConnected = true;
        }

        public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
        {
            var connectRequest = (FDTProfinetIOCommunicationRoot)fieldbusFrame;
            var request = connectRequest.ConnectRequest;

            // Each connect request runs a fresh DCP scan and looks for the requested device in its
            // results.
            var scanResult = dcpClient?.Scan();
            Connection connection = null;

            var error = communicationError.OK;
            if (scanResult != null)
            {
                error = ScanResult(communicationReference, scanResult, request, out connection);
            }

            // No match and no broker failure both end here. Example: the scan finds stations "a"
            // and "b" but the request names "c", so connection stays null and the result is
            // NoDevice.
            if (connection == null && error == communicationError.OK)
            {
                Owner.DtmMessageNotifier.NotifyError("CommDtm_DeviceNotFound", request.nameOfStation);
                error = communicationError.NoDevice;
            }

            // Checked last so it overrides any earlier outcome; without a DCP client the scan was
            // skipped and the device-not-found message has already been raised.
            if (!IsConnected)
            {
                error = communicationError.NoCommunication;
            }

            // ConnectResponse is included only on success; otherwise the frame carries just the
            // error code.
            return new FDTProfinetIOCommunicationRoot()
            {
                ConnectResponse = error == communicationError.OK
                    ? new ConnectResponse() { communicationReference = communicationReference }
                    : null,
                fdt_CommunicationError = error.ToCommunicationError()
            };
        }

        /// <summary>
        /// Returns the first device whose device ID, manufacturer ID and Punycode station name
        /// match the request. The name comparison ignores case. A failed broker creation ends the
        /// search with NoDevice and leaves connection null.
        /// </summary>
        private communicationError ScanResult(Guid communicationReference, ReadOnlyCollection<ProfinetOnlineDeviceInformation> scanResult, ConnectRequest request, out Connection connection)
        {
            var error = communicationError.OK;
            connection = null;
            foreach (var current in scanResult)
            {
                bool found = current.DeviceId == request.fdt_deviceTypeId &&
                             string.Compare(
                                 ((IProfinetNameOfStation)current.NameOfStation).Punycode,
                                 request.nameOfStation, StringComparison.OrdinalIgnoreCase) == 0 &&
                             current.ManufacturerId == request.fdt_manufacturerId;
                if (found)
                {
                    var broker = profinetCommunicationDtm.CreateBroker(current);
                    if (broker == null)
                    {
                        error = communicationError.NoDevice;
                        break;
                    }

                    connection = new Connection(current, request, broker);
                    // Dictionary.Add throws ArgumentException when the same communication
                    // reference is already registered.
                    connections.Add(communicationReference, connection);
                    break;
                }
            }

            return error;
        }

        /// <summary>
        /// The incoming frame is not inspected; every error frame reports NoProtocol.
        /// </summary>
        public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
        {
            return new FDTProfinetIOCommunicationRoot
            {
                fdt_CommunicationError = new CommunicationError { communicationError = communicationError.NoProtocol }
            };
        }

        public override void Disconnect()
        {
            if (!IsConnected)
            {
                return;
            }

            // Disposing and nulling the client makes later scans return empty results until
            // Connect runs again. Entries in connections are left untouched.
            dcpClient.Dispose();
            dcpClient = null;
            isConnected = false;
        }

        public override void Initialize(IDtmBase owner, string id, string displayName)
        {
            base.Initialize(owner, id, displayName);

            profinetCommunicationDtm = Owner as IProfinetCommunicationDtm;
        }

        /// <summary>
        /// The response always echoes the reference and includes a DisconnectResponse, even when
        /// the reference was unknown and NoDevice is reported.
        /// </summary>
        public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
        {
            var communicationReference = ((FDTProfinetIOCommunicationRoot)fieldbusFrame).DisconnectRequest.communicationReference;

            var connection = GetConnection(communicationReference);
            var error = communicationError.OK;
            if (connection == null)
            {
                error = communicationError.NoDevice;
            }
            else
            {
                connections.Remove(communicationReference);
            }

            return new FDTProfinetIOCommunicationRoot()
            {
                DisconnectResponse = new DisconnectResponse() { communicationReference = communicationReference },
                fdt_CommunicationError = error.ToCommunicationError()
            };
        }

        public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
        {
            return ((FDTProfinetIOCommunicationRoot)fieldbusFrame).GetCommunicationReference();
        }

        public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
        {
            return FDTProfinetIOCommunicationRoot.Parse(fieldbusFrame);
        }

        /// <summary>
        /// Returns null both when the channel is not connected and when the scan was cancelled, and
        /// a scan frame otherwise, possibly with an empty device list.
        /// </summary>
        public override IXmlSerializable Scan(BusProtocols busProtocol)
        {
            if (!IsConnected)
            {
                return null;
            }

            // Cleared before scanning so a cancel from an earlier scan does not discard this one.
            scanCanceled = false;

            var foundPnDevices = new List<ScanIdentification_DCP>();

            var onlineDeviceInfos = dcpClient.Scan();
            if (scanCanceled)
            {
                return null;
            }
            foreach (var current in onlineDeviceInfos)
            {
                foundPnDevices.Add(new ScanIdentification_DCP
                {
                    IdBusProtocol = new IdBusProtocol
                    {
                        pnioident_busProtocol = BelneVel.Dtms.Common.Xml.FDTProfinetIOIdentSchema.busProtocol.Profinet
                    },
                    IdAddress = new IdAddress
                    {
                        pnioident_ipAddress = current.IPAddress.ToString(),
                        pnioident_ipDefaultGateway = current.Gateway.ToString(),
                        pnioident_ipSubnetMask = current.SubnetMask.ToString(),
                        pnioident_macAddress = current.PhysicalAddress.ToString(),
                        pnioident_nameOfStation = ((IProfinetNameOfStation)current.NameOfStation).Punycode
                    },
                    IdManufacturer = new IdManufacturer
                    {
                        fdt_manufacturerId = current.ManufacturerId
                    },
                    IdDeviceRole = new IdDeviceRole
                    {
                        pnioident_deviceRole = current.Roles.Min().ToPnioDeviceRole()
                    },
                    IdTypeID = new IdTypeID
                    {
                        fdt_deviceTypeId = current.DeviceId
                    }
                });
            }

            return new FDTProfinetIOScanIdentRoot
            {
                ScanIdentifications = new ScanIdentifications
                {
                    fdt_busCategory = BusProtocols.Profinet.ToGuid(),
                    resultState = BelneVel.Dtms.Common.Xml.FDTProfinetIOScanIdentSchema.resultState.ok,
                    ScanIdentification_DCP = foundPnDevices.ToArray()
                }
            };
        }

        /// <summary>
        /// Pairs each device found on the network with its configured DTM when there is one.
        /// Unmatched devices get a plain DeviceOnlineProxy, so the result covers every scanned
        /// device.
        /// </summary>
        public IEnumerable<IDeviceOnlineProxy> Scan()
        {
            var deviceOnlineProxies = new List<DeviceOnlineProxy>();

            if (!IsConnected)
            {
                return deviceOnlineProxies;
            }

            var onlineDeviceInfos = dcpClient.Scan();
            foreach (var onlineDeviceInfo in onlineDeviceInfos)
            {
                INamedDeviceDtm dtm = FindProfinetDtmByOnlineInfo(onlineDeviceInfo);

                var deviceOnlineProxy = dtm != null
                    ? new ConfiguredDeviceOnlineProxy(dtm, onlineDeviceInfo)
                    : new DeviceOnlineProxy(onlineDeviceInfo);
                deviceOnlineProxies.Add(deviceOnlineProxy);
            }

            return deviceOnlineProxies;
        }

        /// <summary>
        /// Only read requests are handled; any other frame, including write requests, gets
        /// OperationNotSupported.
        /// </summary>
        public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
        {
            var profinetFieldbusFrame = (FDTProfinetIOCommunicationRoot)fieldbusFrame;
            if (profinetFieldbusFrame.ReadRequest != null)
            {
                return ReadRequest(profinetFieldbusFrame.ReadRequest);
            }

            return new FDTProfinetIOCommunicationRoot
            {
                fdt_CommunicationError =
                    BelneVel.Dtms.Profinet.Extensions.ToCommunicationError(BelneVel.Dtms.Common.Xml.
                        FDTDataTypesSchema.communicationError.OperationNotSupported)
            };
        }

        public IDcpClient GetDcpClient()
        {
            return dcpClient;
        }

        /// <summary>
        /// Checks the whole configuration without counting a pending device: the device limit, the
        /// reduction ratio warning and a send clock factor of 32 on every child. The cast requires
        /// all children to be GenericProfinetDeviceDtm.
        /// </summary>
        public bool ValidateChildren()
        {
            return ValidateSupportedDevicesAmount(false) &&
                   ValidateReductionTime(false) &&
                   Children.All(d => ValidateSendClockFactor((GenericProfinetDeviceDtm)d));
        }

        /// <summary>
        /// Counts devices whose first reduction ratio is 1, plus one when a device is about to be
        /// added. Example: 16 such devices plus the new one gives 17 &gt; 16, so a warning is
        /// raised. The method returns true either way, so it never blocks an add.
        /// </summary>
        public bool ValidateReductionTime(bool considerDeviceToAdd)
        {
            var amount =
                Devices.Where(IsReductionTimeEquals1Ms).Count() + (considerDeviceToAdd ? 1 : 0);
            if (amount <= MaxUpdateTime1MsDevices)
            {
                return true;
            }

            Owner.DtmMessageNotifier.NotifyWarning("ProfinetDeviceSettings_MaxUpdateTime1MsDevices");

            return true;
        }

        /// <summary>
        /// Format errors from the name itself are returned first; uniqueness is checked only for a
        /// name whose format is valid.
        /// </summary>
        public IValidationResult ValidateStationName(ITopologyNameOfStation stationName, string systemTag)
        {
            var stationNameFormat = stationName.ValidationResult;
            if (!stationNameFormat.IsValid)
            {
                return stationNameFormat;
            }

            return ValidateStationNameUniqueness(stationName, systemTag);
        }

        /// <summary>
        /// Resource string read once when the type is initialized; later culture changes do not
        /// affect it.
        /// </summary>
        private static readonly string NameMustBeUniqueError = ProfinetWrapperDtmResources.ProfinetStationName_MustBeUnique;

        private static bool IsReductionTimeEquals1Ms(IProfinetDeviceDtm profinetDeviceDtm)
        {
            // Only the first device entry and its first reduction ratio entry are consulted.
            return profinetDeviceDtm.DeviceList.Device[0].TimingProperties.ReductionRatio[0].reductionRatio == 1;
        }

        private static bool IsSendClockFactorEquals32(IProfinetDeviceDtm profinetDeviceDtm)
        {
            // A value of 32 is the only send clock factor that ValidateSendClockFactor accepts;
            // any other value is reported as a cycle time error.
            return profinetDeviceDtm.DeviceList.Device[0].TimingProperties.SendClockFactor[0].sendClockFactor == 32;
        }

        /// <summary>
        /// Runs when a child is added: the AR ID is fixed before the station name.
        /// </summary>
        protected override void OnAddChild(string childsystemTag, IDtm dtm)
        {
            CreateArId(dtm);
            CreateProfinetName(dtm);
        }

        private INamedDeviceDtm FindProfinetDtmByOnlineInfo(ProfinetOnlineDeviceInformation onlineDeviceInfo)
        {
            // Devices found on the network that report the prepared IO controller role are matched
            // against this channel's own communication DTM. All others are matched against the
            // child device DTMs.
            if (!onlineDeviceInfo.Roles.Contains(DeviceRole.PreparedIoController))
            {
                return GetDeviceDtmByOnlineInfo(onlineDeviceInfo);
            }

            return GetCommunicationDtmByOnlineInfo(onlineDeviceInfo);
        }

        private INamedDeviceDtm GetCommunicationDtmByOnlineInfo(ProfinetOnlineDeviceInformation onlineDeviceInfo)
        {
            var nameOfStation = profinetCommunicationDtm.NameOfStation;
            // Compares Punycode names exactly, including case. The null-conditional access makes a
            // missing own name a mismatch instead of an exception.
            if (((IProfinetNameOfStation)onlineDeviceInfo.NameOfStation).Punycode != ((IProfinetNameOfStation)nameOfStation)?.Punycode)
            {
                return null;
            }

            return profinetCommunicationDtm;
        }

        private INamedDeviceDtm GetDeviceDtmByOnlineInfo(ProfinetOnlineDeviceInformation onlineDeviceInfo)
        {
            // All three values must match; names are compared as Punycode strings with ordinal,
            // case-sensitive equality.
            return Devices.FirstOrDefault(
                        d => d.DeviceDescription.ManufacturerId == onlineDeviceInfo.ManufacturerId
                            && d.DeviceDescription.DeviceTypeId == onlineDeviceInfo.DeviceId
                            && ((IProfinetNameOfStation)d.NameOfStation).Punycode == ((IProfinetNameOfStation)onlineDeviceInfo.NameOfStation).Punycode);
        }

        private void CreateArId(IDtm dtm)
        {
            // A missing variable leaves config at 0, which falls into the reassignment branch
            // below.
            ushort config = 0;
            var key = BelneVel.Dtms.Common.Extensions.GetVariable(dtm, "ArId", typeof(ushort));
            if (key != null)
            {
                config = (ushort)key;
            }

            // Values 0 and 1 count as unassigned. The search starts at 2 and takes the first value
            // not used by another DTM. Example: other DTMs hold {2, 3, 5}, so 2 and 3 are skipped
            // and 4 is stored. An existing value of 2 or more is kept even if another DTM uses it.
            if (config <= 0x1)
            {
                var arIds = GetArIds(dtm);

                config = 0x2;
                while (arIds.Contains(config))
                {
                    config++;
                }
                BelneVel.Dtms.Common.Extensions.SetVariable(dtm, "ArId", config);
            }
        }

        /// <summary>
        /// Gives the device a unique station name by appending a numeric suffix when its current
        /// name is already taken.
        /// </summary>
        private void CreateProfinetName(IDtm dtm)
        {
            var profinetDeviceDtm = (IProfinetDeviceDtm)dtm;
            var baseStationName = profinetDeviceDtm.NameOfStation;

            var stationNames = GetProfinetNames(profinetDeviceDtm);
            // When the name is free, it is kept unchanged.
            if (!stationNames.Contains(baseStationName))
            {
                return;
            }

            int counter = 0;
            ProfinetNameOfStation newStationName;
            do
            {
                // The pre-increment makes the first candidate end in "-1". Example: with "dev" and
                // "dev-1" taken, the loop stops at "dev-2". Candidates are built from DisplayName,
                // not Punycode.
                newStationName = new ProfinetNameOfStation($"{baseStationName.DisplayName}-{++counter}");
            } while (stationNames.Contains(newStationName));

            ((IProfinetDeviceDtm)dtm).NameOfStation = newStationName;
        }

        /// <summary>
        /// Collects the AR IDs of all DTMs under every channel of the owner, skipping the DTM with
        /// the same system tag as dtm so its own value is not counted.
        /// </summary>
        private List<ushort> GetArIds(IDtm dtm)
        {
            var result = new List<ushort>();
            // Without a container nothing can be looked up, so the empty list makes CreateArId
            // start from 2.
            if (Owner.Container == null)
            {
                return result;
            }

            try
            {
                foreach (var current in Owner.GetChannels())
                {
                    FdtHelper.GetDtmsForChannel(Owner.Container, current)
                        .Values.Where(candidate => ((IDtmBase)candidate).SystemTag != ((IDtmBase)dtm).SystemTag).
                        ForEach(candidate => 
                        {
                            var conf = candidate.GetVariable("ArId", typeof(ushort));
                            if (conf != null)
                            {
                                result.Add((ushort)conf);
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                // Any failure while walking the channels is reported to the user, and the IDs
                // collected so far are still returned.
                Owner.DtmMessageNotifier.NotifyError(ex);
            }

            return result;
        }

        private Connection GetConnection(Guid communicationReference)
        {
            // Unknown references return null; callers map that to NoDevice or
            // WrongCommunicationReference.
            if (!connections.ContainsKey(communicationReference))
            {
                return null;
            }

            return connections[communicationReference];
        }

        /// <summary>
        /// Names to avoid for deviceDtm: those of the other child devices, compared by reference so
        /// the device's own name is excluded, plus the communication DTM's own station name.
        /// </summary>
        private IList<ITopologyNameOfStation> GetProfinetNames(IProfinetDeviceDtm deviceDtm)
        {
            var names = Children.OfType<IProfinetDeviceDtm>().Where(
                profinetDevice => profinetDevice != deviceDtm)
                .Select(profinetDevice => profinetDevice.NameOfStation).ToList();

            if (Owner is IProfinetCommunicationDtm profinetCommunicationChannelDtm)
            {
                names.Add(new ProfinetNameOfStation(profinetCommunicationChannelDtm.DisplayStationName));
            }

            return names;
        }

        private void ProfinetCommunicationChannel_OnChildAdded(object sender, DtmEventArgs e)
        {
            ((GenericProfinetDeviceDtm)e.Dtm).CreateTciMenu();
        }

        /// <summary>
        /// Reads a PNIO record through the broker of the connection registered for the request's
        /// reference.
        /// </summary>
        private IXmlSerializable ReadRequest(ReadRequest request)
        {
            var connection = GetConnection(request.communicationReference);
            communicationError error;
            ReadResponse response;
            if (connection != null)
            {
                // Blocks the calling thread on the asynchronous read by waiting on Result; the
                // index from the request is cast to PnioObjectIndex unchecked.
                var pnioDatagram = connection.Broker.ReadImplicitlyAsync((PnioObjectIndex)request.index, request.slot, request.subSlot, Guid.Empty).Result;
                // A null datagram means the device did not answer; the FDT error becomes Timeout
                // and no ReadResponse is sent.
                if (pnioDatagram == null)
                {
                    Owner.DtmMessageNotifier.NotifyError("CommDtm_NoResponse", connection.OnlineDeviceInformation.NameOfStation.DisplayName);
                    error = communicationError.Timeout;
                    response = null;
                }
                else
                {
                    // A datagram received counts as a transport success even when it carries a
                    // PNIO error. Its error code, type and decode values are copied into
                    // ResponseError, each narrowed to a byte, next to the returned data.
                    response = new ReadResponse()
                    {
                        communicationReference = request.communicationReference,
                        fdt_CommunicationData = new CommunicationData()
                        {
                            byteArray = pnioDatagram.GetData(),
                        },
                        ResponseError = new ResponseError()
                        {
                            errorCode1 = (byte)pnioDatagram.ErrorCode,
                            errorCode2 = (byte)pnioDatagram.ErrorType,
                            errorDecode = (byte)pnioDatagram.ErrorDecode
                        }
                    };
                    error = communicationError.OK;
                }
            }
            else
            {
                response = null;
                // The reference is unknown, for example after a disconnect frame removed it.
                error = communicationError.WrongCommunicationReference;
            }

            return new FDTProfinetIOCommunicationRoot()
            {
                ReadResponse = response,
                fdt_CommunicationError = error.ToCommunicationError()
            };
        }

        private bool ValidateSupportedDevicesAmount(bool considerDeviceToAdd)
        {
            // The limit comes from the PROFINET configuration file and is read on every call.
            var supportedDevices = Extensions.GetConfigurationRoot(Extensions.ProfinetConfigurationFile).MaxSupportedDevices;
            // Example: with a limit of 8 and 8 children, checking a device to add gives 9 > 8 and
            // fails. Validating existing children with 8 passes.
            if (Children.Count + (considerDeviceToAdd ? 1 : 0) <= supportedDevices)
            {
                return true;
            }

            Owner.DtmMessageNotifier.NotifyError("ProfinetDeviceSettings_MaxDevices", supportedDevices);

            return false;
        }
        
        /// <summary>
        /// Raises an error naming the device when its send clock factor is not 32, so callers can
        /// show which child failed.
        /// </summary>
        private bool ValidateSendClockFactor(GenericProfinetDeviceDtm dtm)
        {
            if (IsSendClockFactorEquals32(dtm))
            {
                return true;
            }

            Owner.DtmMessageNotifier.NotifyError("ProfinetDeviceSettings_Cycletime", dtm.DisplayName);

            return false;
        }

        private IValidationResult ValidateStationNameUniqueness(ITopologyNameOfStation stationName, string systemTag)
        {
            if (!StationNameIsUnique(stationName, systemTag))
            {
                IValidationResult validationResult = new ValidationResult(NameMustBeUniqueError);
                return validationResult;
            }
            return ValidationResult.ValidResult;
        }

        /// <summary>
        /// Entries with the given system tag are left out, so an element renamed to its current
        /// name does not collide with itself. The communication DTM's station name is added unless
        /// it is the element being checked.
        /// </summary>
        private bool StationNameIsUnique(ITopologyNameOfStation stationName, string systemTag)
        {
            var stationNames = Children.OfType<GenericProfinetDeviceDtm>()
                .Where(d => d.SystemTag != systemTag)
                .Select(d => d.NameOfStation).ToList();

            if (profinetCommunicationDtm.SystemTag != systemTag)
            {
                // The communication DTM keeps its name as a Punycode string, so it is converted
                // before being compared with the device names.
                stationNames.Add(ProfinetNameOfStation.FromPunycode(profinetCommunicationDtm.StationName));
            }

            // Relies on the Equals implementation of the name type.
            return stationNames.All(n => !n.Equals(stationName));
        }

        /// <summary>
        /// State of one open connection: the scanned device, the connect request and the broker
        /// used for reads.
        /// </summary>
        private class Connection
        {
            public Connection(ProfinetOnlineDeviceInformation onlineDeviceInformation, ConnectRequest request,
                PnioBroker broker)
            {
                OnlineDeviceInformation = onlineDeviceInformation;
                Request = request;
                Broker = broker;
            }

            public PnioBroker Broker { get; }
            public ProfinetOnlineDeviceInformation OnlineDeviceInformation { get; }
            public ConnectRequest Request { get; private set; }
        }
    }
}
