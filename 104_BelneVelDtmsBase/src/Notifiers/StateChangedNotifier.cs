/*
 * Reports the owner's new DtmStates value to the container's DTM events as ToString text, so a
 * defined value is sent by its member name.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class StateChangedNotifier : ParametrizedNotifierBase<IDtmEvents, DtmStates>
    {
        public StateChangedNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        protected override void Send(IDtmEvents target, DtmStates data)
        {
            target.OnStateChanged(Owner.SystemTag, data.ToString());
        }
    }
}
