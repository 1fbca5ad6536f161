using System;
using Jigfdt.FdtFa;

namespace Syritia.Fdt.Container
{
    public partial class SyritiaFdtContainer : IFdtFaProcessImageControl
    {
        /// <summary>
        /// Asks an initialised FDT-FA DTM for its process image; it answers through
        /// <see cref="OnGetProcessImageOperationFinished"/>. False for other DTMs.
        /// </summary>
        public bool GetFdtFaProcessImageParameterRequest(IDtmProxy dtmProxy)
        {
            if (dtmProxy == null || !this.EnsureIsInitialized(dtmProxy))
            {
                return false;
            }

            var processImageDtm = ((IProjectNode)dtmProxy).EncapsulatedObject as IDtmProcessImage;
            return processImageDtm != null && processImageDtm.GetProcessImageRequest(Guid.NewGuid().ToString());
        }
    }
}
