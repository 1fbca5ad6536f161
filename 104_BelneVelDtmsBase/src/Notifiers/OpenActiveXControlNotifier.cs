/*
 * Asks a container that hosts ActiveX controls to open a control for the owner, passing the string
 * data through the owner's Invoke.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class OpenActiveXControlNotifier : ParametrizedNotifierBase<IFdtActiveX, string>
    {
        public OpenActiveXControlNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Null when the container hosts no ActiveX controls.
        /// </summary>
        public static OpenActiveXControlNotifier Create(IDtmBase owner)
        {
            return owner.Container is IFdtActiveX ? new OpenActiveXControlNotifier(owner) : null;
        }

        protected override void Send(IFdtActiveX target, string data)
        {
            // Unlike the close request, the owner's system tag is sent along with the data.
            target.OpenActiveXControlRequest(Owner.SystemTag, data);
        }
    }
}
