namespace Syritia.Fdt.Container
{
    /// <summary>
    /// How a catalog update ended.
    /// </summary>
    public enum OperationResult
    {
        /// <summary>The update ended without error.</summary>
        Succeeded,

        /// <summary>The update failed.</summary>
        Failed,

        /// <summary>The DTM asked for has no assembly in the program folder.</summary>
        MissingDTMFile
    }
}
