/*
 * Extends the shared port identification with the port's label and name data and a system tag.
 */
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces
{
    public interface IEtherCatPortIdentification : IPortIdentification
    {
        IPortData PortData { get; }

        string SystemTag { get; }
    }
}
