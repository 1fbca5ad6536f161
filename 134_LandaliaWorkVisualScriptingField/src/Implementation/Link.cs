using Syritia.Fdt.Container;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// A link between a port of one device and a port of another device.
    /// </summary>
    public class Link : ILink
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Link"/> class.
        /// </summary>
        /// <param name="fromDevice">The from device.</param>
        /// <param name="fromPort">The from port.</param>
        /// <param name="toDeviceName">Name of the to device which is still unavailable.</param>
        /// <param name="toPort">The to port.</param>
        internal Link(IScriptingDeviceDtm fromDevice, string fromPort, string toDeviceName, string toPort)
            : this(fromDevice, fromPort, null, toPort, true)
        {
            // Only this constructor sets ToDeviceName. ToDevice stays null and the link is always
            // available.
            ToDeviceName = toDeviceName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Link"/> class.
        /// </summary>
        /// <param name="fromDevice">The from device.</param>
        /// <param name="fromPort">The from port.</param>
        /// <param name="toDevice">The to device.</param>
        /// <param name="toPort">The to port.</param>
        internal Link(IScriptingDeviceDtm fromDevice, string fromPort, IScriptingDeviceDtm toDevice, string toPort)
            : this(fromDevice, fromPort, toDevice, toPort, true) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Link"/> class.
        /// </summary>
        /// <param name="fromDevice">The from device.</param>
        /// <param name="fromPort">The from port.</param>
        /// <param name="toDevice">The to device.</param>
        /// <param name="toPort">The to port.</param>
        /// <param name="isAlwaysAvailable">The "Is always available" flag.</param>
        internal Link(IScriptingDeviceDtm fromDevice, string fromPort, IScriptingDeviceDtm toDevice, string toPort,
            bool isAlwaysAvailable)
        {
            // The four-argument constructors pass isAlwaysAvailable as true. The device-based ones
            // leave ToDeviceName null.
            FromDevice = fromDevice;
            FromPort = fromPort;
            ToDevice = toDevice;
            ToPort = toPort;
            IsAlwaysAvailable = isAlwaysAvailable;
        }

        /// <inheritdoc />
        public string ToDeviceName { get; }

        /// <inheritdoc />
        public IScriptingDeviceDtm FromDevice { get; }

        /// <inheritdoc />
        public string FromPort { get; }

        /// <inheritdoc />
        public bool IsAlwaysAvailable { get; }

        /// <inheritdoc />
        public IScriptingDeviceDtm ToDevice { get; }

        /// <inheritdoc />
        public string ToPort { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            // A link to a named device has no ToDevice, so the stored name is shown instead.
            // FromDevice must not be null here.
            var toDeviceName = ToDevice != null ? ToDevice.DisplayName : ToDeviceName;

            // Example: "FromDevice: A FromPort P1 to ToDevice: B ToPort P2. Is always available is
            // True."
            return "FromDevice: " + FromDevice.DisplayName + " FromPort " + FromPort + " to ToDevice: " + toDeviceName + " ToPort " +
                   ToPort + ". " + $"Is always available is {IsAlwaysAvailable}.";
        }
    }
}
