namespace BelneVel.Dtms.Common
{
    using System;

    /// <summary>
    /// The FDT operation phases, as flags so that a function can be offered in several phases.
    /// </summary>
    [Flags]
    public enum OperationPhases
    {
        Unsupported = 0x01,
        Engineering = 0x02,
        Commissioning = 0x04,
        Runtime = 0x08,
        Service = 0x10,
        Identification = 0x20,
        Dependent = 0x40,
        Configuration = 0x80,
        All = 0xFF,
        AllOperationPhases = All,
    }
}
