namespace BelneVel.RuntimeTools.EniViewer.Controls
{
    /// <summary>
    /// The folding an <see cref="EniViewerTextEditor"/> offers: none, or the elements of an XML text.
    /// </summary>
    public enum Folding
    {
        None,
        XML,
    }
}
