/*
 * Exception that carries the IStatement involved. Its serialization constructor does not restore
 * Statement, so after deserialization it is null.
 */
namespace LanviTix.ProgrammingCore.Transformation
{
    using System;
    using System.Runtime.Serialization;
    using TelveVo.Create3D;

    [Serializable]
    public class UnknownStatementException : Exception
    {
        public UnknownStatementException(IStatement statement)
        {
            Statement = statement;
        }

        public UnknownStatementException(string message, IStatement statement)
            : base(message)
        {
            Statement = statement;
        }

        public UnknownStatementException(string message, Exception innerException, IStatement statement)
            : base(message, innerException)
        {
            Statement = statement;
        }

        protected UnknownStatementException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public IStatement Statement { get; }
    }
}
