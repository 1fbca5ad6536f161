using System;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// WrongContextException for fieldbus configuration.
    /// </summary>
    /// <seealso cref="Exception" />
    public class WrongContextException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WrongContextException" /> class.
        /// </summary>
        /// <param name="message">Exception message</param>
        public WrongContextException(string message) 
            : base(message)
        {
        }
    }
}
