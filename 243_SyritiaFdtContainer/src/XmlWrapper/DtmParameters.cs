using BelneVel.Dtms.Common.Xml.DTMParameterSchema;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// A DTM's parameter document (path "FDT") as the DTM gave it.
    /// </summary>
    public class DtmParameters : IDtmParameters
    {
        public DtmParameters(string parameterDocument)
        {
            var root = string.IsNullOrEmpty(parameterDocument) ? null : DTMParameterRoot.Parse(parameterDocument);
            this.DtmDevice = root?.DtmDevice == null ? null : new DtmDeviceParameters(root.DtmDevice);
        }

        public DtmDeviceParameters DtmDevice { get; }
    }
}
