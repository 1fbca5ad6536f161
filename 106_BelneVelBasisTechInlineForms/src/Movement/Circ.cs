/*
 * Declares a movement type that adds nothing to MovementBaseCirc.
 */
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.Movement
{
    public class Circ : MovementBaseCirc
    {
        public Circ()
        {
        }
    }
}
