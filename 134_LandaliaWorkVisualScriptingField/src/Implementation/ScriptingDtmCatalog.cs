/*
 * Adapts a DTM catalog for scripting: each lookup forwards to the catalog and wraps every proxy it
 * returns in a new ScriptingDeviceDtm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Wraps an <see cref="IDtmCatalog" />.
    /// </summary>
    public class ScriptingDtmCatalog : IScriptingDtmCatalog
    {
        private readonly IDtmCatalog dtmCatalog;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingDtmCatalog"/> class.
        /// </summary>
        /// <param name="dtmCatalog">The <see cref="IDtmCatalog" /> to wrap.</param>
        internal ScriptingDtmCatalog(IDtmCatalog dtmCatalog)
        {
            this.dtmCatalog = dtmCatalog;
        }

        /// <inheritdoc />
        public IScriptingDeviceDtm GetDevice(string vendor, string productCode, string revisionNo)
        {
            return new ScriptingDeviceDtm(dtmCatalog.FindDevice(vendor, productCode, revisionNo));
        }

        /// <inheritdoc />
        public IEnumerable<IScriptingDeviceDtm> GetDevices(string vendor, string productCode)
        {
            // Select is deferred, so the catalog is searched and fresh wrappers are built each
            // time the result is enumerated.
            return dtmCatalog.FindDevices(vendor, productCode).Select(dtmProxy => new ScriptingDeviceDtm(dtmProxy));
        }

        /// <inheritdoc />
        public IEnumerable<IScriptingDeviceDtm> GetDevices(string displayName)
        {
            // Scans all catalog types and keeps those whose Name contains displayName as a
            // case-sensitive substring. The typed range variable casts each entry to IDtmProxy, so
            // an entry of another type throws InvalidCastException during enumeration.
            return from IDtmProxy iDtmProxy in dtmCatalog.DtmTypes
                   where iDtmProxy.Name.Contains(displayName)
                   select new ScriptingDeviceDtm(iDtmProxy);
        }
    }
}
