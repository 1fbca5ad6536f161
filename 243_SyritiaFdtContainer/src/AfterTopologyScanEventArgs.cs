using System;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Raised by <see cref="ISyritiaFdtContainer.AfterTopologyScan"/> once the devices a topology scan found are in the project.
    /// </summary>
    public class AfterTopologyScanEventArgs : EventArgs
    {
        public AfterTopologyScanEventArgs(IDtmProxy scannedDtm)
        {
            this.ScannedDtm = scannedDtm;
        }

        /// <summary>The DTM whose channels were scanned.</summary>
        public IDtmProxy ScannedDtm { get; }
    }
}
