namespace BelneVel.Dtms.Common.Interfaces.EtherCat
{
    /// <summary>
    /// How the EtherCAT driver restarts the bus after a line break or other error.
    /// </summary>
    public enum ECatRestartMode
    {
        Safe,
        Automatic,
        Manual,
    }
}
