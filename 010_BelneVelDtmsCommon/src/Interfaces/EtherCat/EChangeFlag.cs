using System;

namespace BelneVel.Dtms.Common.Interfaces.EtherCat
{
    /// <summary>
    /// The parts of a slave's EtherCAT configuration that differ between two readings (bits); also
    /// used to select which parts are compared or written. The E-prefixed names are those of the
    /// configuration engine side, the others those of the DTM side; equal values name the same part.
    /// </summary>
    [Flags]
    public enum EChangeFlag
    {
        /// <summary>No part differs.</summary>
        None = 0,

        /// <summary>The general (bus) settings.</summary>
        EtherCatGeneralSettings = 0x1,

        /// <summary>The distributed-clock settings.</summary>
        EtherCatDcSettings = 0x2,

        /// <summary>The modules assigned to the slots.</summary>
        SlotModuleChanged = 0x4,

        /// <summary>The parameters of the assigned modules.</summary>
        ModuleParameters = 0x8,

        /// <summary>The PDOs of the inputs (TxPDO list).</summary>
        TxPdoEntriesChanged = 0x10,

        /// <summary>The process variables of the inputs (TxPDO entries).</summary>
        TxPdoEntryListChanged = 0x20,

        /// <summary>The PDOs of the outputs (RxPDO list).</summary>
        RxPdoEntriesChanged = 0x40,

        /// <summary>The process variables of the outputs (RxPDO entries).</summary>
        RxPdoEntryListChanged = 0x80,

        /// <summary>The PDO assignment.</summary>
        PdoAssignments = 0x100,

        /// <summary>The CoE init commands.</summary>
        CoEInitCmdsChanged = 0x200,

        /// <summary>The AoE init commands.</summary>
        AoEInitCmdsChanged = 0x400,

        /// <summary>The AoE net id.</summary>
        AoeNetIdChanged = 0x800,

        /// <summary>The addressing of the slave.</summary>
        AddressingChanged = 0x1000,

        /// <summary>The sync managers.</summary>
        SyncMsesasagesChanged = 0x2000,

        /// <summary>The name of the slave.</summary>
        NameChanged = 0x4000,

        /// <summary>The mailbox settings.</summary>
        MailboxChanged = 0x8000,

        Unknown = None,
        ENone = None,
        EBus = EtherCatGeneralSettings,
        SettingsChanged = EtherCatGeneralSettings,
        EDc = EtherCatDcSettings,
        DcChanged = EtherCatDcSettings,
        EModules = SlotModuleChanged,
        SlotModulePairsChanged = SlotModuleChanged,
        CHANGE_SLOT_CONFIG = SlotModuleChanged,
        EModuleParameters = ModuleParameters,
        ModulesChanged = ModuleParameters,
        CHANGE_MODULE_CONFIG = ModuleParameters,
        ETxPdoVariables = TxPdoEntriesChanged,
        TxPdoChanged = TxPdoEntriesChanged,
        ETxPdoVariableEntries = TxPdoEntryListChanged,
        TxPdoEntryChanged = TxPdoEntryListChanged,
        ERxPdoVariables = RxPdoEntriesChanged,
        RxPdoChanged = RxPdoEntriesChanged,
        ERxPdoVariableEntries = RxPdoEntryListChanged,
        RxPdoEntryChanged = RxPdoEntryListChanged,
        EPdoAssignments = PdoAssignments,
        ECoeInits = CoEInitCmdsChanged,
        EAoeInits = AoEInitCmdsChanged,
        EAoeNetId = AoeNetIdChanged,
    }
}
