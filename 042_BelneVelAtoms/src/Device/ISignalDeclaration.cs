/*
 * Named, persisted declaration of one signal: its IEC data type, input/output kind, a predefined
 * flag and an address string.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.Atom;

namespace BelneVel.Atoms.Device
{
    public interface ISignalDeclaration : INamedDomainObject
    {
        [Persistent()]
        IecType IecType { get; set; }

        [Persistent()]
        IOType IOType { get; set; }

        [Persistent()]
        bool Predefined { get; set; }

        [Persistent()]
        string Address { get; set; }
    }
}
