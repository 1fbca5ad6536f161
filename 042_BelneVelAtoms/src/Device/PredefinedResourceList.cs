using Syritia.ObjectStore.DomainObjects;
using System;

namespace BelneVel.Atoms.Device
{
    /// <summary>
    /// The enum values are implicit and run from 0 for Timers to 10 for ProcessParameters, so
    /// inserting or reordering members shifts every value after them.
    /// </summary>
    public enum PredefinedResourceList
    {
        Timers,
        Counters,
        Flags,
        CycFlags,
        AnalogInputs,
        AnalogOutputs,
        DigitalInputs,
        DigitalOutputs,
        BinaryInputs,
        BinaryOutputs,
        ProcessParameters,
        TimerResourceList = Timers,
        CounterResourceList = Counters,
        FlagResourceList = Flags,
        CycFlagResourceList = CycFlags,
        AnInResourceList = AnalogInputs,
        AnOutResourceList = AnalogOutputs,
        DigitalInputResourceList = DigitalInputs,
        DigitalOutputResourceList = DigitalOutputs,
        BinaryInputResourceList = BinaryInputs,
        BinaryOutputResourceList = BinaryOutputs,
        ProcessParameterResourceList = ProcessParameters,
        DigitalIo = DigitalInputs,
        DigitalIOs = DigitalInputs,
        DigitalInputList = DigitalInputs,
        DigitalOutputList = DigitalOutputs,
        AnalogInputList = AnalogInputs,
        AnalogOutputList = AnalogOutputs,
        IecBinaryInputList = BinaryInputs,
        IecBinaryOutputList = BinaryOutputs,
        InputState = ProcessParameters + 1,
        Signal,
        DigitalInput,
        DigitalOutput,
        AnalogInput,
        AnalogOutput,
        AnaolgOutput,
        Digital_Input,
        Digital_Output,
        Analog_Input,
        Analog_Output,
        // Names used by the scripting API: the cyclic flags, and the controller's PROFINET input/output size.
        CyclicFlags = CycFlags,
        PROFINET_IOSIZE = Analog_Output + 1,
        // Names used by the ProjectMerge code: the controller's lists of inputs and outputs by their names IN and OUT.
        IN,
        OUT,
        // Names used by the ObjectStoreMagic code (105): the controller's digital input and output lists of the robot's signal maps.
        DigitumIn,
        DigitumOut,
    }
}
