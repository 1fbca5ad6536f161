namespace BelneVel.Dtms.Base.Attributes
{
    public enum UnsupportedReason
    {
        /// <summary>
        /// None is 0, the value of an unset field.
        /// </summary>
        None = 0,
        KBus = 1,
    }
}
