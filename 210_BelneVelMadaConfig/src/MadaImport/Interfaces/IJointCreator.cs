/*
 * Creates a kinematic joint, getting what it needs from the supplied service provider.
 */
using BelneVel.Atoms.KinematicMachine;
using System;

namespace BelneVel.MadaConfig.MadaImport.Interfaces
{
  public interface IJointCreator
  {
    IKinematicJoint CreateJoint(IServiceProvider serviceProvider);
  }
}
