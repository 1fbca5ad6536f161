namespace BelneVel.Dtms.Common.Enums
{
    /// <summary>
    /// How a PROFINET device or controller uses PROFIsafe: off, on for inputs, outputs or both, and
    /// the F-address scheme a device's safety telegram uses.
    /// </summary>
    public enum ProfiSafeMode
    {
        None,
        On,
        Input,
        Output,
        Both,
        Profisafe58,
        Profisafe16,
        OnlySafetyTimeAdress58,
        OnlySafetyTimeAdress16,

        Off = None,
        NoProfiSafe = None,
        // Names used by the XML generation: the PROFIsafe modules of the controller's PROFINET device (ring port or
        // single port, with PROFIsafe or F-device only), the I/O split and the Profisafe 2 V2 modes.
        RingPortProfiSafe = 100,
        RingPortFdOnly = 101,
        SingleProfiSafe = 102,
        SingleFdonly = 103,
        IO_2_1 = 104,
        IO_1_2 = 105,
        Profisafe2V2NoDiagnosis = 106,
        Profisafe2V2PdDiagnosisAndPdDiag = 107,
    }
}
