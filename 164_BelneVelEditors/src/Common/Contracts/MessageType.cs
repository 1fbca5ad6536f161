/*
 * Message box kinds; Information is an alias sharing the value of Info.
 */
namespace BelneVel.Editors.Common.Contracts
{
    public enum MessageType
    {
        None,
        Error,
        Warning,
        Question,
        Info,
        Information = Info
    }
}
