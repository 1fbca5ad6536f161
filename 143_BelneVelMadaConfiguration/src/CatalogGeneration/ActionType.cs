namespace BelneVel.MadaConfiguration.CatalogGeneration
{
    /// <summary>
    /// The action the catalog generation tool performs.
    /// </summary>
    public enum ActionType
    {
        DisplayHelp = 0,
        CreateNewCatalog = 1,
        UpdateExistingCatalog = 2,
        // Names used by the CatalogGenerator code; Help and Version select no build action.
        None = DisplayHelp,
        Help = DisplayHelp,
        Create = CreateNewCatalog,
        Update = UpdateExistingCatalog
    }
}
