/*
 * Named domain object holding one persisted numeric value for an associated kinematic node.
 * IJointsPosition composes a list of these as its Positions.
 */
using System;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.Kinematic
{
    [CLSCompliant(false)]
    public interface IKinematicNodePosition : INamedDomainObject
    {
	    #region Associations
	    [Association()]
	    IKinematicNode KinematicNode { get; set; } 
	    #endregion

        [Persistent()]
        double Value { get; set; }
    }
}
