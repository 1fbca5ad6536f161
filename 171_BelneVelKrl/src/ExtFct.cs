/*
 * External function declaration whose prefix carries the return type for ExtBase.ToKrl.
 */
using BelneVel.Krl.Interfaces;
using System;


namespace BelneVel.Krl
{
    public class ExtFct : ExtBase, IDataTypedItem
    {
        #region Properties (1)

        public DataType Type { get; set; }

        #endregion Properties

        #region Methods (1)

        // Protected Methods (1) 



        protected override string GetPrefix(Version version, Serialization.IndentationCounter indentationCounter)
        {
            // Type must be set before serializing, because it is dereferenced here.
            return string.Format("EXTFCT {0}", Type.ToKrl(version, indentationCounter));
        }


        #endregion Methods
    }
}
