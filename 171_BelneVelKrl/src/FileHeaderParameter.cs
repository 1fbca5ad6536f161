using System;


namespace BelneVel.Krl
{
    /// <summary>
    /// Representation for a <code>&PARAM key = value</code> statement. File header parameter.
    /// </summary>
    public class FileHeaderParameter : FileHeaderStatementCommented
    {
        #region Properties (2)

        /// <summary>
        /// Representation for a <code>&PARAM key = value</code> statement. The key.
        /// </summary>
        public string Key
        {
            // Must be non-null when rendering, because ToKrl trims it.
            get; set;
        }

        /// <summary>
        /// Representation for a <code>&PARAM key = value</code> statement. The value.
        /// </summary>
        public string Value
        {
            // Must be non-null when rendering, because ToKrl trims it.
            get; set;
        }

        #endregion Properties

        #region Methods (1)

        /// <summary>
        /// KRL representation of this object.
        /// ex. &PARAM key = value.
        /// </summary>
        /// <returns></returns>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            // Both sides are trimmed, so " a " and " b " give "&PARAM a = b"; a null Key or Value
            // throws.
            return string.Format("&PARAM {0} = {1}", Key.Trim(), Value.Trim());
        }

        #endregion Methods
    }
}
