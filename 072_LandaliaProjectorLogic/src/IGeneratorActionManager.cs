/*
 * Contract for obtaining an action instance by its interface type.
 */
namespace Landalia.Projector.Logic
{
    using Landalia.Projector.ActionsCore;

    public interface IGeneratorActionManager
    {
        T GetAction<T>()
            where T : class, IGeneratorAction;
    }
}
