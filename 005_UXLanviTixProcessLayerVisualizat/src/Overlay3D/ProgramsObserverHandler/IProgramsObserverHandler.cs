/*
 * Declares two calls, AddHandlers and RemoveHandlers, for registering and removing handlers.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProgramsObserverHandler
{
    public interface IProgramsObserverHandler
    {
        void AddHandlers();

        void RemoveHandlers();
    }
}
