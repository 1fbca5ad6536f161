/*
 * Forwards an application-closed notice with its string data to the container's DTM events,
 * through the owner's Invoke in ParametrizedNotifierBase.
 */
using BelneVel.Dtms.Base.Base;
using Jigfdt.Fdt100;

namespace BelneVel.Dtms.Base.Notifiers
{
    public sealed class ApplicationClosedNotifier : ParametrizedNotifierBase<IDtmEvents, string>
    {
        public ApplicationClosedNotifier(IDtmBase owner)
            : base(owner)
        {
        }

        protected override void Send(IDtmEvents target, string data)
        {
            target.OnApplicationClosed(data);
        }
    }
}
