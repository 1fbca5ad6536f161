/*
 * Tells the container's DTM events, with the owner's system tag, that the owner is prepared to
 * release its communication. It always reports success.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class PreparedToReleaseCommunicationNotifier : NotifierBase<IDtmEvents>
    {
        public PreparedToReleaseCommunicationNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        protected override bool Send(IDtmEvents target)
        {
            target.OnPreparedToReleaseCommunication(Owner.SystemTag);
            return true;
        }
    }
}
