using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Syritia.Components;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Properties;

namespace BelneVel.KrcOnline
{
    /// <summary>
    /// ErrorHandler providing error message construction for the 
    /// krconline AddOn package
    /// </summary>
    internal class ErrorHelper
    {
        /// <summary>
        /// Gets or sets the site.
        /// </summary>
        /// <value>The site.</value>
        internal static ISite Site { get; set; }

        /// <summary>
        /// Creates the error information.
        /// </summary>
        /// <param name="exceptionSource">The exception source.</param>
        /// <param name="code">The code.</param>
        /// <param name="target">The target.</param>
        /// <param name="ex">The exception.</param>
        /// <param name="args">Error message arguments</param>
        /// <returns></returns>
        public static MessageInfo CreateErrorInfo( ExceptionSource exceptionSource, ErrorCode code,
            DeviceInfo target, Exception ex, params string[] args )
        {
            MessageInfo messageInfo = new MessageInfo(
                exceptionSource, ( int )code )
            {
                Message = GetTranslatedErrorMessage( code, args ),
                MessageKey = GetResourceKey( code ),
                MessageResource = "BelneVel.KrcOnline.Common",
                MessageArguments = new List<string>( args ),
                Sender = typeof( ErrorHelper ).Assembly.FullName
            };
            // Message was already formatted above from args alone. The "host (address)" text
            // appended here only reaches MessageArguments, at index args.Length. It appears in
            // text only when the message is rebuilt from MessageInfo, as in
            // GetTranslatedErrorMessage(MessageInfo).
            FullDeviceInfo fdev = target as FullDeviceInfo;
            if( fdev != null )
            {
                // Only a FullDeviceInfo carries host and address. A plain DeviceInfo contributes
                // just its Id below.
                messageInfo.MessageArguments.Add( fdev.HostName + " (" + fdev.BaseAddress + ")" );
            }
            if( ex != null )
            {
                // The full ToString of the exception is kept, including stack trace and inner
                // exceptions.
                messageInfo.ItemList.Add( "Exception", ex.ToString() );
            }
            if( target != null )
            {
                // The device Id is recorded for any target, including one that is not a
                // FullDeviceInfo.
                messageInfo.ItemList.Add( "TargetDeviceID", target.Id );
            }
            return messageInfo;
        }

        /// <summary>
        /// Creates the exception.
        /// </summary>
        /// <param name="exceptionSource">The exception source.</param>
        /// <param name="code">The code.</param>
        /// <param name="target">The target.</param>
        /// <param name="args">Additional error message arguments.</param>
        /// <returns></returns>
        public static DeploymentException CreateException( ExceptionSource exceptionSource,
            ErrorCode code, FullDeviceInfo target, params string[] args )
        {
            // A null inner exception means CreateErrorInfo adds no "Exception" item.
            return CreateException( exceptionSource, code, target, null, args );
        }

        /// <summary>
        /// Creates the exception.
        /// </summary>
        /// <param name="exceptionSource">The exception source.</param>
        /// <param name="code">The code.</param>
        /// <param name="target">The target.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="args">Additional error message arguments.</param>
        /// <returns></returns>
        public static DeploymentException CreateException( ExceptionSource exceptionSource,
            ErrorCode code, FullDeviceInfo target, Exception innerException,
            params string[] args )
        {
            // The exception carries the MessageInfo whose Message was formatted from args only.
            DeploymentException deploymentException = new DeploymentException(
                CreateErrorInfo( exceptionSource, code, target, innerException, args ) );
            return deploymentException;
        }

        /// <summary>
        /// Gets the ResourceKey for the defined error code.
        /// </summary>
        /// <param name="code">The Error code.</param>
        /// <returns>the resource key</returns>
        public static string GetResourceKey( ErrorCode code )
        {
            // The enum member name is appended, e.g. a member Foo gives "KrcOnline.ErrorFoo". A
            // value with no defined member appends its number instead.
            return String.Concat( "KrcOnline.Error", code );
        }

        /// <summary>
        /// Gets the ResourceKey for the defined info code.
        /// </summary>
        /// <param name="code">The info code.</param>
        /// <returns>the resource key</returns>
        public static string GetResourceKey( InfoCode code )
        {
            // Same scheme as the error key, with the "KrcOnline.Info" prefix.
            return String.Concat( "KrcOnline.Info", code );
        }

        /// <summary>
        /// Gets the localized string that holds the error message from a defined message info object.
        /// </summary>
        /// <param name="messageInfo">The message info.</param>
        /// <returns>the localized message</returns>
        static internal string GetTranslatedErrorMessage( MessageInfo messageInfo )
        {
            if( messageInfo == null )
            {
                throw new ArgumentNullException( "messageInfo" );
            }
            // Site must be assigned before any translation call, otherwise this throws
            // NullReferenceException.
            ICommonResourceService2 resourceService = ( ICommonResourceService2 )Site.GetService( typeof( ICommonResourceService2 ) );
            string message;
            // Without a key there is nothing to look up, so the stored text is returned as is and
            // its arguments are not applied again.
            if( String.IsNullOrEmpty( messageInfo.MessageKey ) )
            {
                message = messageInfo.Message;
            }
            else
            {
                // Retrieve the localized message string
                message = String.IsNullOrEmpty( messageInfo.MessageResource ) ? resourceService.GetString( messageInfo.MessageKey )
                                      : resourceService.GetString( String.Format( "{0}@{1}", messageInfo.MessageKey, messageInfo.MessageResource ) );
                // Formatting is skipped when there are no arguments, so literal braces in such a
                // message never reach string.Format.
                if( messageInfo.MessageArguments != null && messageInfo.MessageArguments.Count > 0 )
                {
                    message = FormatMessage( message, messageInfo.MessageArguments.ToArray() );
                }
            }
            return message;
        }

        /// <summary>
        /// Gets the localized string that holds the error message from the defined exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns>the localized message</returns>
        static internal string GetTranslatedErrorMessage( LocalizableException ex )
        {
            if( ex == null )
            {
                throw new ArgumentNullException( "ex" );
            }
            // ex.Error is passed on; a null Error makes the called overload throw
            // ArgumentNullException for "messageInfo".
            return GetTranslatedErrorMessage( ex.Error );
        }

        /// <summary>
        /// Gets the localized progress message corresponding to the defined progress key.
        /// </summary>
        /// <param name="progressKey">The progress key.</param>
        /// <param name="progressParameter">The progress parameter.</param>
        /// <returns>the localized message</returns>
        static internal string GetTranslatedProgressMessage( ProgressKey progressKey,
            string[] progressParameter )
        {
            // The enum name is the fallback result when no resource exists or formatting fails, so
            // a progress message is always returned and this method never throws.
            string ret = progressKey.ToString();

            // ResourceManager.GetString returns null for a missing key, which keeps the fallback.
            string localizedMessage = Resources.ResourceManager.GetString( ret );
            try
            {
                if( localizedMessage != null )
                {
                    ret = FormatMessage( localizedMessage, progressParameter );
                }
            }
            catch( Exception ex )
            {
                // A bad template or too many parameters is only logged, so progress reporting is
                // not interrupted.
                var logger = new DebugLogger( "BelneVel.Online", 0,
                    TraceEventType.Error, "KrcOnline", -1 );
                logger.WriteException( ex );
            }

            return ret;
        }

        /// <summary>
        /// Formats the string.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns>the formated string</returns>
        static private string FormatMessage(string format, string[] parameter)
        {
            // Create an array of objects for the message parameters
            object[] messageObject = new object[]
            {
                "?P?0", "?P?1", "?P?2", "?P?3", "?P?4",
                "?P?5", "?P?6", "?P?7", "?P?8", "?P?9",
            };

            if (parameter != null && parameter.Length > 0)
            {
                // Copy all strings of context into the string array for the message parameters
                parameter.CopyTo(messageObject, 0);
            }

            // Format the error message manipulated by the error context information
            return string.Format(format, messageObject);
        }

        /// <summary>
        /// Resolves the localized semantics of a given error code.
        /// </summary>
        /// <param name="code">The error code.</param>
        /// <param name="parameter">The user-defined parameter.</param>
        /// <returns>a symbolic name together with an optional description</returns>
        static private string GetTranslatedErrorMessage(ErrorCode code, params string[] parameter)
        {
            ICommonResourceService2 resourceService = (ICommonResourceService2)Site.GetService(typeof(ICommonResourceService2));
            // The resource name is fixed here, so this lookup always uses the Common resource set
            // regardless of any MessageInfo.
            string messageFormat = resourceService.GetString(string.Format("{0}@BelneVel.KrcOnline.Common", GetResourceKey(code)));
            // FormatMessage caps the parameters at ten, like every other caller.
            return FormatMessage(messageFormat, parameter);
        }
    }
}
