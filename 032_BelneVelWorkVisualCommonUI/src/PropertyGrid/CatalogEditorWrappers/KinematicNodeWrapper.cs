/*
 * Wraps a kinematic node for the catalog editor's property grid, adding no members beyond the
 * Wrapper base class.
 */
namespace BelneVel.WorkVisualCommonUI.PropertyGrid.CatalogEditorWrappers
{
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

    public class KinematicNodeWrapper : Wrapper<IKinematicNode>
    {
        public KinematicNodeWrapper(IKinematicNode originalObject) 
            : base(originalObject)
        {
        }
    }
}
