/*
 * Maps domain objects to path strings, and normalizes or converts path strings.
 */
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.PropertiesRootNotification
{
    public interface IPathResolver
    {
        string GetDomainObjectPath(IDomainObject domainObject);
        string Normalize(string path);
        string ConvertPath(string path);
    }
}
