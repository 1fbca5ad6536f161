/*
 * Tells the container's DTM events that the owner's functions changed, naming the owner by its
 * system tag. The send always reports success.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class FunctionChangedNotifier : NotifierBase<IDtmEvents>
    {
        public FunctionChangedNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        protected override bool Send(IDtmEvents target)
        {
            target.OnFunctionChanged(Owner.SystemTag);
            return true;
        }
    }
}
