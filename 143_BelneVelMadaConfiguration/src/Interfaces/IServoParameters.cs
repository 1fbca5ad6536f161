/*
 * Servo parameters expose only their list of IServoExpression variants.
 */
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Interfaces
{
  public interface IServoParameters : IParameters
  {
    IPropertiesNodeList<IServoExpression> Expressions { get; }
  }
}
