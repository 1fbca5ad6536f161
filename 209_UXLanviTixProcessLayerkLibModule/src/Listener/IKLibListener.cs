/*
 * Contract for a listener created for a physics scene. It raises SceneUpdated and supports manual
 * updates and an automatic-update switch.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.Listener
{
    using System;
    using LANDALIA.klib.kkin;

    // ReSharper disable once InconsistentNaming
    public interface IKLibListener
    {
        event EventHandler SceneUpdated;
        void CreateListener(PhysicsScene scene);
        void SetAutoUpdate(bool value);
        void InvokeSceneUpdate();
        void UpdateScene();
    }
}
