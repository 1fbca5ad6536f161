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
        // Names used by the XML generation: the two sides of an EL6692 bridge, and no special role.
        EL6692Primary = 3,
        EL6692Secondary = 4,
        NoSpeciallyUsedDtm = None,
    }
}
