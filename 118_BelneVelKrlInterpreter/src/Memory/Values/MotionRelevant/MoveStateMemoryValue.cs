/*
 * Reports $MOVE_STATE, the kind of motion statement the robot is currently executing, as a
 * read-only enum. Unlike the other motion values, it is driven by the robot interpreter's motion
 * queue, received through RegisterInterpreter, and not by the assigned motion. Each queue change
 * recomputes the state from the queue's current target and raises Changed only when the text
 * differs. A write always throws VariableReadonlyException.
 */
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
    internal class MoveStateMemoryValue : MotionMemoryValue, IMemoryInterpreterAccess
    {
        /// <summary>
        /// Holds the enum text; it is NONE until an interpreter is registered.
        /// </summary>
        private string currentValue;
        
        private IMotionQueue motionQueue;
        
        public MoveStateMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration) : base(scope, variableDeclaration)
        {
            this.currentValue = "NONE";
        }

        /// <summary>
        /// Interpreters of any type other than Robot are ignored, leaving any earlier subscription
        /// in place. Registering another robot interpreter first detaches from the previous queue,
        /// so only one queue feeds this value at a time.
        /// </summary>
        public void RegisterInterpreter(IMutableKrlInterpreter krlInterpreter)
        {
            if (krlInterpreter.InterpreterType != InterpreterType.Robot)
            {
                return;
            }

            if (this.motionQueue != null)
            {
                this.motionQueue.Changed -= this.OnMotionQueueChanged;
                this.motionQueue = null;
            }

            this.motionQueue = krlInterpreter.MotionQueue;
            this.motionQueue.Changed += this.OnMotionQueueChanged;
            // Initialises the state from the queue's current target without raising Changed.
            this.currentValue = MoveStateMemoryValue.GetMoveState(this.motionQueue.CurrentTarget);
        }

        public override IAccessRule AccessRule => BelneVel.KrlInterpreter.Memory.Rules.AccessRules.ReadOnly;

        public override string Name => "$MOVE_STATE";

        /// <summary>
        /// Builds a new EnumValue from the stored text on every read; the motion argument is not
        /// used.
        /// </summary>
        protected override object GetValue(IMotionExecution motion, IRequester requester)
        {
            return new EnumValue(this.currentValue);
        }

        protected override void OnDispose()
        {
            if (this.motionQueue != null)
            {
                this.motionQueue.Changed -= this.OnMotionQueueChanged;
            }

            this.motionQueue = null;
        }

        protected override void OnMotionAssigned(IMotionExecution motion)
        {
        }

        protected override void SetValue(object value, IMotionExecution motion, IRequester requester)
        {
            throw new VariableReadonlyException(this.Name);
        }

        /// <summary>
        /// Maps the target's statement type to its move-state text. Relative and absolute spline
        /// variants share a name, e.g. an IKrlSLinRelStatement gives SPLINE_LIN. A null target, a
        /// null statement or an unlisted statement type gives NONE.
        /// </summary>
        private static string GetMoveState(IMotionTarget target)
        {
            var krlTarget = target?.Statement;
            if (krlTarget == null)
            {
                return "NONE";
            }
            
            
            switch (krlTarget)
            {
                case IKrlPtpStatement _:
                    return "PTP_SINGLE";
                case IKrlLinStatement _:
                    return "LIN_SINGLE";
                case IKrlCircStatement _:
                    return "CIRC_SINGLE";  
                case IKrlSPtpStatement _:
                case IKrlSPtpRelStatement _:
                    return "SPLINE_PTP";
                case IKrlSLinStatement _:
                case IKrlSLinRelStatement _:
                    return "SPLINE_LIN";
                case IKrlSCircStatement _:
                case IKrlSCircRelStatement _:
                    return "SPLINE_CIRC";
                case IKrlSplStatement _:
                case IKrlSplRelStatement _:
                    return "SPLINE_SPL";
                default:
                    return "NONE";
            }
        }
        
        private void OnMotionQueueChanged(object sender, MotionQueueChangedEventArgs e)
        {
            // When the queue has no current target, the last state is kept instead of switching to
            // NONE.
            if (this.motionQueue.CurrentTarget == null)
            {
                return;
            }
            
            var newState = GetMoveState(this.motionQueue.CurrentTarget);

            if (newState == this.currentValue)
            {
                return;
            }

            this.currentValue = newState;
            this.OnChanged();
        }
    }
}
