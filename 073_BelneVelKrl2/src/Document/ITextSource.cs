namespace BelneVel.Krl2.Document
{
    /// <summary>
    /// Read access to a text.
    /// </summary>
    public interface ITextSource
    {
        string Text { get; }
    }
}
