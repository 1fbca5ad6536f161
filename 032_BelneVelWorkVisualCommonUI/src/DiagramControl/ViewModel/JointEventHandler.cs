using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
    /// <summary>
    /// Delegate for events on joints.
    /// </summary>
    /// <param name="joint">The joint on which the event happened.</param>
    public delegate void JointEventHandler(JointModel joint);
}
