/*
 * Adjusts SPTP movement data: it sets where movement parameters sit in the parameter list, and
 * which unit and upper limit the approximation distance uses. Anything it does not handle falls
 * back to MovementDataPdat. The positions depend on live provider state: whether blending is
 * enabled, whether the provider is a spline on its PTP fold, and the $EX_AX_NUM variable. The same
 * property can therefore get a different answer from one call to the next.
 */
using BelneVel.Common.Technology.Krl.Attributes;

namespace BelneVel.Common.Technology.MovementBasics.Structures
{
    [ValueNamePrefix("Landalia.MovementData")]
    public class MovementDataSptp : MovementDataPdat
    {
        public MovementDataSptp(MovementBase provider)
            : base(provider)
        {
        }

        /// <summary>
        /// GearJerk, Acceleration and ApproximationDistance are checked before the spline test, so
        /// their answers hold whatever the provider type is.
        /// </summary>
        protected internal override int GetPositionInParameterList(string propertyName)
        {
            if (propertyName == nameof(GearJerk))
            {
                return -1;
            }

            if (propertyName == nameof(Acceleration))
            {
                return 1;
            }

            if (propertyName == nameof(ApproximationDistance))
            {
                // With blending off, ApproximationDistance gets -1, the same value GearJerk always
                // gets; with blending on it takes slot 2.
                if (!this.provider.IsBlendingEnabled)
                {
                    return -1;
                }

                return 2;
            }

            // Each IgnoreEXAXn gets slot n+2 only while $EX_AX_NUM is greater than n-1. With
            // $EX_AX_NUM = 2, IgnoreEXAX1 returns 3, IgnoreEXAX2 returns 4, and IgnoreEXAX3 falls
            // through to the base class.
            if (this.provider is SplineBase splineBase && splineBase.IsOnPtpSplineFold)
            {
                if (propertyName == nameof(IgnoreEXAX1) && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 0)
                {
                    return 3;
                }

                if (propertyName == nameof(IgnoreEXAX2) && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 1)
                {
                    return 4;
                }

                if (propertyName == nameof(IgnoreEXAX3) && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 2)
                {
                    return 5;
                }

                if (propertyName == nameof(IgnoreEXAX4) && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 3)
                {
                    return 6;
                }

                if (propertyName == nameof(IgnoreEXAX5) && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 4)
                {
                    return 7;
                }

                if (propertyName == nameof(IgnoreEXAX6) && this.provider.Variables.GetIntVariable("$EX_AX_NUM") > 5)
                {
                    return 8;
                }
            }

            return base.GetPositionInParameterList(propertyName);
        }

        protected internal override string GetUnit(string propertyName)
        {
            if (propertyName == nameof(ApproximationDistance))
            {
                // An unset configuration value defaults to C_DIS and so yields mm; only the exact
                // string C_PTP gives percent.
                return this.provider.Configuration.GetValue<string>("BelneVel.Techhandler.MovementBasics.MovementBase.DistCriterionPTP", "C_DIS") == "C_PTP" ? "%" : "mm";
            }

            return base.GetUnit(propertyName);
        }

        protected internal override double GetMax(string propertyName)
        {
            if (propertyName == nameof(ApproximationDistance))
            {
                // Uses the same configuration test as GetUnit, so the limit matches the unit: 100
                // for percent and 1000 for millimetres.
                return this.provider.Configuration.GetValue<string>("BelneVel.Techhandler.MovementBasics.MovementBase.DistCriterionPTP", "C_DIS") == "C_PTP" ? 100 : 1000;
            }

            return base.GetMax(propertyName);
        }
    }
}
