namespace BelneVel.MadaConfiguration.Database
{
    using JetBrains.Annotations;

    using BelneVel.Atoms.Device;

    /// <summary>
    /// The full field bus device info
    /// </summary>
    public class FullFieldBusDeviceInfo
    {
        #region Public Properties

        /// <summary>
        /// Gets the component
        /// </summary>
        [PublicAPI]
        public IControllerComponent Component { get; }

        /// <summary>
        /// Gets the field bus description
        /// </summary>
        [PublicAPI]
        public IFieldBusDescription FieldBusDescription { get; }

        /// <summary>
        /// Gets the device info
        /// </summary>
        [PublicAPI]
        public IFieldBusDeviceInfo DeviceInfo { get; }

        #endregion

        #region Instantiation and Disposal

        /// <summary>
        /// Initializes a new instance of the <see cref="FullFieldBusDeviceInfo"/> class
        /// </summary>
        /// <param name="component">
        /// The component
        /// </param>
        /// <param name="fieldBusDescription">
        /// The field bus description
        /// </param>
        /// <param name="deviceInfo">
        /// The device info
        /// </param>
        public FullFieldBusDeviceInfo(IControllerComponent component, IFieldBusDescription fieldBusDescription, IFieldBusDeviceInfo deviceInfo)
        {
            // All three references are stored as given with no null checks, so any of them may be
            // null.
            Component = component;
            // Nothing ties this description to the component or device info; keeping them
            // consistent is up to the caller.
            FieldBusDescription = fieldBusDescription;
            // The properties are get-only and can be set only here, so the wrapper never changes
            // after construction.
            DeviceInfo = deviceInfo;
        }

        #endregion
    }
}
