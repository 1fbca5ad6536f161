namespace BelneVel.Dtms.Profibus
{
    /// <summary>
    /// The PROFIBUS baud rates of the master gateway; each value is the rate code the gateway's
    /// 0xF800 settings object carries (byte 3 of its init command).
    /// </summary>
    public enum BaudrateValue : byte
    {
        Kbps9 = 0,
        Kbps45 = 1,
        Kbps93 = 2,
        Kbps187 = 3,
        Kbps500 = 4,
        Kbps1500 = 6,
        Kbps3000 = 7,
        Kbps6000 = 8,
        Kbps12000 = 9,
    }
}
