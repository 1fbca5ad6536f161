/*
 * Supplies the EtherCAT topology services: the constructor fills the base TopologyServices slots
 * for name validation, validation tooltips, port and element creation, and port name
 * transformation with EtherCAT implementations.
 */
using BelneVel.Dtms.Base.Topology.Infrastructure;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Device;
using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Port;

namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel
{
    public class EtherCatTopologyServices : TopologyServices
    {
        public EtherCatTopologyServices()
        {
            NameValidator = new EtherCatNameValidator();
            ValidationTooltipService = new EtherCatValidationTooltipService();
            PortFactory = new EtherCatTopologyPortFactory();
            PortNameTransformer = new EtherCatPortNameTransformer();
            ElementFactory = new EtherCatTopologyElementFactory();
        }
    }
}
