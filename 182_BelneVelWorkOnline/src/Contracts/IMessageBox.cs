/*
 * Abstracts message-box display, with enums for buttons, results and message types. The bool
 * overloads serve simple notices, and the MessageButton overloads return a MessageResult.
 */
namespace BelneVel.WorkOnline.Contracts
{
    public enum MessageButton
    {
        OK,
        OKCancel,
        YesNoCancel = 3,
        YesNo = 4,
        /// <summary>
        /// Ok is an alias of OK, so both names compare equal.
        /// </summary>
        Ok = OK,
    }

    public enum MessageResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
    }

    public enum MessageType
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Question = 3,
        /// <summary>
        /// Information shares 0 with None, Stop and Critical share 1 with Error, and two more names
        /// share Question's 3, so these cannot be told apart by value.
        /// </summary>
        Information = None,
        Stop = Error,
        YesNoCancel = Question,
        OkCancel = Question,
        // Name of the editors adapter (068) for an error that stops the action.
        Critical = Error
    }

    public interface IMessageBox
    {
        bool Show(string message, string title, MessageType type);
        bool Show(string message, MessageType type);
        MessageResult Show(string message, string title, MessageType type, MessageButton buttons);
        MessageResult Show(string message, string title, MessageType type, MessageButton buttons, string automationId);
    }
}
