/*
 * Satisfies IJointCreator, but CreateJoint always throws NotSupportedException, so no joint is
 * ever created here.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfig.MadaImport.Interfaces;

namespace BelneVel.MadaConfig.MadaImport.PhysicalObjectCreators
{
    public class KinematicJointCreator : IJointCreator
    {
        public IKinematicJoint CreateJoint(IServiceProvider serviceProvider)
        {
            throw new NotSupportedException();
        }
    }
}
