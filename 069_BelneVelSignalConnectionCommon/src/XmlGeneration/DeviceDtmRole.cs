namespace BelneVel.SignalConnection.Common.XmlGeneration
{
    /// <summary>
    /// None is the default value, so an unset role reads as None.
    /// </summary>
    public enum DeviceDtmRole
    {
        None,
        Primary,
        Secondary,
    }
}
