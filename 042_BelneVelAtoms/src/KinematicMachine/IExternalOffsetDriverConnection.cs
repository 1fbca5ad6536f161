/*
 * Domain object connection that carries one persisted offset value between the objects it
 * connects.
 */
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.Atoms.KinematicMachine
{
    public interface IExternalOffsetDriverConnection: IDomainObjectConnection
    {
        [Persistent()]
        double Offset { get; set; }
    }
}
