/*
 * Backs the read-write integer variable $CP_VEL_MODE. When the motion implements
 * IMotionFeatureDynamicLin, reads and writes go to that feature. Otherwise the value lives in a
 * local field that starts at 0.
 */
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
    internal class DynamicLinMemoryValue : MotionMemoryValue
    {
        private int currentValue;

        public DynamicLinMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration) : base(scope, variableDeclaration)
        {
            this.currentValue = 0;
        }

        public override string Name => "$CP_VEL_MODE";

        public override IAccessRule AccessRule => BelneVel.KrlInterpreter.Memory.Rules.AccessRules.ReadAndWrite;

        protected override void OnMotionAssigned(IMotionExecution motion)
        {
        }

        protected override object GetValue(IMotionExecution motion, IRequester requester)
        {
            var feature = motion as IMotionFeatureDynamicLin;
            if (feature == null)
            {
                return this.currentValue;                
            }
            return feature.GetDynamicLinMode();
        }

        /// <summary>
        /// Compares with the current value first, so writing the same number neither calls the
        /// feature nor raises Changed. The local field is updated whether or not the feature
        /// exists. Both casts throw InvalidCastException unless the value is a boxed int.
        /// </summary>
        protected override void SetValue(object value, IMotionExecution motion, IRequester requester)
        {
            int current = (int)this.GetValue(motion, Requesters.System);
            int newValue = (int)value;
            if (current == newValue)
            {
                return;
            }

            this.currentValue = (int)value;
            var feature = motion as IMotionFeatureDynamicLin;
            if (feature != null)
            {
                feature.SetDynamicLinMode(this.currentValue);
            }

            this.OnChanged();
        }

        protected override void OnDispose()
        {
        }
    }
}
