/*
 * Serves one of three read-only distance variables, chosen by the DistanceType given to the
 * constructor: Last gives $DIST_LAST, Next gives $DIST_NEXT, and any other value gives $DISTANCE.
 * Values come from the motion only if it implements IMotionFeatureDistanceDataProvider. In that
 * case the object subscribes to DistanceChanged and re-raises it as Changed. Without that feature
 * every read returns 0.0 and no change events occur.
 */
using System;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
    internal class DistanceMemoryValue : MotionMemoryValue
    {
        private readonly DistanceType distanceType;

        /// <summary>
        /// Stays null until a motion with the distance feature is assigned, and also for motions
        /// lacking it; GetValue and OnDispose both check for that.
        /// </summary>
        private IMotionFeatureDistanceDataProvider distanceDataProviderMotionSupport;

        public DistanceMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration,
            DistanceType distanceType) : base(scope, variableDeclaration)
        {
            this.distanceType = distanceType;
        }

        public override IAccessRule AccessRule => BelneVel.KrlInterpreter.Memory.Rules.AccessRules.ReadOnly;

        public override string Name
        {
            get
            {
                switch (this.distanceType)
                {
                    case DistanceType.Last:
                        return "$DIST_LAST";
                    case DistanceType.Next:
                        return "$DIST_NEXT";
                    // Any DistanceType other than Last and Next is named $DISTANCE, and GetValue
                    // applies the same fallback by returning the Distance field.
                    default:
                        return "$DISTANCE";
                }
            }
        }

        protected override object GetValue(IMotionExecution motion, IRequester requester)
        {
            return this.GetValue();
        }

        protected override void OnDispose()
        {
            if (this.distanceDataProviderMotionSupport != null)
            {
                this.distanceDataProviderMotionSupport.DistanceChanged -= this.OnDistanceChanged;
            }
        }

        protected override void OnMotionAssigned(IMotionExecution motion)
        {
            this.distanceDataProviderMotionSupport = motion as IMotionFeatureDistanceDataProvider;
            // The subscription is made only when the feature exists, so OnDispose unsubscribes
            // only in that case too.
            if (this.distanceDataProviderMotionSupport != null)
            {
                this.distanceDataProviderMotionSupport.DistanceChanged += this.OnDistanceChanged;
            }
        }

        protected override void SetValue(object value, IMotionExecution motion, IRequester requester)
        {
        }

        /// <summary>
        /// Fetches a fresh set of distance values from the provider on every read and picks the
        /// field matching distanceType, e.g. Next returns the Next field.
        /// </summary>
        private double GetValue()
        {
            if (this.distanceDataProviderMotionSupport == null)
            {
                return 0.0;
            }

            switch (this.distanceType)
            {
                case DistanceType.Last:
                    return this.distanceDataProviderMotionSupport.GetDistanceValues().Last;
                case DistanceType.Next:
                    return this.distanceDataProviderMotionSupport.GetDistanceValues().Next;
                default:
                    return this.distanceDataProviderMotionSupport.GetDistanceValues().Distance;
            }
        }

        /// <summary>
        ///     Ons the distance changed described by sender.
        /// </summary>
        /// <param name="sender">   Source of the event. </param>
        /// <param name="e">        Event information. </param>
        private void OnDistanceChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }
    }
}
