namespace BelneVel.Common.LogicalDisplays
{
    /// <summary>
    /// A display element showing a caption.
    /// </summary>
    public interface IHasCaption
    {
        string Caption { get; set; }
    }
}
