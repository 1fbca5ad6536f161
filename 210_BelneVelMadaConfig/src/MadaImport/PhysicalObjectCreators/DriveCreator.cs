/*
 * Satisfies IDriveCreator, but CreateDrive always throws NotSupportedException, so no drive is
 * ever created here.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.MadaImport.Interfaces;

namespace BelneVel.MadaConfig.MadaImport.PhysicalObjectCreators
{
    public class DriveCreator : IDriveCreator
    {
        public IDrive CreateDrive(IServiceProvider serviceProvider)
        {
            throw new NotSupportedException();
        }
    }
}
