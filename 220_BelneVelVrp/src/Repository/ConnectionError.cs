namespace BelneVel.Vrp.Repository
{
    using System;
    using System.Globalization;
    using BelneVel.Common;
    using BelneVel.Common.ResourceAccess;
    using BelneVel.Vrp.KcpControl;


    /// <summary>
    /// Describes the reason why a connection to the SmartPad was disrupted.
    /// </summary>
    public abstract class ConnectionError
    {
        private readonly ConnectionErrorCategory category;

        /// <summary> Initializes a new instance of the <see cref="ConnectionError"/> class.</summary>
        /// <param name="category"></param>
        protected ConnectionError(ConnectionErrorCategory category)
        {
            // The category is fixed by each subclass's constructor and never changes afterwards.
            this.category = category;
        }

        /// <summary> Gets the error category.</summary>
        /// <value>A value of the <see cref="ConnectionErrorCategory"/> enumeration.</value>
        public ConnectionErrorCategory Category
        {
            get
            {
                return this.category;
            }
        }

        /// <summary> The base name for string resources containing error messages.</summary>
        /// <value>A string, or <c>null</c> if this <see cref="ConnectionError"/> object does not support error
        /// messages.</value>
        protected virtual string MessageResourceKey
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the given reference points at a real error.
        /// </summary>
        /// <remarks>Checks for <c>null</c> and for error category
        /// <see cref="ConnectionErrorCategory.None"/>.</remarks>
        /// <param name="error">A reference that may be a valid <see cref="ConnectionError"/> object or
        /// <c>null</c>.</param>
        /// <returns>True, if the given reference points at a real error, otherwise False.</returns>
        public static bool IsError(ConnectionError error)
        {
            // Both a null reference and the None category count as no error, so callers may pass
            // null.
            return null != error && ConnectionErrorCategory.None != error.Category;
        }


        /// <summary>
        /// Gets a message suitable to transport errors, taking localization into account.
        /// </summary>
        /// <param name="resolver">The <see cref="IResourceAccessor"/> to resolve resource keys into user
        /// messages.</param>
        /// <returns>The error message.</returns>
        protected virtual string GetLocalizedGenericMessage(IResourceAccessor resolver)
        {
            // This is the base fallback: invariant, unlocalized text. DisconnectionByUserRequest
            // has no resource key, so its message is always this text, `ConnectionError
            // "UserRequest"`.
            return ToString();
        }

        /// <summary>
        /// Gets a message suitable to transport errors, taking localization into account.
        /// </summary>
        /// <param name="resolver">The <see cref="IResourceAccessor"/> to resolve resource keys into user
        /// messages.</param>
        /// <returns>The error message.</returns>
        public string GetLocalizedMessage(IResourceAccessor resolver)
        {
            string key = this.MessageResourceKey;
            // A null key means the type has no specific resource, so the generic message is used
            // without asking the resolver.
            if (null == key)
            {
                return this.GetLocalizedGenericMessage(resolver);
            }
            else
            {
                string message = resolver.GetString(this, key);
                // The resolver's returning the key itself is taken to mean no resource exists for
                // it, so the generic message is used instead. For example, a SmartPad error for
                // ConnectTimeout looks up "ErrorSmartPadConnectTimeout" first and falls back to
                // "ErrorSmartPadGeneric".
                if (message == key)
                {
                    message = this.GetLocalizedGenericMessage(resolver);
                }

                return message;
            }
        }


        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The invariant culture keeps this text the same on every locale, so it suits logs
            // rather than users.
            string result = string.Format(CultureInfo.InvariantCulture, "ConnectionError \"{0}\"", this.category);
            return result;
        }
    }

    /// <summary>
    /// Represents the fact that the virtual remote pendant is used to disconnect from a SmartPad.
    /// </summary>
    public class DisconnectionByUserRequest : ConnectionError
    {
        /// <summary> Initializes a new instance of the <see cref="DisconnectionByUserRequest"/> class.</summary>
        public DisconnectionByUserRequest()
            : base(ConnectionErrorCategory.UserRequest)
        {
        }
    }

    /// <summary>
    /// Represents an error that occurred in the RDP connection to the SmartPad (KCP).
    /// </summary>
    public class RdpConnectionError : ConnectionError
    {
        private readonly RdpDisconnectionReason reason;

        /// <summary> Initializes a new instance of the <see cref="RdpConnectionError"/> class.</summary>
        /// <param name="reason"></param>
        private RdpConnectionError(RdpDisconnectionReason reason)
            : base(ConnectionErrorCategory.Rdp)
        {
            this.reason = reason;
        }

        /// <summary> Gets the reason code for the disconnection.</summary>
        /// <value>A value of the <see cref="RdpDisconnectionReason"/> enumeration.</value>
        public RdpDisconnectionReason Reason
        {
            get
            {
                return this.reason;
            }
        }

        /// <summary>
        /// Creates a new <see cref="ConnectionError"/> object for the specified reason.
        /// </summary>
        /// <param name="reason">The reason code for the disconnection.</param>
        /// <returns>A new instance of <see cref="ConnectionError"/> that corresponds to the passed in
        /// reason.</returns>
        public static ConnectionError Create(RdpDisconnectionReason reason)
        {
            // LocalNotError is reported as a user request, not as an RDP error, so its category
            // becomes UserRequest and IsError still returns true for it. The constructor is
            // private, so outside this class Create is the only way to build an
            // RdpConnectionError.
            if (RdpDisconnectionReason.LocalNotError == reason)
                return new DisconnectionByUserRequest();
            return new RdpConnectionError(reason);
        }

        /// <summary> The base name for string resources containing error messages.</summary>
        /// <value>A string, or <c>null</c> if this <see cref="ConnectionError"/> object does not support error
        /// messages.</value>
        protected override string MessageResourceKey
        {
            get
            {
                // The key is built from the enum member's name, so renaming a
                // RdpDisconnectionReason member changes which resource is looked up.
                return string.Format(CultureInfo.InvariantCulture, "ErrorRdp{0}", this.reason);
            }
        }

        /// <summary>
        /// Gets a message suitable to transport errors, taking localization into account.
        /// </summary>
        /// <param name="resolver">The <see cref="IResourceAccessor"/> to resolve resource keys into user
        /// messages.</param>
        /// <returns>The error message.</returns>
        protected override string GetLocalizedGenericMessage(IResourceAccessor resolver)
        {
            // The reason is passed along with the generic resource, so the message can still name
            // the specific code.
            return resolver.GetString(this, "ErrorRdpGeneric", this.reason);
        }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // For example: `ConnectionError "Rdp" Reason=<reason name>`.
            string result = string.Format(
                CultureInfo.InvariantCulture,
                "{0} Reason={1}",
                base.ToString(),
                this.reason);
            return result;
        }
    }

    /// <summary>
    /// Represents an error that occurred in the KCP TCP transport that's not related to RDP.
    /// </summary>
    public class SmartPadConnectionError : ConnectionError
    {
        private readonly KcpControlEventType eventType;

        /// <summary> Initializes a new instance of the <see cref="SmartPadConnectionError"/> class.</summary>
        /// <param name="eventType"></param>
        public SmartPadConnectionError(KcpControlEventType eventType)
            : base(ConnectionErrorCategory.SmartPad)
        {
            // Only the event types accepted by IsErrorEventType are allowed here, so EventType
            // always holds an error event.
            if (!IsErrorEventType(eventType))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Invalid eventType \"{0}\" for KcpConnectionError.",
                        eventType));
            }

            this.eventType = eventType;
        }


        /// <summary> Gets the event type that describes the error occurred.</summary>
        /// <remarks>Only event occurences represented by the static method
        /// <see cref="IsErrorEventType"/> are allowed.</remarks>
        /// <value>A value of the <see cref="KcpControlEventType"/> enumeration.</value>
        public KcpControlEventType EventType
        {
            get
            {
                return this.eventType;
            }
        }

        /// <summary>
        /// Gets a value indicating if the given event type represents an error.
        /// </summary>
        /// <param name="check">The event type to check for whether it describes an error.</param>
        /// <returns>True, if the <paramref name="check"/> even type is an error, otherwise False.</returns>
        public static bool IsErrorEventType(KcpControlEventType check)
        {
            // An event type missing from this list cannot be wrapped in a SmartPadConnectionError,
            // because the constructor throws for it. Any new failure event has to be added here.
            switch (check)
            {
                case KcpControlEventType.ConnectFailed:
                case KcpControlEventType.ConnectTimeout:
                case KcpControlEventType.DisconnectTimeout:
                case KcpControlEventType.DisconnectFailed:
                case KcpControlEventType.DisconnectForced:
                case KcpControlEventType.SetActiveTimeout:
                case KcpControlEventType.SetActiveFailed:
                case KcpControlEventType.SetPassiveTimeout:
                case KcpControlEventType.SetPassiveFailed:
                case KcpControlEventType.SetPassiveForced:
                case KcpControlEventType.ConnectionWatchdogTimeout:
                case KcpControlEventType.Shutdown:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary> The base name for string resources containing error messages.</summary>
        /// <value>A string, or <c>null</c> if this <see cref="ConnectionError"/> object does not support error
        /// messages.</value>
        protected override string MessageResourceKey
        {
            get
            {
                // The key is built from the enum member's name, for example
                // "ErrorSmartPadConnectTimeout". Renaming a KcpControlEventType member breaks the
                // match with its resource.
                return string.Format(CultureInfo.InvariantCulture, "ErrorSmartPad{0}", this.eventType);
            }
        }

        /// <summary>
        /// Gets a message suitable to transport errors, taking localization into account.
        /// </summary>
        /// <param name="resolver">The <see cref="IResourceAccessor"/> to resolve resource keys into user
        /// messages.</param>
        /// <returns>The error message.</returns>
        protected override string GetLocalizedGenericMessage(IResourceAccessor resolver)
        {
            // The event type is passed along with the generic resource, so the message can still
            // name the specific event.
            return resolver.GetString(this, "ErrorSmartPadGeneric", this.eventType);
        }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // For example: `ConnectionError "SmartPad" EventType="ConnectTimeout"`.
            string result = string.Format(
                CultureInfo.InvariantCulture,
                "{0} EventType=\"{1}\"",
                base.ToString(),
                this.eventType);
            return result;
        }
    }
}
