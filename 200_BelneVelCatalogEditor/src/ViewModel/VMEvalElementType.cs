namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// The lowercase name is public API; renaming it breaks callers.
    /// </summary>
    public enum axisType : int
    {
        Rotator = 0,
        Translator,
    }
    ;

    /// <summary>
    /// indicate the access as read-only or read-write
    /// </summary>
    public enum AccessTypes : int
    {
        /// <summary>
        /// Zero, which is also the default, means read-only.
        /// </summary>
        ro = 0,


        rw,
    }
    ;

    /// <summary>
    /// identify boundary type of an evaluation possibility
    /// </summary>
    public enum EvalBoundaryTypes : int
    {
        /// <summary>
        /// Off is zero, so an uninitialised value disables the boundary check.
        /// </summary>
        Off = 0,


        Min,


        Max,


        MinMax,
    }
    ;
}
