/*
 * Answers memory-bank questions for signals, namely the bus instance name "owner\bank" and a bit
 * offset, from an XML generation context fetched on first use. The context is cached alongside the
 * FDT signal provider. The cache is dropped when the active device controller context changes or
 * when that provider reports content or signal changes. Dropping it also unsubscribes from the
 * provider, and the next query fetches both again and resubscribes. There is no thread
 * synchronization.
 */
using System;
using Syritia.SignalConnection;
using Syritia.UIFramework;
using JetBrains.Annotations;

namespace BelneVel.SignalConnection.Common
{
    internal class MemoryBankProvider
    {
        private readonly ISignalConnection signalService;
        private readonly IXmlGenerationService xmlGenerateService;

        private ISignalProvider currentFdtSignalProvider;
        private IXmlGenerationContext currentGenerationContext;

        /// <summary>
        /// The controller context is used only for its ValueChanged subscription. That handler is
        /// never removed and captures this instance, so the context keeps the provider reachable.
        /// </summary>
        public MemoryBankProvider([NotNull] ISignalConnection signalService, [NotNull] IContext activeDeviceControllerContext, [NotNull] IXmlGenerationService xmlGenerateService)
        {
            if (signalService == null)
            {
                throw new ArgumentNullException("signalService");
            }

            if (activeDeviceControllerContext == null)
            {
                throw new ArgumentNullException("activeDeviceControllerContext");
            }

            if (xmlGenerateService == null)
            {
                throw new ArgumentNullException("xmlGenerateService");
            }

            this.signalService = signalService;
            this.xmlGenerateService = xmlGenerateService;

            this.currentGenerationContext = null;
            this.currentFdtSignalProvider = null;

            this.ClearFieldbusData();

            activeDeviceControllerContext.ValueChanged += (s, e) => this.ClearFieldbusData();
        }

        /// <summary>
        /// Returns null when the signal has no memory bank; otherwise it joins the owner name, a
        /// backslash and the bank name, e.g. "Bus1\Bank2".
        /// </summary>
        public string GetBusInstanceName(ConnectableSignal signal)
        {
            this.LoadFieldbusData();

            var memoryBank = this.currentGenerationContext.GetMemoryBank(signal);
            return memoryBank == null ? null : memoryBank.Owner.Name + "\\" + memoryBank.Name;
        }

        /// <summary>
        /// Unlike GetBusInstanceName, the offset lookup passes the original IIOSignal behind the
        /// connectable signal, obtained through ConnectionHelper.
        /// </summary>
        public long GetBitOffsetOnBusInstance(ConnectableSignal signal)
        {
            this.LoadFieldbusData();
            return this.currentGenerationContext.GetOffset(ConnectionHelper.GetOriginalSignal<IIOSignal>(signal));
        }

        private void CurrentFdtSignalProviderSignalsChanged(object sender, EventArgs e)
        {
            // because the alignment of memory bank depends on which signal connections are changed, we should clear it on signal list changed.
            // we don't listen to the SignalConnectionChanged here, because all the graph changes will cause the signal connection changed event.
            // But we are only interested in signal connection changes.
            this.ClearFieldbusData();
        }

        private void CurrentFdtSignalProviderContentsChanged(object sender, EventArgs e)
        {
            // cached informations are no longer valid
            this.ClearFieldbusData();
        }

        /// <summary>
        /// The handlers are removed before the field is nulled, so events from an old provider no
        /// longer clear a cache that was rebuilt later.
        /// </summary>
        private void ClearFieldbusData()
        {
            if (this.currentFdtSignalProvider != null)
            {
                this.currentFdtSignalProvider.ContentsChanged -= this.CurrentFdtSignalProviderContentsChanged;
                this.currentFdtSignalProvider.SignalsChanged -= this.CurrentFdtSignalProviderSignalsChanged;
                this.currentFdtSignalProvider = null;
            }

            this.currentGenerationContext = null;
        }

        private void LoadFieldbusData()
        {
            // The two caches are filled independently; each is fetched again only on the first
            // query after a clear.
            if (this.currentGenerationContext == null)
            {
                this.currentGenerationContext = this.xmlGenerateService.GetGenerationContext();
            }

            if (this.currentFdtSignalProvider == null)
            {
                // GetFdtAdapter must return a provider, because its events are subscribed to right
                // away.
                this.currentFdtSignalProvider = this.signalService.GetFdtAdapter();
                this.currentFdtSignalProvider.ContentsChanged += this.CurrentFdtSignalProviderContentsChanged;
                this.currentFdtSignalProvider.SignalsChanged += this.CurrentFdtSignalProviderSignalsChanged;
            }
        }
    }
}
