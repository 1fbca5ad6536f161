/*
 * Wraps a failure from the copy or move loops and records the path of the failing item and which
 * operation was running; the original exception becomes the inner exception and its message is
 * reused.
 */
using System;

namespace BelneVel.WorkOnline.FileOperationsUtil
{
    public class FileOperationException : Exception
    {
        public FileOperationException(string filePath, OperationType type, string message, Exception innerException)
            : base(message, innerException)
        {
            FilePath = filePath;
            Type = type;
        }

        public string FilePath
        {
            get; private set;
        }

        public OperationType Type
        {
            get;
            private set;
        }

        public enum OperationType
        {
            Copy,
            Move
        }
    }

    
}
