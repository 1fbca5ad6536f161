using System;
using System.Resources;
using System.Runtime.Serialization;

namespace Syritia.Tool
{
    /// <summary>
    /// The exception that is thrown when a tool fails to compile a project.
    /// </summary>
    [Serializable]
    public sealed class ToolCompilerException : ToolException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCompilerException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public ToolCompilerException(String message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCompilerException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ToolCompilerException(String message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCompilerException"/> class.
        /// </summary>
        public ToolCompilerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolCompilerException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="info" /> is <see langword="null" />.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException"><see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        private ToolCompilerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when a tool can't locate a project.
    /// </summary>
    [Serializable]
    public sealed class ToolProjectNotLoadedException : ToolException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolProjectNotLoadedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public ToolProjectNotLoadedException(String message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolProjectNotLoadedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ToolProjectNotLoadedException(String message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolProjectNotLoadedException"/> class.
        /// </summary>
        public ToolProjectNotLoadedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolProjectNotLoadedException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="info" /> is <see langword="null" />.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException"><see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        private ToolProjectNotLoadedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when a tool fails for a general reason.
    /// </summary>
    [Serializable]
    public sealed class ToolGeneralException : ToolException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolGeneralException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public ToolGeneralException(String message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolGeneralException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ToolGeneralException(String message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolGeneralException"/> class.
        /// </summary>
        public ToolGeneralException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolGeneralException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="info" /> is <see langword="null" />.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException"><see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        private ToolGeneralException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when a tool couldn't be accessed e.g. resource access issues.
    /// </summary>
    [Serializable]
    public sealed class ToolNotAccessibleException : ToolException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolNotAccessibleException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public ToolNotAccessibleException(String message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolNotAccessibleException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ToolNotAccessibleException(String message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolNotAccessibleException"/> class.
        /// </summary>
        public ToolNotAccessibleException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolNotAccessibleException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="info" /> is <see langword="null" />.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException"><see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        private ToolNotAccessibleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when a tool couldn't be started.
    /// </summary>
    [Serializable]
    public sealed class ToolNotStartedException : ToolException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolNotStartedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public ToolNotStartedException(String message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolNotStartedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ToolNotStartedException(String message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolNotStartedException"/> class.
        /// </summary>
        public ToolNotStartedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolNotStartedException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="info" /> is <see langword="null" />.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException"><see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        private ToolNotStartedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The base class for custom exceptions of the tools.
    /// </summary>
    [Serializable]
    public abstract class ToolException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        protected ToolException(String message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        protected ToolException(String message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolException"/> class.
        /// </summary>
        protected ToolException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual information about the source or destination.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="info" /> is <see langword="null" />.</exception>
        /// <exception cref="System.Runtime.Serialization.SerializationException"><see cref="P:System.Exception.HResult" /> is zero (0).</exception>
        protected ToolException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
