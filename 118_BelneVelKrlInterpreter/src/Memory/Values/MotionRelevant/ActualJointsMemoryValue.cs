/*
 * Exposes the robot's current axis angles as the read-only variable $AXIS_ACT. Once a motion is
 * assigned, the value subscribes to that motion's PositionChanged event and forwards each
 * notification as its own Changed event, so readers know to fetch again. Each read asks the motion
 * for its current joint positions rather than caching them. Writes always throw, and disposal
 * detaches the handler.
 */
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    internal class ActualJointsMemoryValue : MotionMemoryValue
    {
        /// <summary>
        /// Set by OnMotionAssigned; OnDispose unsubscribes through this same reference, so it must
        /// stay the motion that was subscribed to.
        /// </summary>
        private IMotionExecution registeredMotion;

        public ActualJointsMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
            : base(scope, variableDeclaration)
        {
        }

        public override string Name => "$AXIS_ACT";

        public override IAccessRule AccessRule => Memory.Rules.AccessRules.ReadOnly;

        protected override void OnMotionAssigned(IMotionExecution motion)
        {
            this.registeredMotion = motion;
            this.registeredMotion.PositionChanged += this.OnPositionChanged;
        }

        protected override void OnDispose()
        {
            if (this.registeredMotion != null)
            {
                this.registeredMotion.PositionChanged -= this.OnPositionChanged;
            }
        }

        /// <summary>
        /// Ignores the motion argument and reads through registeredMotion, which is the same object
        /// the base class passed to OnMotionAssigned.
        /// </summary>
        protected override object GetValue(IMotionExecution motion, IRequester requester)
        {
            return this.ReadValue();
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations",
            Justification = "Reviewed. Suppression is OK here.")]
        protected override void SetValue(object value, IMotionExecution motion, IRequester requester)
        {
            // Throwing here means a requester that gets past the access check still cannot change
            // the axis values.
            throw new NotSupportedException("Setting motion value not supported.");
        }

        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            this.OnChanged();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Reviewed. Suppression is OK here.")]
        private IE6Axis ReadValue()
        {
            // Without a stored motion, the fallback is an E6Axis with all six robot axes and all
            // six external axes at 0.0.
            if (this.registeredMotion != null)
            {
                return this.registeredMotion.GetCurrentJointPositions();
            }

            IE6Axis value = new E6Axis
            {
                A1 = 0.0,
                A2 = 0.0,
                A3 = 0.0,
                A4 = 0.0,
                A5 = 0.0,
                A6 = 0.0,
                E1 = 0.0,
                E2 = 0.0,
                E3 = 0.0,
                E4 = 0.0,
                E5 = 0.0,
                E6 = 0.0
            };

            return value;
        }
    }
}
