/*
 * Adds no members or logic of its own: the constructor only hands the properties accessor, access
 * rights manager and environment context to NodeParameters, so every lookup comes from that base
 * class.
 */
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.Parameters
{
  /// <summary>
  /// this object represents KCP element MECHST[$DEVICE_NO]
  /// </summary>
  public class KinematicMachineParameters : NodeParameters, IKinematicMachineParameters
  {
    public KinematicMachineParameters(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
      : base(propertiesAccessor, accessRightsManager, context)
    {
    }
  }
}
