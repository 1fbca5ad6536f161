/*
 * Turns exceptions raised by online service calls into OnlineServiceFaultException, or
 * InvalidCredentialsException for bad credentials. Each exception becomes a MessageInfo holding an
 * error code, a localized message, the target device ID and the exception text. Handle checks the
 * exception type in a fixed order and chooses an ErrorCode. CreateErrorInfo builds the
 * MessageInfo, and GetErrorMessage fills its message from the shared resource table.
 * GetOnlineServiceFaultException then adds the host and address and picks the exception type. Any
 * exception type that is not recognized yields null rather than a wrapped exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.ServiceModel.Security;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Security;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade.Implementation
{
    internal static class ExceptionHandler
    {
        /// <summary>
        /// Created on the first read of CommonResourceManager and reused after that.
        /// </summary>
        private static ResourceManager resourceMan;

        public static ResourceManager CommonResourceManager
        {
            get
            {
                // The resource table is looked up in the assembly that defines IDeviceInfoService,
                // under the same base name that CreateErrorInfo writes into MessageResource.
                return resourceMan ?? (resourceMan = new ResourceManager(
                                           "BelneVel.Contracts.OnlineServices.Common", typeof(IDeviceInfoService).Assembly));
            }
        }

        public static OnlineServiceFaultException Handle(Exception ex, DeviceInfo target)
        {
            return Handle(ex, target, null);
        }

        public static OnlineServiceFaultException Handle(Exception ex, DeviceInfo target, string serviceName)
        {
            // An exception that has already been converted is returned unchanged, so calling
            // Handle twice on the same exception has no further effect.
            var onlineServiceFaultException = ex as OnlineServiceFaultException;

            if (onlineServiceFaultException != null)
            {
                return onlineServiceFaultException;
            }

            var messageInfoFaultException = ex as FaultException<MessageInfo>;

            if (messageInfoFaultException?.Detail != null)
            {
                // The server's MessageInfo is reused as it is. TargetDeviceID is added only when
                // missing, so an entry the server set is kept and never added twice.
                if (target != null && !messageInfoFaultException.Detail.ItemList.ContainsKey("TargetDeviceID"))
                {
                    messageInfoFaultException.Detail.ItemList.Add("TargetDeviceID", target.Id);
                }

                return GetOnlineServiceFaultException(messageInfoFaultException, target, messageInfoFaultException.Detail);
            }

            MessageInfo info = null;

            // A plain FaultException only sets info and does not return. The exception message is
            // appended further down, where info is no longer null.
            var faultException = ex as FaultException;
            if (faultException != null)
            {
                info = CreateErrorInfo(ExceptionSource.Server, ErrorCode.Unknown, target, faultException);
            }

            var securityException = ex as MessageSecurityException;
            if (securityException != null)
            {
                // Security exceptions return at once, so unlike the later cases their message
                // arguments do not get ex.Message.
                var innerFaultException = securityException.InnerException as FaultException;

                ErrorCode errorCode;
                if (SecurityFaultCodes.AreEqual(innerFaultException?.Code, SecurityFaultCodes.InvalidCredentials))
                {
                    errorCode = ErrorCode.InvalidCredentials;
                }
                else if (SecurityFaultCodes.InvalidSecurity.Equals(innerFaultException?.Code?.SubCode?.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // Only an HResult equal to this exact value gives InvalidSignatureToken; any
                    // other HResult under the InvalidSecurity subcode gives InvalidSecurityToken.
                    errorCode = securityException.HResult == unchecked((int)0x80131501)
                        ? ErrorCode.InvalidSignatureToken
                        : ErrorCode.InvalidSecurityToken;
                }
                else
                {
                    errorCode = ErrorCode.GeneralCommunicationError;
                }
                return GetOnlineServiceFaultException(ex, target, CreateErrorInfo(ExceptionSource.Client, errorCode, target, securityException));
            }

            var endpointNotFoundException = ex as EndpointNotFoundException;
            if (endpointNotFoundException != null)
            {
                // With no service name, the exception text is kept and EndpointNotFound is used.
                // With a name, ServiceNotFound is used and the name is passed as its only message
                // argument.
                if (serviceName == null)
                {
                    info = CreateErrorInfo(ExceptionSource.Server, ErrorCode.EndpointNotFound, target, endpointNotFoundException);
                }
                else
                {
                    info = CreateErrorInfo(ExceptionSource.Server, ErrorCode.ServiceNotFound, target, serviceName);
                }
            }

            // SecurityAccessDeniedException derives from CommunicationException, so it must be
            // tested before the general CommunicationException branch. The info == null guards
            // also stop EndpointNotFoundException, another CommunicationException, from being
            // overwritten.
            if (info == null)
            {
                var noCredentialsException = ex as SecurityAccessDeniedException;
                if (noCredentialsException != null)
                {
                    info = CreateErrorInfo(ExceptionSource.Server, ErrorCode.NoCredentialsAvailable, target, noCredentialsException);
                    return GetOnlineServiceFaultException(ex, target, info);
                }
            }

            if (info == null)
            {
                var commException = ex as CommunicationException;
                if (commException != null)
                {
                    info = CreateErrorInfo(ExceptionSource.Server, ErrorCode.GeneralCommunicationError, target, commException);
                }
            }

            if (info == null)
            {
                // TimeoutException is not a CommunicationException, so it gets its own last check.
                var tmOutEx = ex as TimeoutException;
                if (tmOutEx != null)
                {
                    info = CreateErrorInfo(ExceptionSource.Server, ErrorCode.ClientSiteTimeOut, target, tmOutEx);
                }
            }

            if (info != null)
            {
                if (info.MessageArguments == null)
                {
                    info.MessageArguments = new List<string>();
                }

                // The raw exception message is added after any formatted arguments. For example,
                // the ServiceNotFound case ends up with the service name followed by ex.Message.
                info.MessageArguments.Add(ex.Message);
                return GetOnlineServiceFaultException(ex, target, info);
            }

            // Callers receive null for every exception type not matched above.
            return null;
        }

        internal static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, ErrorCode code, DeviceInfo target, Exception ex, params string[] args)
        {
            // The message key is the prefix plus the enum name. For example,
            // ErrorCode.EndpointNotFound gives "OnlineServicesFacade_ErrorEndpointNotFound", the
            // same key GetErrorMessage looks up.
            var info = new MessageInfo(exceptionSource, (int)code)
                           {
                               Message = GetErrorMessage(code, args),
                               MessageKey = "OnlineServicesFacade_Error" + code,
                               MessageResource = "BelneVel.Contracts.OnlineServices.Common",
                               MessageArguments = new List<string>(args),
                               Sender = typeof(ExceptionHandler).Assembly.FullName
                           };

            if (ex != null)
            {
                info.ItemList.Add("Exception", ex.ToString());
            }

            if (target != null && !info.ItemList.ContainsKey("TargetDeviceID"))
            {
                info.ItemList.Add("TargetDeviceID", target.Id);
            }

            return info;
        }

        internal static MessageInfo CreateErrorInfo(ExceptionSource exceptionSource, ErrorCode code, DeviceInfo target, params string[] args)
        {
            return CreateErrorInfo(exceptionSource, code, target, null, args);
        }


        private static string GetErrorMessage(ErrorCode code, params string[] parameter)
        {
            // Placeholders fill any format slots without a parameter, so a resource string that
            // uses {3} still formats when fewer values are given. For example, parameter {"svc"}
            // gives {"svc","?P1",…,"?P9"}.
            object[] args = {
                                "?P0", "?P1", "?P2", "?P3", "?P4",
                                "?P5", "?P6", "?P7", "?P8", "?P9"
                            };

            if (parameter != null && parameter.Length > 0)
            {
                parameter.CopyTo(args, 0);
            }

            string err = CommonResourceManager.GetString("OnlineServicesFacade_Error" + code);

            // If the resource has no entry for the code, the message is just the enum name.
            err = err != null ? string.Format(CultureInfo.CurrentUICulture, err, args) : code.ToString();

            return err;
        }

        private static OnlineServiceFaultException GetOnlineServiceFaultException(Exception ex, DeviceInfo target, MessageInfo messageInfo)
        {
            // Only a FullDeviceInfo carries a host name and base address. For a plain DeviceInfo,
            // no argument is added and TargetDevice stays null.
            var fullTarget = target as FullDeviceInfo;
            if (fullTarget != null)
            {
                if (messageInfo.MessageArguments == null)
                {
                    messageInfo.MessageArguments = new List<string>();
                }
                messageInfo.MessageArguments.Add(fullTarget.HostName + " (" + fullTarget.BaseAddress + ")");
            }

            // The exception type is chosen by the code alone, so only ErrorCode.InvalidCredentials
            // produces InvalidCredentialsException.
            return messageInfo.Code != (int)ErrorCode.InvalidCredentials
                ? new OnlineServiceFaultException(messageInfo, ex) { TargetDevice = fullTarget }
                : new InvalidCredentialsException(messageInfo, fullTarget, ex);
        }
    }
}
