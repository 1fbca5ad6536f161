/*
 * Exception that carries the MergeResult of a failed merge, so a catch site can inspect it through
 * Result. The public constructors follow the standard Exception ones, with the result added as the
 * last argument.
 */
using System;
using System.Runtime.Serialization;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Contracts
{
    [Serializable]
    public class MergeException : Exception
    {
        private readonly MergeResult result;

        public MergeException(MergeResult result)
        {
            this.result = result;
        }

        public MergeException(string message, MergeResult result)
            : base(message)
        {
            this.result = result;
        }

        public MergeException(string message, Exception innerException, MergeResult result)
            : base(message, innerException)
        {
            this.result = result;
        }

        protected MergeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public MergeResult Result => this.result;
    }
}
