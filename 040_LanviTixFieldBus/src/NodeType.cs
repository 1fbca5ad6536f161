/*
 * Kinds of nodes in the field bus trees, from buses and devices to Krc IO, adapters, sim signals
 * and timer nodes; the alias names at the end reuse existing values.
 */
namespace LanviTix.FieldBus
{
    public enum NodeType
    {
        /// <summary>
        /// Members are numbered by position from 0, so inserting one shifts every later value.
        /// </summary>
        None,
        Behaviors,
        KrcIoAdapter,
        GenericInputDigital,
        GenericOutputDigital,
        Krc_Input_Digital,
        Krc_Output_Digital,
        Krc_Input_Analog,
        Krc_Output_Analog,
        EtherCatControllerBus,
        EtherCatExtensionBus,
        EtherCatSystemBus,
        Profinet,
        EtherNetIp,
        EtherCatDevice,
        ProfinetDevice,
        SimSignal,
        ExternalSignal,
        Variable,
        WoVComponent,
        SimComponent,
        KrcVariablesAdapter,
        MPSignalAdapter,
        FdtSignalAdapter,
        KrcIo,
        MainSim,
        SetTimerSim,
        ResetTimerSim,
        TimerActiveSim,
        TimerFinishedSim,
        // Names of the WorkVisual fieldbus integration (120) for the same nodes.
        Unknown = None,
        InputDigitalIO = Krc_Input_Digital,
        OutputDigitalIO = Krc_Output_Digital,
        InputAnalogIO = Krc_Input_Analog,
        OutputAnalogIO = Krc_Output_Analog,
        /// <summary>
        /// Aliases share their target's value, so InputDigitalIO, GObjDigitalInput and
        /// Krc_Input_Digital compare equal and ToString may return any of those names.
        /// </summary>
        GObjDigitalInput = Krc_Input_Digital,
        GObjDigitalOutput = Krc_Output_Digital,
        /// <summary>
        /// KrcVariables equals Variable, while KrcVariable equals KrcVariablesAdapter.
        /// </summary>
        KrcVariables = Variable,
        KrcVariable = KrcVariablesAdapter,
        KrcBitWordCollectionNode = KrcIoAdapter,
        MpSignalAdapter = MPSignalAdapter,
        Fdt = FdtSignalAdapter
    }
}
