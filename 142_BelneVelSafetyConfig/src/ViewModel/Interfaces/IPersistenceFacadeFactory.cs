using BelneVel.OnlineServicesFacade;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Factory to facilitate unit testing of concrete classes.
    /// </summary>
    public interface IPersistenceFacadeFactory
    {
        IPersistenceFacade CreatePersistenceFacade();
    }
}
