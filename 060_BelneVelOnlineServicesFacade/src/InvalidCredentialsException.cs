/*
 * Represents an invalid-credentials fault from the online service as an
 * OnlineServiceFaultException. The parameterless, inner-exception and device constructors build
 * their error info through ExceptionHandler.CreateErrorInfo, with Service as the source and
 * ErrorCode.InvalidCredentials as the code. The MessageInfo constructor instead hands a ready-made
 * error info straight to the base. Both device constructors also record the affected device in
 * TargetDevice, and the serialization constructor restores state through the base class only.
 */
using System;
using System.Runtime.Serialization;

using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.OnlineServicesFacade.Implementation;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Excpetion for InvalidCredentials fault.
    /// </summary>
    [Serializable]
    public class InvalidCredentialsException : OnlineServiceFaultException
    {
        /// <summary>
        /// Creates new instance of Exception.
        /// </summary>
        public InvalidCredentialsException()
            : base(ExceptionHandler.CreateErrorInfo(ExceptionSource.Service, ErrorCode.InvalidCredentials, null, (Exception)null))
        {
        }

        /// <summary>
        /// Creates new instance of Exception with inner exception.
        /// </summary>
        /// <param name="innerException">Inner exception</param>
        public InvalidCredentialsException(Exception innerException)
            : base(ExceptionHandler.CreateErrorInfo(ExceptionSource.Service, ErrorCode.InvalidCredentials, null, innerException), innerException)
        {
        }

        /// <summary>
        /// Creates new instance of Exception.
        /// </summary>
        /// <param name="target">Occured target.</param>
        /// <param name="innerException">Inner exception.</param>
        public InvalidCredentialsException(FullDeviceInfo target, Exception innerException)
            : base(ExceptionHandler.CreateErrorInfo(ExceptionSource.Service, ErrorCode.InvalidCredentials, null, innerException), innerException)
        {
            // CreateErrorInfo receives null for its device argument above, so the device is
            // recorded only in TargetDevice; a null target leaves TargetDevice null.
            this.TargetDevice = target;
        }

        /// <summary>
        /// Creates new instance of Exception.
        /// </summary>
        /// <param name="messageInfo">Messgage information object.</param>
        /// <param name="fullDeviceInfo">Occured target.</param>
        /// <param name="innerException">Inner exception.</param>
        public InvalidCredentialsException(MessageInfo messageInfo, FullDeviceInfo fullDeviceInfo, Exception innerException)
            : base(messageInfo, innerException)
        {
            // The caller's MessageInfo is used as given, so the error code comes from whoever
            // built it and is not forced to InvalidCredentials here.
            this.TargetDevice = fullDeviceInfo;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidCredentialsException"/> class. 
        /// </summary>
        /// <param name="info">Serialisation info.</param>
        /// <param name="context">Streaming context.</param>
        protected InvalidCredentialsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
