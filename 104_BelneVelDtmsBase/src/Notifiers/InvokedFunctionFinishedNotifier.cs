/*
 * Reports to the container's DTM events that the function with the given invoke id finished, with
 * the boolean as its result. No system tag is sent.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class InvokedFunctionFinishedNotifier : ParametrizedActionNotifierBase<IDtmEvents, bool>
    {
        public InvokedFunctionFinishedNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        protected override void Send(IDtmEvents target, string invokeId, bool data)
        {
            target.OnInvokedFunctionFinished(invokeId, data);
        }
    }
}
