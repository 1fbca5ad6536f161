/*
 * Two command lookups by type. ICommandProvider can also resolve a command against a given object
 * store, and IUICommandProvider cannot.
 */
namespace BelneVel.AtomsServices.Interfaces
{
    using Syritia.ObjectStore;

    public interface ICommandProvider
    {
        T GetCommand<T>() where T : class, ICommand;

        T GetCommand<T>(IObjectStore objectStore) where T : class, ICommand;
    }

    public interface IUICommandProvider
    {
        T GetCommand<T>() where T : class, ICommand;
    }
}
