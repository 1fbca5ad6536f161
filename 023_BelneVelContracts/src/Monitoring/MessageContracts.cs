using System.Collections.Generic;
using System.ServiceModel;
using BelneVel.Contracts.DataAccess;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.Contracts.Monitoring
{
    /// <summary>
    /// Unwrapped: Filter and LanguageId sit directly in the SOAP body with no element named after
    /// this class, so renaming a member changes the wire format.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class RequestGetDataPoints
    {
        /// <summary>
        /// Filter expression which should be used as filter criteria during the call.
        /// </summary>
        [MessageBodyMember]
        public string Filter { get; set; }

        /// <summary>
        /// Language to use for description and other localized information.
        /// If null or <see cref="string.Empty"/> then the 'DefaultLanguage' from configuration (robot_browser.conf) is used.
        /// </summary>
        [MessageBodyMember]
        public string LanguageId { get; set; }
    }

    [MessageContract(IsWrapped = false)]
    public class ResponseGetDataPoints
    {
        /// <summary>
        /// Sole body part, so with IsWrapped false this list is the whole body.
        /// </summary>
        [MessageBodyMember]
        public IList<DataPointDescription> DataPoints { get; set; }
    }

    /// <summary>
    /// Same shape as RequestGetDataSources' sibling RequestGetDataPoints; the member names form the
    /// wire format because the message is unwrapped.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class RequestGetDataSources
    {
        /// <summary>
        /// Filter expression which should be used as filter criteria during the call.
        /// </summary>
        [MessageBodyMember]
        public string Filter { get; set; }

        /// <summary>
        /// Language to use for description and other localized information.
        /// If null or <see cref="string.Empty"/> then the 'DefaultLanguage' from configuration (robot_browser.conf) is used.
        /// </summary>
        [MessageBodyMember]
        public string LanguageId { get; set; }
    }

    [MessageContract(IsWrapped = false)]
    public class ResponseGetDataSources
    {
        /// <summary>
        /// Sole body part of the unwrapped response.
        /// </summary>
        [MessageBodyMember]
        public IList<DataSourceDescription> DataSources { get; set; }

    }

    [MessageContract(IsWrapped = false)]
    public class RequestReadData
    {
        /// <summary>
        /// Sole body part; the values come back in ResponseReadData.
        /// </summary>
        [MessageBodyMember]
        public IList<DataIdentifier> ItemsToRead { get; set; }
    }

    /// <summary>
    /// Results come back as ResponseReadLogMessages, whose LogMessageResult entries each name their
    /// Source.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class RequestReadLogMessages
    {
        /// <summary>
        /// Collection of <see cref="LogMessagesReadParameter"/>.
        /// </summary>
        [MessageBodyMember]
        public IList<LogMessagesReadParameter> ParameterList { get; set; }

        /// <summary>
        /// Localized message language id as string for which located translations are available on the server.
        /// If string is <see cref="string.Empty"/> or null all not yet transferred messages since startup are returned, otherwise
        /// messages since given language id are returned. The language id is defined as follows: Math.Min({order of language id GetRobotExceptionsLanguageNames}).
        /// Culture informations are parsed using <see cref="System.Globalization.CultureInfo.GetCultureInfo(string)"/> method and must be only language order id, but not
        /// complete language id ("de" or "en-US").
        /// </summary>
        [MessageBodyMember]
        public string LanguageId { get; set; }
    }

    [MessageContract(IsWrapped = false)]
    public class RequestGetLogSources
    {
        /// <summary>
        /// Localized message language id as string for which located translations are available on the server.
        /// If string is <see cref="string.Empty"/> or null all not yet transferred messages since startup are returned, otherwise
        /// messages since given language id are returned. The language id is defined as follows: Math.Min({order of language id GetRobotExceptionsLanguageNames}).
        /// Culture informations are parsed using <see cref="System.Globalization.CultureInfo.GetCultureInfo(string)"/> method and must be only language order id, but not
        /// complete language id ("de" or "en-US").
        /// </summary>
        [MessageBodyMember]
        public string LanguageId { get; set; }
    }

    [MessageContract(IsWrapped = false)]
    public class ResponseReadLogMessages
    {
        /// <summary>
        /// Result of <see cref="ILogMessagesContract.ReadLogMessages"/>.
        /// </summary>
        [MessageBodyMember]
        public IList<LogMessageResult> LogMessageResults { get; set; }
    }

    /// <summary>
    /// The Name of each source listed here is what RequestLogSubscription.Sources expects.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class ResponseGetLogSources
    {
        [MessageBodyMember]
        public IList<LogMessageSourceDescription> Sources { get; set; }
    }

    [MessageContract(IsWrapped = false)]
    public class ResponseReadData
    {
        [MessageBodyMember]
        public IList<DataValue> Values { get; set; }
    }

    /// <summary>
    /// Items that cannot be subscribed are reported in ResponseSubscription.Errors.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class RequestDataSubscription
    {
        /// <summary>
        /// List of requested <see cref="DataItem"/>.
        /// </summary>
        [MessageBodyMember]
        public IList<DataItem> ItemsForSubscription { get; set; }

        /// <summary>
        /// Minimum update rate in milliseconds.
        /// </summary>
        [MessageBodyMember]
        public int UpdateRate { get; set; }
    }

    [MessageContract(IsWrapped = false)]
    public class ResponseSubscription
    {
        /// <summary>
        /// List of errors which occured during subscription. This usually happens when invalid <see cref="DataItem"/> were passed.
        /// </summary>
        [MessageBodyMember]
        public IList<MessageInfo> Errors { get; set; }

        /// <summary>
        /// Pass this value in RequestCancellation to end the subscription.
        /// </summary>
        [MessageBodyMember]
        public System.Guid SubscriptionId { get; set; }
    }

    /// <summary>
    /// SubscriptionId must be the value returned in ResponseSubscription.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class RequestCancellation
    {
        [MessageBodyMember]
        public System.Guid SubscriptionId { get; set; }
    }

    /// <summary>
    /// Pushed to the client for a data subscription, not sent in reply to a request.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class DataNotification
    {
        /// <summary>
        /// Requested <see cref="DataValue"/>.
        /// </summary>
        [MessageBodyMember]
        public IList<DataValue> Values { get; set; }
    }

    /// <summary>
    /// The type and severity filters work as in LogMessagesReadParameter. By the BufferSize
    /// formula, a refresh time of 1000 and an expected output of 100 give 1000 / 100 * 2 = 20.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class RequestLogSubscription
    {
        /// <summary>
        /// Manually calculated buffer size. Usually (requested_refresh_time / max_log_output_expected * 2)
        /// </summary>
        [MessageBodyMember]
        public int BufferSize { get; set; }

        /// <summary>
        /// Only messages of type AND this type should be included into result.
        /// </summary>
        [MessageBodyMember]
        public MessageType TypeFilter { get; set; }

        /// <summary>
        /// Only messages of severity AND this severity should be included into result.
        /// </summary>
        [MessageBodyMember]
        public MessageSeverity SeverityFilter { get; set; }

        /// <summary>
        /// <see cref="LogMessageSourceDescription.Name"/> to specify log message sources about which notifications should be sent.
        /// </summary>
        [MessageBodyMember]
        public string[] Sources { get; set; }

        /// <summary>
        /// Localized message language id as string for which located translations are available on the server.
        /// If string is <see cref="string.Empty"/> or null all not yet transferred messages since startup are returned, otherwise
        /// messages since given language id are returned. The language id is defined as follows: Math.Min({order of language id GetRobotExceptionsLanguageNames}).
        /// Culture informations are parsed using <see cref="System.Globalization.CultureInfo.GetCultureInfo(string)"/> method and must be only language order id, but not
        /// complete language id ("de" or "en-US").
        /// </summary>
        [MessageBodyMember]
        public string LanguageId { get; set; }
    }

    /// <summary>
    /// Messages from all subscribed sources arrive in one flat list, with no grouping by source.
    /// </summary>
    [MessageContract(IsWrapped = false)]
    public class LogNotification
    {
        /// <summary>
        /// Contains log messages of each source
        /// </summary>
        [MessageBodyMember]
        public IList<LogMessage> LogMessages { get; set; }
    }

}
