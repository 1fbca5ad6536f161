using System;


namespace BelneVel.Krl
{
    /// <summary>
    /// Representation for a <code>&REL number</code> statement. File header minor revision number.
    /// </summary>
    public class FileHeaderMinorRevision : FileHeaderStatementCommented
    {
        #region Properties (1)

        /// <summary>
        /// Representation for a <code>&REL number</code> statement. The minor revision number.
        /// </summary>
        public uint Value { get; set; }

        #endregion Properties

        #region Methods (1)

        /// <summary>
        /// KRL representation of this object.
        /// ex. &REL 23.
        /// </summary>
        /// <returns></returns>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            // A uint prints with no sign, so "&REL 23" for Value 23.
            return string.Format("&REL {0}", Value);
        }

        #endregion Methods
    }
}
