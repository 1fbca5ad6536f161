/*
 * Contract exposing the shared kLib physics scene and its listener, with display and reset
 * operations.
 */
using UX.LanviTix.ProcessLayer.kLibModules.Listener;
using LANDALIA.klib.kkin;

namespace UX.LanviTix.ProcessLayer.kLibModules.Scene
{
    public interface IKLibScene
    {
        IKLibListener Listener { get; }
        PhysicsScene Scene { get; }

        void ShowDisplay();
        void Reset();
    }
}
