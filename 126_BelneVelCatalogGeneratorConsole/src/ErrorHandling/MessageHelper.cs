using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.CatalogGeneratorConsole.ErrorHandling
{
    /// <summary>
    ///     MessageHelper provides utility methods for creating error messages.
    /// </summary>
    public class MessageHelper
    {
        /// <summary>
        ///     The message key prefix.
        /// </summary>
        private const string MessageKeyPrefix = "CatalogGenerator_";

        /// <summary>
        ///     The resources namespace.
        /// </summary>
        private const string ResourcesNamespace = "BelneVel.CatalogGeneratorConsole.Properties.Resources";

        /// <summary>
        ///     The resource man.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        ///     Gets the common resource manager.
        /// </summary>
        public static ResourceManager CommonResourceManager
        {
            // The resource manager is created lazily on first access and then reused; the check is
            // not synchronized, so two threads arriving together may each build one, with the last
            // assignment kept.
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager(ResourcesNamespace, typeof(MessageHelper).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        ///     Creates an info/error object.
        /// </summary>
        /// <param name="exceptionSource">
        ///     The <see cref="ExceptionSource" />.
        /// </param>
        /// <param name="code">
        ///     The result code.
        /// </param>
        /// <param name="args">
        ///     An array of parameter objects.
        /// </param>
        /// <returns>
        ///     The new <see cref="MessageInfo" /> object.
        /// </returns>
        public static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, Enum code, params string[] args)
        {
            return CreateErrorInfo(exceptionSource, code, null, args);
        }

        /// <summary>
        ///     Creates an info/error object.
        /// </summary>
        /// <param name="exceptionSource">
        ///     The <see cref="ExceptionSource" />.
        /// </param>
        /// <param name="code">
        ///     The result code.
        /// </param>
        /// <param name="ex">
        ///     The <see cref="Exception" />.
        /// </param>
        /// <param name="args">
        ///     An array of parameter objects.
        /// </param>
        /// <returns>
        ///     The new <see cref="MessageInfo" /> object.
        /// </returns>
        public static MessageInfo CreateErrorInfo(
            ExceptionSource exceptionSource, 
            Enum code, 
            Exception ex, 
            params string[] args)
        {
            // The key is the prefix, "Error" and the enum member name, so renaming a result code
            // member also requires renaming its resource entry.
            var messageKey = MessageKeyPrefix + "Error" + code;
            // Convert.ToInt32 accepts any enum here, so the numeric code follows the enum's own
            // values, for example -100 for LeastOneCatalogElementNotGenerated.
            var messageInfo = new MessageInfo(exceptionSource, Convert.ToInt32(code))
                             {
                                 MessageKey = messageKey, 
                                 Message = GetMessage(messageKey, code, args), 
                                 MessageResource = ResourcesNamespace, 
                                 MessageArguments = new List<string>(args), 
                                 Sender = typeof(MessageHelper).Assembly.FullName
                             };

            // The full exception text, including the stack trace, is attached only when an
            // exception was passed; callers without one get no "Exception" item.
            if (ex != null)
            {
                messageInfo.ItemList.Add("Exception", ex.ToString());
            }

            return messageInfo;
        }

        /// <summary>
        ///     Creates an info/error object.
        /// </summary>
        /// <param name="exceptionSource">
        ///     The <see cref="ExceptionSource" />.
        /// </param>
        /// <param name="code">
        ///     The result code.
        /// </param>
        /// <param name="args">
        ///     An array of parameter objects.
        /// </param>
        /// <returns>
        ///     The new <see cref="CatalogGeneratorException" /> object.
        /// </returns>
        public static CatalogGeneratorException CreateException(
            ExceptionSource exceptionSource, 
            CatalogGeneratorResult code, 
            params string[] args)
        {
            return new CatalogGeneratorException(CreateErrorInfo(exceptionSource, code, args));
        }

        /// <summary>
        ///     Creates an info/error object.
        /// </summary>
        /// <param name="exceptionSource">
        ///     The <see cref="ExceptionSource" />.
        /// </param>
        /// <param name="code">
        ///     The result code.
        /// </param>
        /// <param name="ex">
        ///     The <see cref="Exception" />.
        /// </param>
        /// <param name="args">
        ///     An array of parameter objects.
        /// </param>
        /// <returns>
        ///     The new <see cref="CatalogGeneratorException" /> object.
        /// </returns>
        public static CatalogGeneratorException CreateException(
            ExceptionSource exceptionSource, 
            CatalogGeneratorResult code,
            Exception ex, 
            params string[] args)
        {
            // The original exception becomes the inner exception as well as being recorded in the
            // message item list.
            return new CatalogGeneratorException(CreateErrorInfo(exceptionSource, code, ex, args), ex);
        }

        /// <summary>
        ///     Creates an info/error object.
        /// </summary>
        /// <param name="exceptionSource">
        ///     The <see cref="ExceptionSource" />.
        /// </param>
        /// <param name="code">
        ///     The result code.
        /// </param>
        /// <param name="args">
        ///     An array of parameter objects.
        /// </param>
        /// <returns>
        ///     The new <see cref="MessageInfo" /> object.
        /// </returns>
        public static MessageInfo CreateMessageInfo(ExceptionSource exceptionSource, MessageCode code, params string[] args)
        {
            // The exception source is not forwarded; info messages always report
            // ExceptionSource.Application.
            return CreateMessageInfo(code, args);
        }

        /// <summary>
        ///     Creates an info/error object.
        /// </summary>
        /// <param name="code">
        ///     The result code.
        /// </param>
        /// <param name="args">
        ///     An array of parameter objects.
        /// </param>
        /// <returns>
        ///     The new <see cref="MessageInfo" /> object.
        /// </returns>
        public static MessageInfo CreateMessageInfo(MessageCode code, params string[] args)
        {
            var messageKey = MessageKeyPrefix + "Info" + code;
            return new MessageInfo(ExceptionSource.Application, (int)code)
                   {
                       MessageKey = messageKey, 
                       Message = GetMessage(messageKey, code, args), 
                       MessageResource = ResourcesNamespace, 
                       MessageArguments = new List<string>(args), 
                       Sender = typeof(MessageHelper).Assembly.FullName
                   };
        }

        /// <summary>
        ///     Gets the formatted message.
        /// </summary>
        /// <param name="key">
        ///     The message key.
        /// </param>
        /// <param name="code">
        ///     The result code.
        /// </param>
        /// <param name="parameter">
        ///     The list of message parameter objects.
        /// </param>
        /// <returns>
        ///     The formatted message.
        /// </returns>
        private static string GetMessage(string key, Enum code, params string[] parameter)
        {
            // Unused placeholders stay as "?P0" to "?P9", so a resource text that references more
            // arguments than were supplied still formats and shows which slot is missing. More
            // than ten arguments make CopyTo throw.
            object[] objParameter = { "?P0", "?P1", "?P2", "?P3", "?P4", "?P5", "?P6", "?P7", "?P8", "?P9" };
            if (parameter != null && parameter.Length > 0)
            {
                parameter.CopyTo(objParameter, 0);
            }

            // A missing resource is looked up with the current UI culture and then falls back to
            // the neutral resources before null is returned.
            string outString = CommonResourceManager.GetString(key);

            // if no message is found return only the enum name.
            if (outString == null)
            {
                // With no resource text, the arguments are dropped and only the member name, for
                // example "ServiceNotFound", is returned.
                return code.ToString();
            }

            // Invariant culture keeps number and date formatting independent of the machine; a
            // resource text with malformed braces throws FormatException.
            return string.Format(CultureInfo.InvariantCulture, outString, objParameter);
        }
    }
}
