/*
 * Declares the full contract of a DTM object. It merges the FDT DTM, channel, parameter,
 * diagnosis, information and documentation interfaces with the FDT communication and event
 * callbacks, COM stream persistence and the local controller data and resource interfaces into one
 * type. It adds members for state, culture, notifiers, channels, parameters, images and the remote
 * controller. Its methods fall into groups: requesting, waiting for and releasing parameter
 * access; suspending and resuming notifications; starting, cancelling and completing actions;
 * building connect and disconnect requests and checking frames; and attaching and detaching user
 * interfaces.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using Syritia.Fdt.Container;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.EventArgs;
using BelneVel.Dtms.Base.Interfaces;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Interfaces.Common;
using BelneVel.Dtms.Common.Xml.DTMParameterSchema;
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;

namespace BelneVel.Dtms.Base.Base
{
    public interface IDtmBase : IControllerData, IResourceAccessor, IDtm, IDtm2, IDtmActiveXInformation, IDtmChannel, IDtmDocumentation, IDtmDiagnosis, IDtmInformation, IDtmInformation2, IDtmOnlineDiagnosis, IDtmParameter, IDtmSingleInstanceDataAccess, IFdtCommunicationEvents, IFdtCommunicationEvents2, IFdtEvents, UCOMIPersistStreamInit, UCOMIPersist
    {
        IDtm ParentDtm { get; }

        IDtmProxy DtmProxy { get; set; }

        DtmStates CurrentState { get; set; }

        CultureInfo CurrentCulture { get; }

        IFunctionCollection Functions { get; }

        DtmMessageNotifier DtmMessageNotifier { get; }

        ReadOnlyCollection<ICommunicationChannelBase> CommunicationChannels { get; }

        IFdtCommunication Communication { get; set; }

        OnlineStateChangedNotifier OnlineStateChangedNotifier { get; }

        INotifier PreparedToReleaseCommunication { get; }

        Guid CurrentProtocolId { get; }

        string SystemTag { get; }

        UserLevels UserLevel { get; }

        bool PrivateDialogEnabled { get; }

        IFdtContainer Container { get; }

        string AssemblyCompany { get; }

        bool NotificationsSuppressed { get; }

        /// <summary>
        /// Log is the only member of this interface marked with DtmPersistency.
        /// </summary>
        [DtmPersistency]
        string Log { get; set; }

        string UserName { get; }

        INotifier SaveRequest { get; }

        DeviceDescription DeviceDescription { get; }

        DTMParameterRoot Parameters { get; set; }

        Image DeviceImage { get; }

        Image TopologyImage { get; }

        CloseActiveXControlNotifier CloseActiveXControlNotifier { get; set; }

        ApplicationClosedNotifier ApplicationClosedNotifier { get; }

        bool ParametersAreDirty { get; set; }

        ScanResponseNotifier ScanResponseNotifier { get; set; }

        INotifier ParameterChanged { get; }

        ReadOnlyCollection<IIoChannelBase> IoChannels { get; }

        UserDefinedBus UserDefinedBus { get; set; }

        /// <summary>
        /// The IP address of the controller the DTM connects to.
        /// </summary>
        System.Net.IPAddress RemoteIp { get; set; }

        /// <summary>
        /// Channels is the concrete ChannelCollection; CommunicationChannels and IoChannels are
        /// typed read-only lists beside it.
        /// </summary>
        ChannelCollection Channels { get; }

        Version ControllerVersion { get; }

        event EventHandler StateChanged;

        DialogResult MessageBox(string textResource, string titleResource, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, params object[] parameters);

        void ActionCompleted(IAction action);

        /// <summary>
        /// CreateConnectRequest and CreateDisconnectRequest take nothing and return a frame.
        /// Connected and Disconnected each take a frame and return a bool. ParseFieldbusFrame turns
        /// a string into a frame.
        /// </summary>
        IXmlSerializable CreateDisconnectRequest();

        IXmlSerializable ParseFieldbusFrame(string fieldbusFrame);

        bool Disconnected(IXmlSerializable fieldbusFrame);

        bool Connected(IXmlSerializable fieldbusFrame);

        IXmlSerializable CreateConnectRequest();

        void FireTransacted(Guid invocationId, IXmlSerializable fieldbusFrame);

        /// <summary>
        /// WaitForParameterAccess returns nothing. RequestParameterAccess returns a bool.
        /// ReleaseParameterAccess is told whether the parameters were changed.
        /// </summary>
        void WaitForParameterAccess();

        bool ReleaseParameterAccess(bool parametersHaveChanged);

        event EventHandler PrivateDialogEnabledChanged;

        void ForceToResumeNotifications();

        void SuspendNotifications();

        void ResumeNotifications();

        bool StartAction(IAction action);

        event EventHandler FireCachedEvents;

        event EventHandler ContainerChanged;

        /// <summary>
        /// GetLocalizedString below adds a system tag to the one-argument lookup inherited from
        /// IResourceAccessor. GetNeutralString takes only a resource name.
        /// </summary>
        string GetNeutralString(string resourceName);

        bool Initialize(DtmDeviceType deviceType);

        event EventHandler<DtmEventArgs> ChildParameterChanged;

        event EventHandler<CultureInfoEventArgs> CultureChanged;

        void OnUserInterfaceAttached(DtmUserInterfaceBase userInterface);

        bool RequestParameterAccess();

        void OnUserInterfaceDetached(DtmUserInterfaceBase userInterface);

        bool CancelAction(Guid invokeId, Type type);

        string GetLocalizedString(string systemTag, string resourceName);

        void OnConnectionLost();

        IXmlSerializable Transact(IXmlSerializable request);
    }
}
