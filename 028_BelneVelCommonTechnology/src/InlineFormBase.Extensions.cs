namespace BelneVel.Common.Technology
{
    using System.Globalization;

    using BelneVel.Common.Technology.TechHandler2;

    /// <summary>
    ///     Extensions for the InlineFormBase class
    /// </summary>
    public static class Extensions
    {
        #region Methods

        /// <summary>
        ///     Sets the new line cursor was on opening.
        /// </summary>
        /// <param name="parameters">
        ///     Parameters of inline form.
        /// </param>
        /// <param name="lineCursorWasOnOpening">
        ///     Cursor was on opening line.
        /// </param>
        internal static void SetNewLineCursorWasOnOpening(this InlineFormParameters parameters, int lineCursorWasOnOpening)
        {
            // The inline form engine reads the line under this key, so the key text must stay
            // identical.
            const string Key = "Technology.LineCursorWasOnOpening";

            // Overwriting through the indexer avoids the duplicate-key exception Add would throw
            // when the form is reopened with the same parameters.
            if (parameters.ContainsKey(Key))
            {
                parameters[Key] = lineCursorWasOnOpening.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                parameters.Add(Key, lineCursorWasOnOpening.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion
    }
}
