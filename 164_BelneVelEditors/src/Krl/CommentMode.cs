/*
 * Where a comment marker goes, line start or text start; BeginOfLine is the default.
 */
namespace BelneVel.Editors.Krl
{
    public enum CommentMode
    {
        BeginOfLine,
        BeginOfText
    }
}
