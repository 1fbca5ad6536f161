namespace BelneVel.Krl2
{
    /// <summary>
    /// Defines the kinds of changes of the model.
    /// </summary>
    public enum ModelChangedType
    {
        /// <summary>
        /// A module has been added.
        /// </summary>
        ModuleAdded = 0,

        /// <summary>
        /// A module has been removed.
        /// </summary>
        ModuleRemoved = 1,

        /// <summary>
        /// A module has been changed.
        /// </summary>
        ModuleChanged = 2,

        /// <summary>
        /// A part of a module has been removed.
        /// </summary>
        ModulePartRemoved = 3,

        /// <summary>
        /// A module has been renamed.
        /// </summary>
        ModuleRenamed = 4
    }
}
