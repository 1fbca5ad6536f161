using System;
using System.Globalization;

namespace BelneVel.Dtms.Base.Attributes
{
    /// <summary>
    /// Description:<P />
    /// This attribute is used to define a communcation channel.<P />     
    /// Documents:<P />
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class CommunicationChannelAttribute : Attribute
    {
        #region ctor

        /// <summary>
        /// Custom ctor
        /// </summary>
        /// <param name="type">Communication channel implementations type.</param>
        /// <param name="displayName">Name displayed in GUI.</param>
        public CommunicationChannelAttribute(Type type, string displayName)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Checked when the attribute is constructed, so a wrong type fails as soon as it is
            // read by reflection.
            if (!typeof(Base.ICommunicationChannelBase).IsAssignableFrom(type))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "{0} does not derive from ACommunicationChannel",
                        type.FullName));
            }

            if (type.IsAbstract)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is abstract",
                    type.FullName));
            }

            // A parameterless constructor is required because channels are created by reflection,
            // as in ChannelCollection.CreateChannel.
            if (type.GetConstructor(Type.EmptyTypes) == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "{0} does not provide a parameterless constructor", type.Name));
            }

            if (string.IsNullOrEmpty(displayName))
            {
                // The message text is passed as the parameter name.
                throw new ArgumentNullException("displayName is null or empty");
            }

            DisplayName = displayName;
            Type = type;
        }

        #endregion

        #region public properties
        /// <summary>
        /// Name displayed in GUI.
        /// </summary>
        public string DisplayName { get; private set; }
        /// <summary>
        /// Type of communicationchannel provided in a >DTM<.
        /// </summary>
        public Type Type { get; private set; }
        #endregion
    }
}
