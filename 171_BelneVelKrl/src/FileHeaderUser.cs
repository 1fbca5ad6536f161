/*
 * Writes the &USER file header line followed by its identifier text.
 */
using System;


namespace BelneVel.Krl
{
    public class FileHeaderUser : FileHeaderStatement
    {
        #region Properties (1)

        public string IdString
        {
            get; set;
        }

        #endregion Properties

        #region Methods (1)

        /// <summary>
        /// KRL representation of this object.
        /// ex. &USER RVO.
        /// </summary>
        /// <returns></returns>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            // IdString is inserted as is, so a null value yields "&USER " with a trailing space.
            return string.Format("&USER {0}", IdString);
        }

        #endregion Methods
    }
}
