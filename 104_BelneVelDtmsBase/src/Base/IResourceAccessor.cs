/*
 * Returns a localized string for a given resource name.
 */
namespace BelneVel.Dtms.Base.Base
{
    public interface IResourceAccessor
    {
        string GetLocalizedString(string resourceName);
    }
}
