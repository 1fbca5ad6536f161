/*
 * Passes scan response data, together with the invoke id it belongs to, to the container's DTM
 * events. No system tag is sent. Create tests the container once, so that callers can hold a null
 * notifier instead.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class ScanResponseNotifier : ParametrizedActionNotifierBase<IDtmEvents, string>
    {
        public ScanResponseNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Null when the container takes no DTM events.
        /// </summary>
        public static ScanResponseNotifier Create(IDtmBase owner)
        {
            return owner.Container is IDtmEvents ? new ScanResponseNotifier(owner) : null;
        }

        protected override void Send(IDtmEvents target, string invokeId, string data)
        {
            target.OnScanResponse(invokeId, data);
        }
    }
}
