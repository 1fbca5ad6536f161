namespace BelneVel.Editors.Clipboard.Data
{
    /// <summary>
    /// Marks data the editors put on the clipboard themselves, so that pasting it goes through the
    /// editors' own paste handling.
    /// </summary>
    public interface ILandaliaClipboardData
    {
    }
}
