/*
 * Writes the &COMMENT file header line with its text.
 */
using System;


namespace BelneVel.Krl
{
    public class FileHeaderComment : FileHeaderStatement
    {
        #region Properties (1)

        public string Comment { get; set; }

        #endregion Properties

        #region Methods (1)

        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            // A null Comment yields "&COMMENT " with a trailing space and no text.
            return string.Format("&COMMENT {0}", Comment);
        }

        #endregion Methods
    }
}
