/*
 * Exceptions for a failure while loading a C++ module. ModuleLoadException carries the primary
 * failure, and ModuleLoadExceptionHandlerException adds a second exception that was raised while
 * the first was being handled. Both types are serializable. The derived type writes its nested
 * exception under the key NestedException in GetObjectData and reads it back in its
 * deserialization constructor, so the two must use the same key.
 */
using System;
using System.Runtime.Serialization;

namespace g
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        /// <summary>
        /// Message text for a second exception that follows the primary one; the string ends with a
        /// newline.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        /// <summary>
        /// Deserialization constructor required by the serialization pattern; it is protected, so
        /// only the serializer path and subclasses reach it.
        /// </summary>
        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
        public ModuleLoadException(string message) : base(message)
        {
        }
    }
    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholders: {0} is the runtime type, {1} the message, {2} the primary (inner)
        /// exception text and {3} the nested exception text.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        private Exception _nestedException;
        
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the value stored by GetObjectData; the key string must match exactly.
            _nestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
        }
        
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            _nestedException = nestedException;
        }
        
        public Exception NestedException
        {
            get => _nestedException;
            set => _nestedException = value;
        }

        /// <summary>
        /// Missing parts become empty strings. For example, with no inner exception the primary
        /// section is empty, but its start and end markers still appear.
        /// </summary>
        public override string ToString()
        {
            string tempInnerException;
            if (InnerException != null)
            {
                tempInnerException = InnerException.ToString();
            }
            else
            {
                tempInnerException = string.Empty;
            }
            string tempNestedException;
            if (_nestedException != null)
            {
                tempNestedException = _nestedException.ToString();
            }
            else
            {
                tempNestedException = string.Empty;
            }
            // GetType() returns the runtime type, so a subclass shows its own name in {0}.
            return string.Format(formatString, GetType(), Message ?? string.Empty, tempInnerException ?? string.Empty, tempNestedException ?? string.Empty);
        }
        
        /// <summary>
        /// The base call runs first so the standard Exception fields are saved. The nested
        /// exception is then stored typed as Exception, matching the cast used when it is read
        /// back.
        /// </summary>
        [System.Security.SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NestedException", _nestedException, typeof(Exception));
        }
    }
}
