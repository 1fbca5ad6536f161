using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A DTM's parameter document (path "FDT") as the DTM gave it.
    /// </summary>
    public class DtmParameters : IDtmParameters
    {
        private readonly DTMParameterRoot root;

        public DtmParameters(string parameterDocument)
        {
            this.root = string.IsNullOrEmpty(parameterDocument) ? null : DTMParameterRoot.Parse(parameterDocument);
            this.DtmDevice = this.root?.DtmDevice == null ? null : new DtmDeviceParameters(this.root.DtmDevice);
            this.DtmDeviceType = new DtmDeviceTypeParameters(this.root?.fdt_DtmDeviceType);
        }

        public DtmDeviceParameters DtmDevice { get; }

        public DtmDeviceTypeParameters DtmDeviceType { get; }

        /// <summary>
        /// The parameter document with the values set through <see cref="DtmDevice"/> (null when there was none).
        /// </summary>
        public override string ToString()
        {
            return this.root?.ToString();
        }
    }
}
