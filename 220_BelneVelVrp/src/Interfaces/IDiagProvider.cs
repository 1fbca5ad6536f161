namespace BelneVel.Vrp.Interfaces
{
    /// <summary>
    /// The one method takes no arguments; all its input comes from configuration.
    /// </summary>
    internal interface IDiagProvider
    {
        // Creates diags from values in app config json.
        void CreateDiag();
    }
}
