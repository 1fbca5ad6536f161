/*
 * Contract for refreshing the user interface of the collision-list optimization properties.
 */
namespace UX.LanviTix.ProcessLayer.kLibModules.OptimizeCollisionList
{
    internal interface IKLibOptimizeCollisionListPropertyProvider
    {
        void UpdateUi();
    }
}
