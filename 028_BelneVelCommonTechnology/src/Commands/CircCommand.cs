/*
 * Binds the CIRC command to a new CircBehaviour.
 */
namespace BelneVel.Common.Technology.Commands
{
    public class CircCommand : MovementCommand
    {
        public CircCommand() : base(new CircBehaviour())
        {
        }
    }
}
