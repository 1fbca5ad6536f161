/*
 * Device data taken from PROFINET IO responses: identity (device ID, type, MAC address, station
 * name), IP address settings, the AR UUID, I&M data and the module IDs found in slots. The
 * ReadData overloads each accept one kind of response block (module diff, AR data, diagnosis, real
 * identification or a set of multiple blocks). Only the diagnosis overload also takes an
 * IGsdmlProxy.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Profinet.Network.DceRpc.Pnio;
using BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse;
using BelneVel.Dtms.Profinet.Xml.Gsdml.Interfaces;

namespace BelneVel.Dtms.Profinet.Interfaces
{
    public interface IPnioResponseData : IDeviceResponseData
    {
        uint[] ModulesIDsInSlots { get; }

        Guid ArUuid { get; }

        uint DeviceId { get; }

        string DeviceType { get; }

        IPAddress Gateway { get; }

        IIdentificationAndMaintenanceData IdentificationAndMaintenanceData { get; }

        PhysicalAddress MacAddress { get; }

        string NameOfMaster { get; }

        ITopologyNameOfStation NameOfStation { get; }

        IPAddress Subnet { get; }

        void ReadData(ModuleDiffBlock data);

        void ReadData(ARData data);

        void ReadData(DiagnosisData data, IGsdmlProxy gsdmlProxy);

        void ReadData(RealIdentificationData data);

        void ReadData(IEnumerable<MultipleBlock> multipleBlocks);
    }
}
