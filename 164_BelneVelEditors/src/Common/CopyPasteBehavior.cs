namespace BelneVel.Editors.Common
{
    /// <summary>
    /// Decides when the copy and paste extensions take part in a clipboard operation.
    /// </summary>
    public enum CopyPasteBehavior
    {
        OnDemand,
        Always,
        Never
    }
}
