/*
 * Translates DeviceNet-style frames from child DTMs into EtherCAT frames and sends them through
 * the owning gateway DTM. Connect(frame) stores two values for each communication reference: an
 * AoE port (0x1000 plus the child's MAC id) and an object-dictionary offset (the child's position
 * times 0x10). Transact later uses the port for AoE read/write and the offset for SDO upload. It
 * swaps in the gateway's own communication reference and maps the EtherCAT response back.
 * Connect(frame) must come before Transact for a reference, and Connect() or Disconnect(frame)
 * drops the stored values. Adding and removing children is delegated to the gateway.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema;
using BelneVel.Dtms.Common.Xml.LANDALIADeviceNetCommunicationSchema;
using FDTCIPScanIdentSchema = BelneVel.Dtms.Common.Xml.FDTCIPScanIdentSchema;
using FDTEtherCATCommunicationSchema = BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema;
using LANDALIADeviceNetCommunicationSchema = BelneVel.Dtms.Common.Xml.LANDALIADeviceNetCommunicationSchema;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Devicenet
{
    /// <summary>
    /// Implements a very basic communication channel.
    /// This communication channel will use default parameters for ScanIdent requests.
    /// </summary>
    [BusProtocolAttribute(BusProtocols.EtherCat)]
    public class DevicenetCommunicationChannel : CommunicationChannelBase
    {
        /// <summary>
        /// Casts Owner on every access, so an owner of any other type fails with
        /// InvalidCastException.
        /// </summary>
        private EtherCatDevicenetGatewayDtmBase GatewayDtm
        {
            get
            {
                return (EtherCatDevicenetGatewayDtmBase)Owner;
            }
        }

        /// <summary>
        /// The master gateway answers with its CanAddAndRemove flag, and the slave gateway accepts
        /// only when its channel has no child yet.
        /// </summary>
        public override bool CanAdd(Jigfdt.Fdt100.IDtm dtm)
        {
            return GatewayDtm.CanAdd(dtm);
        }

        public override bool CanRemove(Jigfdt.Fdt100.IDtm dtm)
        {
            return GatewayDtm.CanRemove(dtm);
        }

        public override bool CanConnect
        {
            get { return true; }
        }

        public override bool CanDisconnect
        {
            get { return true; }
        }

        public override bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// Scan below completes synchronously with an idle result, so a cancel request always fails
        /// with NotSupportedException.
        /// </summary>
        public override void CancelScan()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clearing both maps means any reference from an earlier session now fails in Transact
        /// with KeyNotFoundException, until it is connected again.
        /// </summary>
        public override void Connect()
        {
            ports.Clear();
            indexes.Clear();
            isConnected = true;
        }

        /// <summary>
        /// Keyed by communication reference and filled by Connect(frame): ports holds the AoE port
        /// and indexes holds the offset added to SDO object indices.
        /// </summary>
        Dictionary<Guid, UInt16> ports = new Dictionary<Guid, UInt16>();
        Dictionary<Guid, UInt16> indexes = new Dictionary<Guid, UInt16>();
        private bool isConnected = false;

        /// <summary>
        /// Returns the position of the tag in ChildrenSystemTags, compared case-insensitively. A
        /// tag that is not found yields 0, the same value as the first child, so it shares that
        /// child's offset. Example: the third child gives 2.
        /// </summary>
        private UInt16 GetIndex(string systemTag)
        {
            var childrenSystemTags = this.ChildrenSystemTags;
            for (UInt16 i = 0; i < childrenSystemTags.Count; i++)
            {
                if (systemTag.Equals(childrenSystemTags[i], StringComparison.InvariantCultureIgnoreCase))
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Returns null when the owner does not come online. A frame of another type fails the
        /// cast, and a reference already registered makes Dictionary.Add throw ArgumentException.
        /// GetCommunicationReference makes a new Guid for each connect request.
        /// </summary>
        public override IXmlSerializable Connect(BusProtocols busProtocol, IXmlSerializable fieldbusFrame, Guid communicationReference)
        {
            if (!this.Owner.WaitUntilOnline())
                return null;

            var request = (LANDALIADeviceNetCommunicationRoot)fieldbusFrame;

            var device = this.GetDtmBySystemTag(request.ConnectRequest.fdt_systemTag);
            var gateway = (EtherCatDevicenetGatewayDtmBase)Owner;
            // Example: MAC id 5 gives port 0x1005.
            ports.Add(communicationReference, (UInt16)(0x1000 + gateway.GetMacId(device)));
            // Example: the child at position 2 gets offset 0x20. The cast to UInt16 keeps only the
            // low 16 bits of the product.
            indexes.Add(communicationReference, (UInt16)(GetIndex(request.ConnectRequest.fdt_systemTag) * 0x10));

            // Echoes the requested node id and returns the reference under which the port and
            // offset were just stored.
            return new LANDALIADeviceNetCommunicationRoot()
            {
                ConnectResponse = new ConnectResponse()
                {
                    communicationReference = communicationReference,
                    fdt_nodeId = request.ConnectRequest.fdt_nodeId,
                }
            };
        }

        public override IXmlSerializable CreateErrorFrame(IXmlSerializable fieldbusFrame)
        {
            return fieldbusFrame.CreateDefaultErrorFrame();
        }

        public override void Disconnect()
        {
            isConnected = false;
        }

        /// <summary>
        /// Dictionary.Remove on a missing key returns false without throwing, so repeating a
        /// disconnect still produces a normal response.
        /// </summary>
        public override IXmlSerializable Disconnect(IXmlSerializable fieldbusFrame)
        {
            var request = (LANDALIADeviceNetCommunicationRoot)fieldbusFrame;
            ports.Remove(request.DisconnectRequest.communicationReference);
            indexes.Remove(request.DisconnectRequest.communicationReference);

            return new LANDALIADeviceNetCommunicationRoot()
            {
                DisconnectResponse = new DisconnectResponse()
                {
                    communicationReference = request.DisconnectRequest.communicationReference,
                    fdt_nodeId = request.DisconnectRequest.fdt_nodeId
                }
            };
        }

        /// <summary>
        /// For a connect request this yields a new Guid on every call.
        /// </summary>
        public override Guid GetCommunicationReference(IXmlSerializable fieldbusFrame)
        {
            return fieldbusFrame.GetCommunicationReference();
        }

        public override IXmlSerializable ParseFieldbusFrame(BusProtocols busProtocol, string fieldbusFrame)
        {
            return LANDALIADeviceNetCommunicationRoot.Parse(fieldbusFrame);
        }

        /// <summary>
        /// Reports the bus category with an idle state and no device entries.
        /// </summary>
        public override IXmlSerializable Scan(BusProtocols busProtocol)
        {
            return new FDTCIPScanIdentRoot()
            {
                ScanIdentifications = new ScanIdentifications()
                {
                    fdt_busCategory = busProtocol.ToGuid(),
                    resultState = FDTCIPScanIdentSchema.resultState.idle,
                }
            };
        }

        /// <summary>
        /// An AoE request wins if both parts are set, and any other request kind throws
        /// NotSupportedException.
        /// </summary>
        public override IXmlSerializable Transact(IXmlSerializable fieldbusFrame)
        {
            var request = (LANDALIADeviceNetCommunicationRoot)fieldbusFrame;
            if (request.AoeReadWriteRequest != null)
                return AoeReadWrite(request.AoeReadWriteRequest);
            if (request.SdoUploadRequest != null)
                return SdoUpload(request.SdoUploadRequest);

            throw new NotSupportedException();
        }

        /// <summary>
        /// The child's reference is replaced by the gateway's reference for the EtherCAT hop. The
        /// child's reference is only used to look up the port, which throws KeyNotFoundException if
        /// that reference was never connected.
        /// </summary>
        private LANDALIADeviceNetCommunicationRoot AoeReadWrite(AoeReadWriteRequest request)
        {
            FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot fdtEtherCATCommunicationRoot = new FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
            {
                AoeReadWriteRequest = new FDTEtherCATCommunicationSchema.AoeReadWriteRequest()
                {
                    communicationReference = ((EtherCatDevicenetGatewayDtmBase)Owner).CommunicationReference,
                    port = ports[request.communicationReference],
                    indexGroup = request.indexGroup,
                    indexOffset = request.indexOffset,
                    fdt_byteLength = request.fdt_byteLength,
                    fdt_CommunicationData = request.fdt_CommunicationData
                }
            };

            FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot response = (FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot)Owner.Transact(fdtEtherCATCommunicationRoot);

            // The error is copied from the inner EtherCAT response to the outer DeviceNet root.
            return new LANDALIADeviceNetCommunicationRoot()
            {
                AoeReadWriteResponse = new BelneVel.Dtms.Common.Xml.LANDALIADeviceNetCommunicationSchema.AoeReadWriteResponse()
                {
                    communicationReference = request.communicationReference,
                    fdt_CommunicationData = response.AoeReadWriteResponse.fdt_CommunicationData,
                },
                fdt_CommunicationError = response.AoeReadWriteResponse.fdt_CommunicationError
            };
        }

        private LANDALIADeviceNetCommunicationRoot SdoUpload(SdoUploadRequest request)
        {
            // Shifts the object index by the child's offset. Example: offset 0x20 and odIndex
            // 0x2000 send 0x2020. The response reports the unshifted request index, so the child
            // never sees the offset.
            FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot fdtEtherCATCommunicationRoot = new FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot()
            {
                SdoUploadRequest = new FDTEtherCATCommunicationSchema.SdoUploadRequest()
                {
                    communicationReference = ((EtherCatDevicenetGatewayDtmBase)Owner).CommunicationReference,
                    fdt_nodeId = request.fdt_nodeId,
                    odIndex = (UInt16)(request.odIndex + indexes[request.communicationReference]),
                    odSubIndex = request.odSubIndex,
                    odSubIndexSpecified = request.odSubIndexSpecified,
                }
            };

            FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot response = (FDTEtherCATCommunicationSchema.FDTEtherCATCommunicationRoot)Owner.Transact(fdtEtherCATCommunicationRoot);

            return new LANDALIADeviceNetCommunicationRoot()
            {
                SdoUploadResponse = new LANDALIADeviceNetCommunicationSchema.SdoUploadResponse()
                {
                    communicationReference = request.communicationReference,
                    fdt_nodeId = response.SdoUploadResponse.fdt_nodeId,
                    odIndex = request.odIndex,
                    odSubIndex = response.SdoUploadResponse.odSubIndex,
                    odSubIndexSpecified = response.SdoUploadResponse.odSubIndexSpecified,
                    fdt_CommunicationData = response.SdoUploadResponse.fdt_CommunicationData,
                },
                fdt_CommunicationError = response.SdoUploadResponse.fdt_CommunicationError
            };
        }

        /// <summary>
        /// For the master gateway this allocates the child's settings entry and a free MAC id.
        /// </summary>
        protected override void OnAddChild(string childsystemTag, Jigfdt.Fdt100.IDtm dtm)
        {
            GatewayDtm.AddChild(childsystemTag);
        }

        protected override void OnRemoveChild(string childsystemTag, Jigfdt.Fdt100.IDtm dtm)
        {
            GatewayDtm.RemoveChild(childsystemTag);
        }
    }
}
