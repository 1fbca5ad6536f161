namespace BRAVIDOR.KRC.VW.Design.Logging
{
    /// <summary>
    ///     A <see cref="ILogger"/> is used to log VW Design progress.
    /// </summary>
    public interface ILogger
    {
        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether [close after each entry].
        ///     Writes the log file after every call and closes the file. If the file is NOT closed,
        ///     the file
        ///     might remain locked till process shut down.
        /// </summary>
        /// <value>
        ///     <c>true</c> if [close after each entry]; otherwise, <c>false</c>.
        /// </value>
        bool CloseAfterEachEntry { get; set; }

        /// <summary>
        ///     Gets the current indent level.
        /// </summary>
        int IndentLevel { get; }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        ///     Adds the specified error text as line to the log, for example ####Exception####. If called more than once the file
        ///     remains
        ///     locked till destructor is called (e.g. calling “FlashLog”). The error line is preceded by the current date/time.
        ///     <para>Indentation is maintained according to <see cref="IndentLevel"/>.</para>
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="timeStamp">
        ///     The optional time stamp (if a message is written to disk
        ///     immediately).
        /// </param>
        void AddError(string message, bool timeStamp = false);

        /// <summary>
        ///     Adds the a headline to the log.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="timeStamp">
        ///     The optional time stamp (if a message is written to disk
        ///     immediately).
        /// </param>
        void AddHeadline(string text, bool timeStamp = false);

        /// <summary>
        ///     Adds the specified misc. text as line to the log. Multi-line messages are written properly,
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="timeStamp">
        ///     The optional time stamp (if a message is written to disk
        ///     immediately).
        /// </param>
        void AddText(string message, bool timeStamp = false);

        /// <summary>
        ///     Writes the logger contents to disk. Calling this frequently may cause archive latencies.
        /// </summary>
        void FlashLog();

        /// <summary>
        ///     Increases the indent level and adjusts the indent string.
        /// </summary>
        void Indent();

        /// <summary>
        ///     Resets the <see cref="IndentLevel"/> to zero.
        /// </summary>
        void ResetIndent();

        /// <summary>
        ///     Decreases the indent level and adjusts the indent string.
        /// </summary>
        void Unindent();

        #endregion Public Methods and Operators
    }
}
