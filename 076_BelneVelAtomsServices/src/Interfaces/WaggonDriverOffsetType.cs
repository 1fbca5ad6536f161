namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// Undefined is 0, so an unset offset type reads as Undefined.
    /// </summary>
    public enum WaggonDriverOffsetType
    {
        Undefined,
        Input,
        Output,
        // Names used by the MadaConfiguration code.
        None = Undefined,
        // Names used by the XML generation, whose offsets are of inputs or outputs (Unkonwn as spelt there).
        AnalogInput = Input,
        AnalogOutput = Output,
        Unkonwn = Undefined,
    }
}
