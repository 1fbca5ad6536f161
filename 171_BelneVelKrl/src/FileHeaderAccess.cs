/*
 * Writes the &ACCESS file header line followed by its identifier text.
 */
using System;


namespace BelneVel.Krl
{
    public class FileHeaderAccess : FileHeaderStatement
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
        /// ex. &ACCESS RVO.
        /// </summary>
        /// <returns></returns>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            // IdString is inserted as is, so a null value yields "&ACCESS " with a trailing space.
            return string.Format("&ACCESS {0}", IdString);
        }

        #endregion Methods
    }
}
