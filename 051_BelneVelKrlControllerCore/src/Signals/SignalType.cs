/*
 * Signal kinds. Input, In and InBinary alias DigitalInput, while Output, Out, BinaryOutput and
 * OutBinary alias DigitalOutput.
 */
namespace BelneVel.KrlController.Core.Signals
{
    public enum SignalType
    {
        Unknown,
        DigitalInput,
        DigitalOutput,

        Input = DigitalInput,
        Output = DigitalOutput,
        In = DigitalInput,
        Out = DigitalOutput,

        BinaryOutput = DigitalOutput,
        InBinary = DigitalInput,
        OutBinary = DigitalOutput
    }
}
