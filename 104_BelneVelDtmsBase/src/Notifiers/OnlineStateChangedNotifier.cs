/*
 * Reports the owner's new online state, a boolean, to the container's DTM events together with the
 * owner's system tag, through the owner's Invoke.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class OnlineStateChangedNotifier : ParametrizedNotifierBase<IDtmEvents, bool>
    {
        public OnlineStateChangedNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        protected override void Send(IDtmEvents target, bool data)
        {
            target.OnOnlineStateChanged(Owner.SystemTag, data);
        }
    }
}
