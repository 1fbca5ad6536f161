using BelneVel.OnlineServicesFacade;

namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    /// <summary>
    /// This exception is thrown when an error occurs while scripting with online controllers.
    /// </summary>
    /// <seealso cref="ScriptException" />
    public class OnlineScriptingException : ScriptException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineScriptingException" /> class.
        /// </summary>
        /// <param name="onlineServiceFaultException">The online service fault exception.</param>
        public OnlineScriptingException(OnlineServiceFaultException onlineServiceFaultException) : base(onlineServiceFaultException.Message, onlineServiceFaultException)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineScriptingException" /> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="onlineServiceFaultException">The online service fault exception.</param>
        public OnlineScriptingException(string message, OnlineServiceFaultException onlineServiceFaultException) : base(message, onlineServiceFaultException)
        {
        }
    }
}
