/*
 * Declares the EtherCAT implementation type of ITopologyPortFactory; it has no members of its own,
 * so it holds no state and adds no behaviour.
 */
using JetBrains.Annotations;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.ConnectionsSynchronizer;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor
{
    public class EtherCatTopologyPortFactory : ITopologyPortFactory
    {
    }
}
