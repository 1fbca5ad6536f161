using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    /// <summary>
    /// Builds the full names of EtherCAT ports ("[station]:port").
    /// </summary>
    public interface IEtherCatPortNameTransformer : IPortNameTransformer
    {
    }
}
