/*
 * Ready-made PTP command: a MovementCommand over a default PtpBehaviour, so its Name is PTP.
 */
namespace BelneVel.Common.Technology.Commands
{
    public class PtpCommand : MovementCommand
    {
        public PtpCommand()
            : base(new PtpBehaviour())
        {
        }
    }
}
