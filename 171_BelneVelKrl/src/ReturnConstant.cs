/*
 * Return variant that also stores the returned value as a Constant.
 */
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    internal class ReturnConstant : Return
    {
        public Constant Constant { get; set; }
    }
}
