/*
 * Asks the container to save the owner, named by its system tag. The container's answer is
 * returned as the send result.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class SaveRequestNotifier : NotifierBase<IFdtContainer>
    {
        public SaveRequestNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        protected override bool Send(IFdtContainer target)
        {
            return target.SaveRequest(Owner.SystemTag);
        }
    }
}
