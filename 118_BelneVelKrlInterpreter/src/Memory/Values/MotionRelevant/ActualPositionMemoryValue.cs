/*
 * Exposes the robot's current Cartesian position as the read-only variable $POS_ACT. It listens to
 * the assigned motion's PositionChanged event and relays it as Changed. On each read it does one
 * of two things. If the motion implements IMotionFeaturePositionCalculation, it recomputes the
 * pose from the current joint positions, using the tool frame, base frame and interpolation mode
 * currently held in the scope. Otherwise it takes the motion's own Cartesian position. Writes
 * always throw.
 */
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Values.MotionRelevant
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    internal class ActualPositionMemoryValue : MotionMemoryValue
    {
        private IMotionExecution registeredMotion;

        /// <summary>
        /// Null when the motion does not implement the position-calculation feature, and that null
        /// decides which path ReadValue takes.
        /// </summary>
        private IMotionFeaturePositionCalculation positionCalculation;

        public ActualPositionMemoryValue(IMemoryScope scope, IVariableDeclaration variableDeclaration)
            : base(scope, variableDeclaration)
        {
        }

        public override string Name => "$POS_ACT";

        public override IAccessRule AccessRule => Memory.Rules.AccessRules.ReadOnly;

        protected override void OnMotionAssigned(IMotionExecution motion)
        {
            this.registeredMotion = motion;
            // The as-cast yields null instead of failing when the motion lacks the feature.
            this.positionCalculation = motion as IMotionFeaturePositionCalculation;
            this.registeredMotion.PositionChanged += this.OnPositionChanged;
        }

        protected override void OnDispose()
        {
            if (this.registeredMotion != null)
            {
                this.registeredMotion.PositionChanged -= this.OnPositionChanged;
            }
        }

        protected override object GetValue(IMotionExecution motion, IRequester requester)
        {
            return this.ReadValue();
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations",
            Justification = "Reviewed. Suppression is OK here.")]
        protected override void SetValue(object value, IMotionExecution motion, IRequester requester)
        {
            throw new NotSupportedException("Setting motion value not supported.");
        }

        /// <summary>
        /// Maps KRL interpolation-mode text to InterpolationMode, ignoring case and removing every
        /// '#'. For example, "#tcp" becomes "TCP" and maps to Tool, as does "TOOL", and "BASE" maps
        /// to Base. Any other text throws InvalidOperationException, which propagates out of the
        /// $POS_ACT read.
        /// </summary>
        private static InterpolationMode GetInterpolationMode(string krlInterpolationMode)
        {
            switch (krlInterpolationMode.ToUpperInvariant().Replace("#", string.Empty))
            {
                case "TCP":
                    return InterpolationMode.Tool;
                case "TOOL":
                    return InterpolationMode.Tool;
                case "BASE":
                    return InterpolationMode.Base;
                default:
                    throw new InvalidOperationException(
                        $"Cannot match '{krlInterpolationMode}' to any known '{typeof(InterpolationMode).FullName}'.");
            }
        }

        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            this.OnChanged();
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            Justification = "Reviewed. Suppression is OK here.")]
        private IE6Pos ReadValue()
        {
            if (this.registeredMotion == null)
            {
                // Without a stored motion, returns an E6Pos with every field at zero, including
                // status S and turn T.
                IE6Pos value = new E6Pos
                {
                    X = 0.0,
                    Y = 0.0,
                    Z = 0.0,
                    A = 0.0,
                    B = 0.0,
                    C = 0.0,
                    S = 0,
                    T = 0,
                    E1 = 0.0,
                    E2 = 0.0,
                    E3 = 0.0,
                    E4 = 0.0,
                    E5 = 0.0,
                    E6 = 0.0
                };

                return value;
            }

            // Motions without the calculation feature supply the Cartesian pose themselves, and
            // the scope's frames are not consulted.
            if (this.positionCalculation == null)
            {
                return this.registeredMotion.GetCurrentCartesianPosition();
            }

            // The tool and base frames are cloned before they reach the calculation, so it gets
            // its own copies instead of the objects held in the scope. All three scope values are
            // read as the System requester, not as the caller's requester.
            IFrame toolFrame =
                (IFrame)
                this.Scope.GetValue<IFrame>("$TOOL_C", Requesters.System).Clone();
            IFrame baseFrame =
                (IFrame)
                this.Scope.GetValue<IFrame>("$BASE_C", Requesters.System).Clone();
            InterpolationMode interpolationMode =
                GetInterpolationMode(this.Scope.GetValue<EnumValue>("$IPO_MODE_C", Requesters.System).StringValue);
            return this.positionCalculation.GetCartesianPosition(
                this.registeredMotion.GetCurrentJointPositions(),
                toolFrame,
                baseFrame,
                interpolationMode);
        }
    }
}
