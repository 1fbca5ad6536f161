/*
 * Asks a container that hosts ActiveX controls to close a control, passing the string data through
 * the owner's Invoke.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class CloseActiveXControlNotifier : ParametrizedNotifierBase<IFdtActiveX, string>
    {
        public CloseActiveXControlNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Null when the container hosts no ActiveX controls.
        /// </summary>
        public static CloseActiveXControlNotifier Create(IDtmBase owner)
        {
            return owner.Container is IFdtActiveX ? new CloseActiveXControlNotifier(owner) : null;
        }

        protected override void Send(IFdtActiveX target, string data)
        {
            // Unlike the open request, no system tag is sent; only the data string is passed.
            target.CloseActiveXControlRequest(data);
        }
    }
}
