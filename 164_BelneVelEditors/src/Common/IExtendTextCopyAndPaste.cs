/*
 * Hook that receives copied text and returns the text to use when pasting.
 */
namespace BelneVel.Editors.Common
{
    public interface IExtendTextCopyAndPaste
    {
        void TextCopy(string text);

        string TextPaste(string text);
    }
}
