/*
 * Defines lookup of an action implementation by its interface type, either directly or through a
 * Try form that reports failure.
 */
namespace Landalia.Projector.ActionsCore
{
    public interface IGeneratorActionProvider
    {
        T GetAction<T>()
            where T : class, IGeneratorAction;

        bool TryGetAction<T>(out T action)
            where T : class, IGeneratorAction;
    }
}
