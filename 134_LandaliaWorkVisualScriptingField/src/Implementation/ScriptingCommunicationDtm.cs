using System.Collections.Generic;
using System.Linq;

using Syritia.Fdt.Container;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Implementation with access to the communication DTM.
    /// </summary>
    /// <seealso cref="ScriptingDeviceDtm" />
    /// <seealso cref="IScriptingCommunicationDtm" />
    /// <seealso cref="IReplaceProfinetDevice" />
    internal abstract class ScriptingCommunicationDtm : ScriptingDeviceDtm, IScriptingCommunicationDtm, IReplaceProfinetDevice
    {
        private readonly IDtmProxy dtmProxy;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingCommunicationDtm" /> class.
        /// </summary>
        /// <param name="internalDtmProxy">The internal DTM proxy.</param>
        protected ScriptingCommunicationDtm(IDtmProxy internalDtmProxy)
            : base(internalDtmProxy)
        {
            this.dtmProxy = internalDtmProxy;
        }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <returns>The list.</returns>
        IEnumerable<IScriptingDeviceDtm> IScriptingCommunicationDtm.GetDevices()
        {
            foreach (var child in this.dtmProxy.DtmChildren)
            {
                yield return new ScriptingDeviceDtm(child);
            }
        }

        /// <summary>
        /// Adds the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        void IScriptingCommunicationDtm.Add(IScriptingDeviceDtm device)
        {
            // The first usable channel is taken. If none exists, First throws
            // InvalidOperationException.
            var channel = this.dtmProxy.GetListOfFdtChannelProxyUsableForAddOperation(device.InternalDtmProxy).First();
            this.dtmProxy.Add(channel, device.InternalDtmProxy, true);
        }
    }
}
