namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    /// <summary>
    /// Marks the generic EtherCAT slave DTM for the topology editor.
    /// </summary>
    public interface IGenericEtherCatDeviceDtm
    {
    }
}
