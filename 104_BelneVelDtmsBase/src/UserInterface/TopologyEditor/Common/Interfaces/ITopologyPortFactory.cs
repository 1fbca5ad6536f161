namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// Creates the ports of a topology; each bus type adds the members it needs.
    /// </summary>
    public interface ITopologyPortFactory
    {
    }
}
