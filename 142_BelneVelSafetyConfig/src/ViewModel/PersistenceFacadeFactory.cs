/*
 * Each call to CreatePersistenceFacade returns a new PersistenceFacade, which serves the factory
 * interface.
 */
namespace BelneVel.SafetyConfig.ViewModel
{
    using BelneVel.OnlineServicesFacade;

    public class PersistenceFacadeFactory : Interfaces.IPersistenceFacadeFactory
    {
        public IPersistenceFacade CreatePersistenceFacade()
        {
            return new PersistenceFacade();
        }
    }
}
