/*
 * Gives one version string of a dependency, with a persisted flag for whether it is supported.
 */
namespace BelneVel.Atoms.Device
{
    using System;
    using Syritia.ObjectStore.DomainObjects;

    public interface IDependencyVersion : IDomainObject
    {
        [Persistent]
        bool IsSupported { get; set; }

        [Persistent]
        string Version { get; set; }
    }
}
