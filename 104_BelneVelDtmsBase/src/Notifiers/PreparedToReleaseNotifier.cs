/*
 * Tells the container's DTM events, with the owner's system tag, that the owner is prepared to be
 * released. It always reports success.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class PreparedToReleaseNotifier : NotifierBase<IDtmEvents>
    {
        public PreparedToReleaseNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        protected override bool Send(IDtmEvents target)
        {
            target.OnPreparedToRelease(Owner.SystemTag);
            return true;
        }
    }
}
