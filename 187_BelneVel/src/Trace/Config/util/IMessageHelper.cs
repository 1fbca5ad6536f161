namespace BelneVel.Trace.Config.util
{
    /// <summary>
    /// Sends the trace configuration's info messages to the user.
    /// </summary>
    public interface IMessageHelper
    {
        /// <summary>
        /// Sends an info message; <paramref name="param"/> fills the placeholders of its text.
        /// </summary>
        void SendInfoMessage(Messages message, params string[] param);
    }
}
