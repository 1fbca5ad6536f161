namespace BelneVel.Common.OptionPackage
{
    /// <summary>
    /// Abstraction to tasks a log to the output window.
    /// </summary>
    public abstract class LoggingAbstraction
    {
        #region Public member functions

        /// <summary>
        /// This function writes a error message.
        /// </summary>
        /// <param name="key">Key of the error message.</param>
        /// <param name="parameters">Additional parameter like file names etc.</param>
        public abstract void WriteError(string key, params object[] parameters);

        #endregion
    }
}
