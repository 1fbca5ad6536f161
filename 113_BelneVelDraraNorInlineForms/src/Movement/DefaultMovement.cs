/*
 * Movement type that overrides NotfiyParentOnChange to return false.
 */
namespace BelneVel.DraraNor.InlineForms.Movement
{
    public class DefaultMovement : MovementBase
    {
        public override bool NotfiyParentOnChange
        {
            get
            {
                return false;
            }
        }
    }
}
