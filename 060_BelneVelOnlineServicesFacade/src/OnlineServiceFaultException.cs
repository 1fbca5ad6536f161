/*
 * Exception for faults reported by the online services, built either from a MessageInfo or from an
 * exception source, error code, device and inner exception. Only the last form records the device
 * in TargetDevice. The protected constructor supports deserialization of this [Serializable] type.
 */
using System;
using System.Runtime.Serialization;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.OnlineServicesFacade.Implementation;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// The base class for all Faults defined in the BelneVel.OnlineServices.
    /// </summary>
    [Serializable]
    public class OnlineServiceFaultException : LocalizableException
    {
        /// <summary>
        /// Initializes a new empty instance of the class.
        /// </summary>
        public OnlineServiceFaultException()
        {
        }

        /// <summary>
        /// Defaults to severity Error with logging Off.
        /// </summary>
        public OnlineServiceFaultException(MessageInfo error)
            : this(error, SeverityLevel.Error, LogLevel.Off) 
        {
        }

        public OnlineServiceFaultException(MessageInfo error, SeverityLevel severityLevel, LogLevel logLevel)
            : base(error, severityLevel, logLevel)
        { 
        }

        public OnlineServiceFaultException(MessageInfo error, Exception inner)
            : base(error, inner)
        {
        }

        protected OnlineServiceFaultException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The error info is built by ExceptionHandler.CreateErrorInfo before base construction;
        /// this is the only constructor that sets TargetDevice, the others leave it null.
        /// </summary>
        public OnlineServiceFaultException(ExceptionSource exceptionSource, ErrorCode errorCode,
            FullDeviceInfo target, Exception innerException)
            : base(
                ExceptionHandler.CreateErrorInfo(exceptionSource, errorCode, target, innerException)
                )

        {
            TargetDevice = target;
        }

        public FullDeviceInfo TargetDevice { get; set; }
    }
}
