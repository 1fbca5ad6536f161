/*
 * Creates a drive, getting what it needs from the supplied service provider.
 */
using BelneVel.Atoms.KinematicMachine;
using System;

namespace BelneVel.MadaConfig.MadaImport.Interfaces
{
  public interface IDriveCreator
  {
    IDrive CreateDrive(IServiceProvider serviceProvider);
  }
}
