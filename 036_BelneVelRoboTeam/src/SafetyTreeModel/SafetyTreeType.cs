namespace BelneVel.RoboTeam.SafetyTreeModel
{
    /// <summary>
    /// The type of the safety tree.
    /// </summary>
    public enum SafetyTreeType
    {
        /// <summary>
        /// The preset default SafetyTree type.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The special case binary Type.
        /// </summary>
        Binary = 1
    }
}
