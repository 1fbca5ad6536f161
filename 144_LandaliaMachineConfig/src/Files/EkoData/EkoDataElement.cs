using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Describes the EKOData element.
    /// </summary>
    public class EkoDataElement : XElementBase
    {
        /// <summary>
        /// Version and Device are single children, kept in the order Version then Device.
        /// </summary>
        private readonly XElementReference<VersionElement> version;
        private readonly XElementReference<DeviceElement> device;

        /// <summary>
        /// Initializes a new instance of the <see cref="EkoDataElement"/> class for building a new element hierarchy.
        /// </summary>
        public EkoDataElement()
            : this(EkoDataDocument.DefaultNamespace + "EKOData")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EkoDataElement"/> class over an existing element with the given element name.
        /// </summary>
        /// <param name="name">The element name to create.</param>
        public EkoDataElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EkoDataElement"/> class over an existing element.
        /// </summary>
        /// <param name="element">The element to encapsulate.</param>
        public EkoDataElement(XElement element)
            : base(element)
        {
            XName versionElementName = this.Namespace + "Version";
            // Version is always inserted as the first child.
            this.version = new XElementReference<VersionElement>(
                this.Element,
                versionElementName,
                x => new VersionElement(x),
                (p, e) => p.AddFirst(e));
            XName deviceElementName = this.Namespace + "Device";
            // Device is inserted after Version, so it stays second whichever element is created
            // first.
            this.device = new XElementReference<DeviceElement>(
                this.Element,
                deviceElementName,
                x => new DeviceElement(x),
                (p, e) => p.AddAfter(e, versionElementName));
        }

        /// <summary>
        /// The Version element.
        /// </summary>
        public VersionElement Version
        {
            get { return this.version.Value; }
            set { this.version.Value = value; }
        }

        /// <summary>
        /// The Device element.
        /// </summary>
        public DeviceElement Device
        {
            get { return this.device.Value; }
            set { this.device.Value = value; }
        }

        /// <summary>
        /// Creates a Version element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="VersionElement"/>.</returns>
        public VersionElement CreateVersion()
        {
            // Returns the existing Version if present; it never adds a second one.
            return this.version.Create();
        }

        /// <summary>
        /// Creates a Device element if it does not already exist.
        /// </summary>
        /// <returns>The existing or new <see cref="DeviceElement"/>.</returns>
        public DeviceElement CreateDevice()
        {
            // Returns the existing Device if present; it never adds a second one.
            return this.device.Create();
        }
    }
}
