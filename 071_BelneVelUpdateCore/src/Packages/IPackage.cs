/*
 * Package identity plus its format, comparable for equality with other IPackage values.
 */
using System;

namespace BelneVel.Update.Core.Packages
{
    public interface IPackage : IPackageIdentifier, IEquatable<IPackage>
    {
        string PackageFormat { get; }
    }
}
