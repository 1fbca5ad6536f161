/*
 * Orders the HDAT fields within their inline-form group for a Hop: height at 0, approximation
 * distance at 1 and velocity at 2 in each group. Both accelerations always get -1. The destination
 * fields also get -1 while the Hop hides its target group. All other names fall back to the base
 * rule.
 */
using BelneVel.BasisTech.InlineForms.Movement;
using BelneVel.Common.Technology.Krl.Attributes;
using BelneVel.Common.Technology.MovementBasics;

namespace BelneVel.BasisTech.InlineForms.HopStructureParameter
{
    [ValueNamePrefix("Landalia.MovementData")]
    public class MovementDataHop : MovementDataHdat
    {
        public MovementDataHop(MovementBase provider) : base(provider)
        {
        }

        protected override int GetPositionInParameterList(string propertyName)
        {
            // The cast throws InvalidCastException when the provider is not a Hop, even for start
            // fields that never read it.
            var data = (Hop) this.provider;

            if (propertyName == "StartPositionVelocity")
            {
                return 2;
            }
            else if (propertyName == "StartPositionHeight")
            {
                return 0;
            }
            else if (propertyName == "StartPosApproximationDistance")
            {
                return 1;
            }
            else if (propertyName == "StartPosAcceleration")
            {
                return -1;
            }
            else if (propertyName == "DestPositionVelocity")
            {
                if (!data.IsHopTargetParamGroupVisible) return -1;
                return 2;
            }
            else if (propertyName == "DestPositionHeight")
            {
                if (!data.IsHopTargetParamGroupVisible) return -1;
                return 0;
            }
            else if (propertyName == "DestPosApproximationDistance")
            {
                if (!data.IsHopTargetParamGroupVisible) return -1;
                return 1;
            }
            else if (propertyName == "DestPosAcceleration")
            {
                return -1;
            }
            return base.GetPositionInParameterList(propertyName);
        }
    }
}
