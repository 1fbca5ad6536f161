/*
 * Describes a TCI invocation through its conformance class, document info, general project data
 * and subsystem list, all read-only, alongside settable flags for setup and communication, the
 * selected node and the wizard mode. The operation counters and the lists of removed proxies and
 * setup-requiring items can only be read through this interface.
 * IncreaseProjectUpdateOperationCount is the only member that takes an item to act on.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The TCI invocation interface: what the calling engineering system asks the FDT connector to do.
    /// </summary>
    public interface IInvocationInterface : IAbstractBaseElement
    {
        IConformanceClass ConformanceClass { get; }
        IDocumentInfo DocumentInfo { get; }
        bool ForceSetupOfCommunicationDtm { get; set; }
        IGeneralTpf General { get; }
        bool InitializeRequiredPathOnly { get; set; }
        int RemoveOperationCount { get; }
        int SelectedPathUpdateOperationCount { get; }
        int CompleteProjectUpdateOperationCount { get; }
        int OverallOperationCount { get; }
        IList<IDtmProxy> RemovedDtmProxies { get; }
        IDtmProxy SelectedNode { get; set; }
        IList<IAbstractItem> AllSetupRequiringItems { get; }
        IList<IAbstractItem> SelectedSetupRequiringItems { get; }
        ISubSystemList SubSystemList { get; }
        IDtmProxy TciCommDtmProxy { get; set; }
        string TpfPath { get; }
        bool UseCommunicationServer { get; set; }
        WizardMode WizardMode { get; set; }
        void IncreaseProjectUpdateOperationCount(IAbstractItem abstractItem);
    }
}
