namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    /// <summary>
    /// List box entries that mark parts of a logic inline form string.
    /// </summary>
    public enum LogicListBoxItemKeys
    {
        /// <summary>
        /// Force threshold part of an equalizing form.
        /// </summary>
        Kraftschwellwert,

        /// <summary>
        /// Condition part of an equalizing form.
        /// </summary>
        Bedingung
    }
}
