/*
 * Exception that carries a JumpErrors value describing why a jump could not be resolved.
 */
using System;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter
{
    public class JumpResolverException : Exception
    {
        public JumpResolverException(JumpErrors jumpError)
        {
            this.JumpError = jumpError;
        }

        public JumpErrors JumpError { get; private set; }
    }
}
