/*
 * Fills every service slot of the base TopologyServices with its Profinet implementation, so one
 * new instance provides name validation, port naming, tooltips, and the element and port factories
 * together.
 */
using BelneVel.Dtms.Base.Topology.Infrastructure;
using BelneVel.Dtms.Profinet.Infrastructure;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.Common.Infrastructure
{
  public class ProfinetTopologyServices : TopologyServices
  {
    public ProfinetTopologyServices()
    {
      NameValidator = new ProfinetNameValidator();
      PortNameTransformer = new ProfinetPortNameTransformer();
      ValidationTooltipService = new ProfinetValidationTooltipService();
      ElementFactory = new ProfinetTopologyElementFactory();
      PortFactory = new ProfinetTopologyPortFactory();
    }
  }
}
