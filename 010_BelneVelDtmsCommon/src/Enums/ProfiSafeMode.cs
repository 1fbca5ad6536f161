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
    }
}
