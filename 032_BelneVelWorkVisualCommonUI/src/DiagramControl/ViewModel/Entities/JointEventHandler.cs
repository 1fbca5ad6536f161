namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities
{
    /// <summary>
    /// delegate for events on joints
    /// </summary>
    /// <param name="sender">origin of joint</param>
    /// <param name="joint">joint which triggered event</param>
    public delegate void JointEventHandler(DataEntityModel sender, JointModel joint);
}
