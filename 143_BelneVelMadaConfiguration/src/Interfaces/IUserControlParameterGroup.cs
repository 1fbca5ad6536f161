/*
 * A named group holding two lists, control parameters and global control parameters; GroupName is
 * writable.
 */
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
  public interface IUserControlParameterGroup
  {
    IPropertiesNodeList<IControlParameter> ControlParameters { get; }
    IPropertiesNodeList<IGlobalControlParameter> GlobalControlParameters { get; }
    string GroupName { get; set; }
  }
}
