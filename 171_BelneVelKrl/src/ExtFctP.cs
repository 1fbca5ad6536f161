/*
 * External function declaration with the EXTFCTP prefix, whose return type is kept in step with
 * the underlying Function.
 */
using BelneVel.Krl.Interfaces;
using System;


namespace BelneVel.Krl
{
    public class ExtFctP : ExtBase, IDataTypedItem
    {
        #region Fields (1)

        private DataType type;

        #endregion Fields

        #region Properties (1)

        /// <summary>
        /// Reading prefers Function.Type, so a type set directly on Function shows up here. The
        /// private field is read only when Function is null.
        /// </summary>
        public DataType Type
        {
            get
            {
                return (Function == null) ? type : Function.Type;
            }
            set
            {
                if (Function != null)
                {
                    Function.Type = value;
                }
                type = value;
            }
        }


        #endregion Properties

        #region Methods (1)

        // Protected Methods (1) 

        protected override string GetPrefix(Version version, Serialization.IndentationCounter indentationCounter)
        {
            return string.Format("EXTFCTP {0}", Type.ToKrl(version, indentationCounter));
        }


        #endregion Methods
    }
}
