/*
 * Binds the SPTP command to a new SPtpBehaviour.
 */
namespace BelneVel.Common.Technology.Commands
{
    public class SPtpCommand : MovementCommand
    {
        public SPtpCommand() : base(new SPtpBehaviour())
        {

        }
    }
}
