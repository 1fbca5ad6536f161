using System;

namespace BelneVel.Editors.Common.ContextActions
{
    /// <summary>
    /// A context action could not be carried out; its message is shown to the user at the caret.
    /// </summary>
    [Serializable]
    public class ContextActionException : Exception
    {
        public ContextActionException()
        {
        }

        public ContextActionException(string message)
            : base(message)
        {
        }

        public ContextActionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
