/*
 * Contract for components that create access-rights providers from a list of requested names.
 */
using System.Collections.Generic;

namespace BelneVel.AtomsServices.AccessRights.Implementation
{
    public interface IAccessRightsProviderFactory
    {
        ICollection<IAccessRightsProvider> GetProviders(IList<string> providerNames);
    }
}
