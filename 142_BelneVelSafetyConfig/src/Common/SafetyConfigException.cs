/*
 * Carries a safety-configuration error as a localizable exception whose MessageInfo holds an
 * English text plus the resource name, key and arguments needed to localize it again. Most
 * constructors derive the key from a SafetyConfigExceptionType as "Error_" followed by the enum
 * name and look up the English text for it; the constructors taking a plain message store that
 * text unchanged and mark the exception as not localized. ExceptionType is written into and read
 * back from serialization data, and a static list names the exception types accepted by callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.Attributes;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.SafetyConfig.Common {
    [Serializable]
    public class SafetyConfigException : LocalizableException {
        /// <summary>
        /// Uses the Unknown type with no arguments, so the message key becomes "Error_Unknown".
        /// </summary>
        [UseAsMockUpAttribute]
        public SafetyConfigException()
            : base(CreateMessageInfo(SafetyConfigExceptionType.Unknown, new string[0])) {
            this.ExceptionType = SafetyConfigExceptionType.Unknown;
            this.IsLocalized = true;
        }

        /// <summary>
        /// Builds its message from an explicit resource and key instead of from an ExceptionType,
        /// so ExceptionType stays Unknown while the text comes from messageKey; an empty resource
        /// or key throws from CreateMessageInfo.
        /// </summary>
        [UseAsMockUpAttribute]
        public SafetyConfigException(string messageResource, string messageKey, params string[] parameters)
            : base(CreateMessageInfo(messageResource, messageKey, parameters), SeverityLevel.Default, default(LogLevel)) {
            this.ExceptionType = SafetyConfigExceptionType.Unknown;
            this.IsLocalized = true;
        }

        [UseAsMockUpAttribute]
        public SafetyConfigException(
            [CanBeUnknownAttribute]
            SafetyConfigExceptionType exceptionType, params string[] parameters)
            : base(
                CreateMessageInfo(exceptionType, parameters), SeverityLevel.Default, default(LogLevel)) {
            this.ExceptionType = exceptionType;
            this.IsLocalized = true;
        }

        [UseAsMockUpAttribute]
        public SafetyConfigException(
            [CanBeUnknownAttribute]
            SafetyConfigExceptionType exceptionType, LocalizableException.SeverityLevel severityLevel,
            params string[] parameters)
            : base(CreateMessageInfo(exceptionType, parameters), severityLevel, default(LogLevel)) {
            this.ExceptionType = exceptionType;
            this.IsLocalized = true;
        }

        /// <summary>
        /// The message is stored as given, possibly null or empty, with no resource or key, so
        /// IsLocalized is false.
        /// </summary>
        [UseAsMockUpAttribute]
        public SafetyConfigException([CanBeNull][CanBeEmpty] string message)
            : base(new MessageInfo { Message = message }) {
            this.ExceptionType = SafetyConfigExceptionType.Unknown;
            this.IsLocalized = false;
        }

        /// <summary>
        /// This base constructor takes no severity, so the default severity is assigned explicitly
        /// afterwards.
        /// </summary>
        [UseAsMockUpAttribute]
        public SafetyConfigException(
            [CanBeUnknownAttribute]
            SafetyConfigExceptionType exceptionType, [CanBeNull]Exception inner, params string[] parameters)
            : base(CreateMessageInfo(exceptionType, parameters), inner) {
            this.SeverityLevelOfException = SeverityLevel.Default;
            this.ExceptionType = exceptionType;
            this.IsLocalized = true;
        }

        [UseAsMockUpAttribute]
        public SafetyConfigException([CanBeNull][CanBeEmpty] string message, [CanBeNull]Exception inner)
            : base(new MessageInfo { Message = message }, inner) {
            this.ExceptionType = SafetyConfigExceptionType.Unknown;
            this.IsLocalized = false;
        }

        /// <summary>
        /// Passes no MessageInfo to the base; instead each string becomes its own MessageInfo with
        /// only Message set. A null or empty list leaves MessageInfos null.
        /// </summary>
        [UseAsMockUpAttribute]
        public SafetyConfigException(
            [CanBeUnknownAttribute]
            SafetyConfigExceptionType exceptionType, [CanBeNull]IList<string> messageList) {
            if (messageList != null && messageList.Count > 0) {
                this.MessageInfos = (from message in messageList select new MessageInfo { Message = message }).ToList();
            }

            this.SeverityLevelOfException = SeverityLevel.Default;
            this.ExceptionType = exceptionType;
            this.IsLocalized = true;
        }

        /// <summary>
        /// Restores ExceptionType from the value stored by GetObjectData; IsLocalized is always
        /// false after deserialization, whatever it was before.
        /// </summary>
        protected SafetyConfigException(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            this.ExceptionType = (SafetyConfigExceptionType)info.GetValue("SafetyConfigExceptionType", typeof(SafetyConfigExceptionType));
            this.IsLocalized = false;
        }

        /// <summary>
        /// Read from the "Error" resource each time it is accessed, not stored in the instance.
        /// </summary>
        public string Caption {
            get { return ResourceAccess.GetMessage("Error"); }
        }

        public SafetyConfigExceptionType ExceptionType { [return: CanBeUnknownAttribute]get; set; }

        public bool IsLocalized { get; protected set; }

        public IList<MessageInfo> MessageInfos { get; protected set; }

        /// <summary>
        /// Recomputed from the current ExceptionType, so assigning ExceptionType later also changes
        /// the key.
        /// </summary>
        public string MessageKey {
            get { return GetMessageKey(this.ExceptionType); }
        }

        /// <summary>
        /// Returns a new list on each call, so a caller may modify it without affecting other
        /// callers.
        /// </summary>
        public static List<SafetyConfigExceptionType> GetAcceptedExceptionTypes() {
            return new List<SafetyConfigExceptionType> {
                                                           SafetyConfigExceptionType.InvalidChecksum,
                                                           SafetyConfigExceptionType.InvalidChecksumFormat,
                                                           SafetyConfigExceptionType.InvalidConfigForTarget,
                                                           SafetyConfigExceptionType.InvalidKrcState,
                                                           SafetyConfigExceptionType.SavingFailed,
                                                           SafetyConfigExceptionType.SavingDenied,
                                                           SafetyConfigExceptionType.NoRobotPosition,
                                                           SafetyConfigExceptionType.TouchUpFailed,
                                                           SafetyConfigExceptionType.TouchUpCartesianPositionFailed,
                                                           SafetyConfigExceptionType.PlausibilityCheckFailed,
                                                           SafetyConfigExceptionType.ActivationFailed,
                                                           SafetyConfigExceptionType.NoOrBadSafetyConfiguration,
                                                           SafetyConfigExceptionType.MadaCompareFailed,
                                                           SafetyConfigExceptionType.MadaImportFailed,
                                                           SafetyConfigExceptionType.MadaDataNotAvailable,
                                                           SafetyConfigExceptionType.ReinitFailed,
                                                           SafetyConfigExceptionType.PermissionDenied,
                                                           SafetyConfigExceptionType.MaximumNumberOfAxesPerMonitoringSpace,
                                                           SafetyConfigExceptionType.MaximumNumberOfAxesPerSafetyStopGroup,
                                                           SafetyConfigExceptionType.MadaParametersWrong,
                                                           SafetyConfigExceptionType.BrakingBeforeRestrictedAreasImportFailed
                                                       };
        }

        /// <summary>
        /// Adds ExceptionType and Caption to the base data; the deserializing constructor reads
        /// back only ExceptionType, while Caption is recomputed from resources on every read.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("SafetyConfigExceptionType", this.ExceptionType);
            info.AddValue("Caption", this.Caption);
        }

        /// <summary>
        /// Both checks throw ArgumentNullException for null or empty strings alike. The English
        /// text is looked up by messageKey with the arguments, and messageResource is stored beside
        /// it; the arguments are copied into a new list, which throws if the array itself is null.
        /// </summary>
        private static MessageInfo CreateMessageInfo(
            string messageResource, string messageKey, string[] messageArguments) {
            if (string.IsNullOrEmpty(messageResource)) {
                throw new ArgumentNullException("messageResource");
            }

            if (string.IsNullOrEmpty(messageKey)) {
                throw new ArgumentNullException("messageKey");
            }

            return new MessageInfo {
                                       Message = ResourceAccess.GetEnglishMessage(messageKey, messageArguments),
                                       MessageResource = messageResource,
                                       MessageKey = messageKey,
                                       MessageArguments = new List<string>(messageArguments)
                                   };
        }

        /// <summary>
        /// Always tags the message with the "SafetyConfig" resource; the key and the English text
        /// both come from the exception type.
        /// </summary>
        private static MessageInfo CreateMessageInfo(
            SafetyConfigExceptionType exceptionType, string[] messageArguments) {
            return new MessageInfo {
                                       Message = GetMessageFromType(exceptionType, messageArguments),
                                       MessageResource = "SafetyConfig",
                                       MessageKey = GetMessageKey(exceptionType),
                                       MessageArguments = new List<string>(messageArguments)
                                   };
        }

        private static string GetMessageFromType(SafetyConfigExceptionType exceptionType, string[] messageArguments) {
            return ResourceAccess.GetEnglishMessage(GetMessageKey(exceptionType), messageArguments);
        }

        /// <summary>
        /// String.Concat formats the enum by name, so SavingFailed becomes "Error_SavingFailed".
        /// </summary>
        private static string GetMessageKey(SafetyConfigExceptionType exceptionType) {
            return String.Concat("Error_", exceptionType);
        }
    }
}
