using System;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.Diagnostics.Configuration
{
    /// <summary>
    /// Message ID to URI mapping. Mapping can contain different authorities
    /// that are used to address only a specific MessageID in a MessageIDInterval.
    /// </summary>
    [XmlRoot("JumpUri")]
    public class MessageJumpUrisConfiguration : SyritiaComponentConfigurationListItem
    {
        private MessageJumpUri[] messageJumpUri;

        /// <summary>
        /// Set the uri server authority. Each server, that provides
        /// URI mapping can have multiple names for the same hostname.
        /// This property defines which name will be used when looking for URIs.
        /// </summary>
        [XmlAttribute("Authority")]
        public string Authority { get; set; }
        
        /// <summary>
        /// Text that is shown in place of the authority in the service tree. This
        /// text shall also be used as a google search hint if the available documentation
        /// is insufficient/not present.
        /// </summary>
        [XmlAttribute("DisplayResourceName")]
        public string DisplayResourceName { get; set; }

        /// <summary>
        /// This list of decorated uris shall provide a mapping from message numbers to
        /// pathes on the underyling server. The main purpose is to make it possible to
        /// use only a specific set of messageids for a specific url.
        /// </summary>
        [XmlElement(ElementName = "MessageJumpUri")]
        public MessageJumpUri[] MessageJumpUri
        {
            // A missing element gives a cached empty array, so callers can enumerate without a
            // null check.
            get { return this.messageJumpUri ?? (this.messageJumpUri = new MessageJumpUri[0]); }

            set { this.messageJumpUri = value; }
        }
    }

    /// <summary>
    /// One server path and the message number ranges that lead to it.
    /// </summary>
    [Serializable]
    public class MessageJumpUri
    {
        private MessageNumberRange[] messageNumberRanges;

        /// <summary>
        /// Sets the physical path on the server to jump to
        /// </summary>
        [XmlAttribute("Path")]
        public string Path { get; set; }

        /// <summary>
        /// Message numbers that shall lead to the given uri path on the source server.
        /// </summary>
        [XmlElement(ElementName = "MessageNumberRange")]
        public MessageNumberRange[] MessageNumberRanges
        {
            // Same rule as MessageJumpUri: null becomes an empty array that is kept for later
            // reads.
            get { return this.messageNumberRanges ?? (this.messageNumberRanges = new MessageNumberRange[0]); }

            set { this.messageNumberRanges = value; }
        }
    }

    /// <summary>
    /// An interval of message ids on which the defined uri shall be valid.
    /// It is also possible that start == end build the interval containing
    /// only a single item.
    /// </summary>
    [Serializable]
    public class MessageNumberRange
    {
        /// <summary>
        /// An absent attribute deserializes as 0.
        /// </summary>
        [XmlAttribute]
        public int Start { get; set; }

        /// <summary>
        /// The summary above treats End as inclusive, so Start == End covers one message id.
        /// </summary>
        [XmlAttribute]
        public int End { get; set; }
    }
}
