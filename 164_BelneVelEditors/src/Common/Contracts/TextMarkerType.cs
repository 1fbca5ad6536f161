/*
 * Visual styles a text marker can use, with None as the default.
 */
namespace BelneVel.Editors.Common.Contracts
{
    public enum TextMarkerType
    {
        None,
        SquigglyUnderline,
        DottedUnderlined,
        TransparentText,
        RedBoldText
    }
}
