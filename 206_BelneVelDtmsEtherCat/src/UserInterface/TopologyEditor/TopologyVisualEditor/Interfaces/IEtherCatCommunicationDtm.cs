/*
 * Defines the COM-visible contract of an EtherCAT communication DTM: topology lines, clock-master
 * and extension-bus flags, extra device info, user-interface attach and detach events, and
 * notifications when a child is added, changed or removed.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.UserInterface.Common;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Common.Interfaces.EtherCat;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    /// <summary>
    /// Marked ComImport with a fixed GUID, so COM callers bind by that GUID and by member order;
    /// reordering, adding or removing members changes the binary contract.
    /// </summary>
    [ComImport]
    [ComVisible(true)]
    [Guid("BB8D6350-A5FA-40ab-8EF6-AB1E01171CF0")]
    public interface IEtherCatCommunicationDtm : ICommunicationDtmBase, IEtherCatStack, INamedDeviceDtm
    {
        event EventHandler<DtmUserInterfaceEventArgs> UserInterfaceAttached;
        event EventHandler<DtmUserInterfaceEventArgs> UserInterfaceDetached;
        List<TopologyLine> TopologyLines { get; set; }
        bool IsClockMaster { get; set; }
        bool IsExtensionBus { get; }
        List<AdditionalDeviceInfo> AdditionalDeviceInfo { get;set;}

        void OnDtmChildAdded(string channelPath, string childSystemTag);
        void OnDtmChildParameterChanged(string childSystemTag);
        void OnDtmChildRemoved(string channelPath, string childSystemTag);
        void SaveDummyTopologyInfo();
    }
}
