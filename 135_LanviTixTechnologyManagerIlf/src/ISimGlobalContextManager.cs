/*
 * Looks up a named UI context; the soft-key provider asks for "CurrentSoftKeyBar".
 */
using Syritia.UIFramework;

namespace LanviTix.TechnologyManager.Ilf
{
    public interface ISimGlobalContextManager
    {
        IContext GetContext(string contextName);
    }
}
