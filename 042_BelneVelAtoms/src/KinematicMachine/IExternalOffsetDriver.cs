/*
 * Named domain object, composed by a kinematic node, for an external offset driver. It holds
 * persisted sidestep settings, a point of interest, a software end barrier, an integer Debug value
 * and a static flag.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.KinematicMachine
{
    public interface IExternalOffsetDriver : INamedDomainObject
    {
        [Composition(CompositionRole.Target)]
        IKinematicNode KinematicNode { get; }

        [Persistent()]
        double SidestepDistance { get; set; }

        [Persistent()]
        Sidestep Sidestep { get; set; }

        [Persistent()]
        PointValues PointOfInterest { get; set; }

        [Persistent()]
        double SoftwareEndBarrier { get; set; }

        [Persistent()]
        int Debug { get; set; }
        /// <summary>
        /// Read-only and not marked Persistent, unlike the settings around it.
        /// </summary>
        [KeepImplementation()]
        int Axis { get; }

        [Persistent()]
        bool IsStatic { get; set; }
    }
}
