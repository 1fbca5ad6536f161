namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    /// <summary>
    /// In is the default value, so an unset direction reads as In.
    /// </summary>
    public enum SignalDirection
    {
        In,
        Out,
        // Names used by the XML generation.
        Input = In,
        Output = Out,
    }
}
