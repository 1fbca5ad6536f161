namespace BelneVel.Editors.Common
{
    /// <summary>
    /// Decides when the copy and paste extensions take part in a clipboard operation.
    /// </summary>
    public enum CopyPasteBehavior
    {
        OnDemand,
        Always,
        Never,

        /// <summary>
        /// The other version's name of <see cref="OnDemand"/> (its stored editor options default to it,
        /// as <see cref="EditorOptions"/> default to OnDemand): the extensions take part when the user asks.
        /// </summary>
        Explicit = OnDemand
    }
}
