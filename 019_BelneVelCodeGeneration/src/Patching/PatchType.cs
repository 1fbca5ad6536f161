namespace BelneVel.CodeGeneration.Patching
{
    /// <summary>
    /// How to patch things
    /// </summary>
    public enum PatchType
    {
        /// <summary>
        /// To replace something
        /// </summary>
        Replace = 0,

        /// <summary>
        /// to remove something
        /// </summary>
        Remove = 1,

        /// <summary>
        /// to add an element
        /// </summary>
        AddElement = 2,

        /// <summary>
        /// to add an attribute
        /// </summary>
        AddAttribute = 3,

        /// <summary>
        /// to insert something
        /// </summary>
        Insert = 4,
    }
}
