namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Custom is zero and the default value.
    /// </summary>
    public enum ModuleType
    {
        Custom = 0,
        Operate = 1,
        System = 2,
        Program = 3,

        /// <summary>
        /// A module of a data file only (the name other callers use); this model types its modules by their path and
        /// gives none this value.
        /// </summary>
        Dat = 4,
        Interrupt = 5,
        SystemModule = System,
        // A sample module of the other version (011).
        Sample = 6,
    }
}
