/*
 * Severity levels for insight messages, with None as the default zero value.
 */
namespace BelneVel.Editors.Common.Common
{
    public enum InsightMessageType
    {
        None,
        Info,
        Warning,
        Error
    }
}
