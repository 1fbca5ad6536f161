namespace BelneVel.CoreUtil.Misc
{
    using System;

    /// <summary>
    /// The result of an operation together with the exception that ended it, if any.
    /// </summary>
    public class OperationExecutionResult<T>
    {
        public OperationExecutionResult(T result, Exception exception = null)
        {
            this.Result = result;
            this.Exception = exception;
        }

        public T Result { get; }

        public Exception Exception { get; }
    }
}
