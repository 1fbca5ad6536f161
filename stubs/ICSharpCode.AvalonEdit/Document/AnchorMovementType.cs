// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>Where an anchor goes when text is inserted at its offset.</summary>
    public enum AnchorMovementType
    {
        Default,
        BeforeInsertion,
        AfterInsertion
    }
}
