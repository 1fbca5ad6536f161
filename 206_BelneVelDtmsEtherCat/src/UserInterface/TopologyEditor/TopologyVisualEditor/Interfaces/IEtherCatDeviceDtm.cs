namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    /// <summary>
    /// Marks an EtherCAT slave DTM for the topology editor.
    /// </summary>
    public interface IEtherCatDeviceDtm
    {
    }
}
