namespace BelneVel.AtomsServices.Interfaces.Search
{
  /// <summary>
  /// Weighting for search providers, used for Find Dialog for example, depends on the current usage
  /// </summary>
  public enum SearchProviderPriority
  {
    /// <summary>
    /// Not specified
    /// </summary>
    Unspecific = 0,
    /// <summary>
    /// Globally usable e.g. global search tool
    /// </summary>
    GloballyUsable = 100,
    /// <summary>
    /// Usable everywhere within this workspace e.g. Project workspace one search tool
    /// </summary>
    UsableWorkspaceWide = 200,
    /// <summary>
    /// Useable in a specific view with selected object (e.g. robolocs within selected cell project tree view)
    /// </summary>
    UsableWithSelectedObjectInThisWorkspace = 400,
    /// <summary>
    /// Useable for any item in the current selected view (e.g. any robolocs anywhere within the current open file explorer project tree)
    /// </summary>
    UsableInCurrentView = 600,
    /// <summary>
    /// Useable for a selected file within the current open file explorer project tree
    /// </summary>
    UsableInSelectedItemOfCurrentView = 1000,
    /// <summary>
    /// Best fit as soon as available (e.g. for search in whole robot controller or search in current open document)
    /// </summary>
    BestFitWhenAvailable = 2000,
    // Names of the editors' search providers: the current document is the best fit, a selection
    // of several lines outranks it, the search over all open documents outranks both.
    DEFAULT_LOW = BestFitWhenAvailable,
    HIGH = 3000,
    VeryHigh = 4000,
    // Names of the editors adapter's repository searches: all repositories are searched workspace-wide, the
    // repository selected in the explorer within the current view.
    Low = UsableWorkspaceWide,
    Medium = UsableInCurrentView,
  }
}
