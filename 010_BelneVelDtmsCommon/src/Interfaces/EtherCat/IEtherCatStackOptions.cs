namespace BelneVel.Dtms.Common.Interfaces.EtherCat
{
    /// <summary>
    /// The EtherCAT driver options of a master or extension bus.
    /// </summary>
    public interface IEtherCatStackOptions
    {
        ushort BusCycleTime { get; }

        ushort TopologyRefreshTime { get; }

        ECatRestartMode RestartMode { get; }
    }
}
