/*
 * Supplies the EXTP keyword as the prefix that ExtBase.ToKrl writes for an external declaration.
 */
using System;


namespace BelneVel.Krl
{
    public class ExtP : ExtBase
    {
        #region Methods (1)

        // Protected Methods (1) 

        protected override string GetPrefix(Version version, Serialization.IndentationCounter indentationCounter)
        {
            return "EXTP";
        }

        #endregion Methods
    }
}
