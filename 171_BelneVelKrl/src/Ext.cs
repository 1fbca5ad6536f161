/*
 * Supplies the EXT keyword as the prefix that ExtBase.ToKrl writes for an external declaration.
 */
using System;


namespace BelneVel.Krl
{
    public class Ext : ExtBase
    {
        #region Methods (2)

        // Protected Methods (1) 

        protected override string GetPrefix(Version version, Serialization.IndentationCounter indentationCounter)
        {
            return "EXT";
        }

        #endregion Methods
    }
}
