/*
 * Wraps a call as an expression term. Its KRL text and end column come from the call, and its type
 * is the return type of the function the call resolves to.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class CallTerm : KrlElement, IKrlTerm
    {
        public CallTerm()
        {
        }

        #region IKrlNode Members

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            return Call.ToKrl(version, indentationManager);
        }

        public override int EndColumn
        {
            get
            {
                return Call.EndColumn;
            }
        }

        #endregion IKrlNode Members

        #region IKrlTerm Members

        public KrlElement GetValue()
        {
            return (KrlElement)Call;
        }

        /// <summary>
        /// Yields Unknown when no call is set or the called function cannot be found; otherwise it
        /// yields that function's declared return type.
        /// </summary>
        public DataType GetDataType()
        {
            if (Call == null)
            {
                return DataType.Unknown;
            }

            var calledFunction = Call.GetCalledFunction();

            if (calledFunction == null)
            {
                return DataType.Unknown;
            }

            return calledFunction.ReturnType;
        }

        /// <summary>
        /// The expected type plays no part in the result.
        /// </summary>
        public DataType GetDataType(DataType expectedType)
        {
            return GetDataType();
        }

        #endregion IKrlTerm Members

        public IKrlCall Call { get; internal set; }
    }
}
