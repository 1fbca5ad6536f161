namespace BelneVel.Dtms.Base.Attributes
{
    public enum UnsupportedReason
    {
        /// <summary>
        /// None is 0, the value of an unset field.
        /// </summary>
        None = 0,
        KBus = 1,
        /// <summary>
        /// The file is not supported for a reason the DTM does not name.
        /// </summary>
        Unknown = 2,
    }
}
