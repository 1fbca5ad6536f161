/*
 * Packages handed together to a provisioning job, plus string key/value attributes.
 */
using System.Collections.Generic;

namespace BelneVel.Update.Core
{
    public interface IProvisioningPackageSet
    {
        IReadOnlyList<IProvisioningPackage> Packages { get; }

        IDictionary<string, string> Attributes { get; }
    }
}
