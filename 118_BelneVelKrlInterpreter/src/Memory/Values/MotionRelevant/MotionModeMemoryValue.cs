/*
 * Backs the read-write enum variable $MOTION_MODE. If the motion implements
 * IMotionFeatureMotionMode, reads wrap its current mode text in a new EnumValue, and writes pass
 * the new value's text to the feature. Otherwise a local value that starts as STANDARD is read and
 * written.
 */
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
    internal class MotionModeMemoryValue : MotionMemoryValue
    {
        private EnumValue currentValue;

        public MotionModeMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration) : base(scope, variableDeclaration)
        {
            this.currentValue = new EnumValue("STANDARD");
        }

        public override string Name => "$MOTION_MODE";

        public override IAccessRule AccessRule => BelneVel.KrlInterpreter.Memory.Rules.AccessRules.ReadAndWrite;

        protected override void OnMotionAssigned(IMotionExecution motion)
        {
        }

        protected override object GetValue(IMotionExecution motion, IRequester requester)
        {
            var feature = motion as IMotionFeatureMotionMode;
            if (feature == null)
            {
                return this.currentValue;                
            }
            return new EnumValue(feature.GetCurrentMotionMode());
        }

        /// <summary>
        /// Returns early when the new value compares equal to the current one, so the feature is
        /// not called and Changed is not raised. The value must be an EnumValue or the cast throws.
        /// The local field is updated whether or not the feature exists.
        /// </summary>
        protected override void SetValue(object value, IMotionExecution motion, IRequester requester)
        {
            EnumValue current = (EnumValue)this.GetValue(motion, Requesters.System);
            EnumValue newValue = (EnumValue)value;
            if (current == newValue)
            {
                return;
            }
            
            this.currentValue = (EnumValue)value;   
            var feature = motion as IMotionFeatureMotionMode;
            if (feature != null)
            {
                feature.SetMotionMode(this.currentValue.StringValue);
            }
            
            this.OnChanged();
        }

        protected override void OnDispose()
        {
        }
    }
}
