namespace BelneVel.MadaConfiguration.Database
{
    /// <summary>
    ///     The type of driver.
    /// </summary>
    public enum DriverType
    {
        /// <summary>
        /// Members after Drive are numbered implicitly as 1 and 2, so inserting a member shifts
        /// them.
        /// </summary>
        Drive = 0,
        Supply,
        Io
    }
}
