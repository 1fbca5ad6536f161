namespace BelneVel.WorkVisualCommonUI.PropertyGrid.WorkVisualWrappers
{
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;

    /// <summary>
    /// Exposes a kinematic node to the grid with only the base wrapper's properties.
    /// </summary>
    public class KinematicNodeWrapper : Wrapper<IKinematicNode>
    {
        public KinematicNodeWrapper(IKinematicNode originalObject) 
            : base(originalObject)
        {
        }
    }
}
