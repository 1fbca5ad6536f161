using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;
using Resources = Landalia.TechnologyCore.Properties.Resources;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Extension methods for parameter builders to ease definition of motion command parameters.
    /// </summary>
    public static class ParameterBuilderMotionExtensions
    {
        /// <summary>
        /// Adds translational acceleration.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="movementDataParameter">The motion data parameter.</param>
        /// <param name="setupActions">Additional setup actions to configure the resulting parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// builder
        /// or
        /// movementDataParameter
        /// </exception>
        public static T AddAcceleration<T>(this T builder, IVariableCommandParameter movementDataParameter, params Action<FluentDoubleReferenceParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (movementDataParameter == null)
            {
                throw new ArgumentNullException(nameof(movementDataParameter));
            }

            var parameter = builder
                .CreateDoubleReferenceParameter("Acceleration", movementDataParameter)
                .WithDisplayName(Resources.AccelerationDisplayName)
                .WithRange(0, 100)
                .WithUnit("%")
                .WithGroup(Resources.MotionDataGroupName)
                .WithGetter<IKrlLDat>(x => x.Acceleration)
                .WithSetter<IKrlLDat>((x, v) => x.Acceleration = v)
                .IsPersistent(false);

            // Setup actions run after the defaults and before Done, so they can override the
            // range, unit or group. An explicitly passed null array makes the foreach throw a
            // NullReferenceException.
            foreach (var action in setupActions)
            {
                action(parameter);
            }

            // Done runs only after every setup action, so the finished parameter reflects their
            // changes.
            parameter.Done();

            return builder;
        }

        /// <summary>
        /// Adds a translational acceleration parameter for PTP, SPTP, SLIN, and CIRC motion commands.
        /// </summary>
        /// <typeparam name="T">The type of the builder.</typeparam>
        /// <param name="builder">The parameter builder.</param>
        /// <param name="movementDataParameter">The movement data parameter.</param>
        /// <returns>The parameter builder.</returns>
        public static T AddAccelerationPtp<T>(this T builder, IVariableCommandParameter movementDataParameter)
            where T : class, IParameterBuilder
        {
            // Local functions are used instead of typed lambdas, so the value is read through
            // GetValue<IKrlPDat> rather than the LDat accessors used by AddAcceleration.
            double? Getter(ICommandParameter md) => md.GetValue<IKrlPDat>().Acceleration;
            void Setter(ICommandParameter md, double? value) => md.GetValue<IKrlPDat>().Acceleration = value;

            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (movementDataParameter == null)
            {
                throw new ArgumentNullException(nameof(movementDataParameter));
            }

            builder
                .CreateDoubleReferenceParameter("Acceleration", movementDataParameter)
                .WithDisplayName(Resources.AccelerationDisplayName)
                .WithRange(0, 100)
                .WithUnit("%")
                .WithGroup(Resources.MotionDataGroupName)
                .WithGetter(Getter)
                .WithSetter(Setter)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the approximation distance parameter.
        /// </summary>
        /// <typeparam name="T">The type of the builder.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <param name="movementDataParameter">The movement data parameter.</param>
        /// <returns>The parameter builder.</returns>
        public static T AddApproximationDistance<T>([NotNull] this T builder, IVariableCommandParameter movementDataParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (movementDataParameter == null)
            {
                throw new ArgumentNullException(nameof(movementDataParameter));
            }

            builder
                .CreateDoubleReferenceParameter("ApproximationDistance", movementDataParameter)
                .WithRange(0, 500)
                .WithVisibility(false)
                .WithDisplayName(Resources.ApproximationDistanceDisplayName)
                .WithGroup(Resources.MotionDataGroupName)
                .WithGetter<IKrlLDat>(x => x.ApproximationDistance)
                .WithSetter<IKrlLDat>((x, value) => x.ApproximationDistance = value)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the approximation distance parameter for PTP, SPTP, LIN, CIRC commands.
        /// </summary>
        /// <typeparam name="T">The type of the builder.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <param name="movementDataParameter">The movement data parameter.</param>
        /// <returns>The builder.</returns>
        public static T AddApproximationDistancePtp<T>([NotNull] this T builder, IVariableCommandParameter movementDataParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (movementDataParameter == null)
            {
                throw new ArgumentNullException(nameof(movementDataParameter));
            }

            builder
                .CreateDoubleReferenceParameter("ApproximationDistance", movementDataParameter)
                .WithRange(0, 500)
                .WithVisibility(false)
                .WithDisplayName(Resources.ApproximationDistanceDisplayName)
                .WithGroup(Resources.MotionDataGroupName)
                .WithGetter<IKrlPDat>(x => x.ApproximationDistance)
                .WithSetter<IKrlPDat>((v, value) => v.ApproximationDistance = value)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds an APX enable parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddApxEnabled<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // APX is off by default.
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateBoolParameter("ApxEnabled")
                .WithDisplayName(Resources.ApxEnabledDisplayName)
                .WithKrlParameterName("Landalia.APXEnabled", 500)
                .WithValue(false)
                .WithGroup(Resources.MotionDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the axes acceleration.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="movementDataParameter">The motion data parameter.</param>
        /// <param name="setupActions">Additional setup actions to configure the resulting parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">
        /// builder
        /// or
        /// movementDataParameter
        /// </exception>
        public static T AddAxisAcceleration<T>([NotNull] this T builder, IVariableCommandParameter movementDataParameter, params Action<FluentDoubleReferenceParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            // One "AxisAcceleration" parameter serves both data kinds. When the value is an
            // IKrlPDat, it reads that type's Acceleration. Any other value is read as
            // IKrlLDat.AxisAcceleration.
            double? GetAcceleration(ICommandParameter p)
            {
                if (p.Value is IKrlPDat ptp)
                {
                    return ptp.Acceleration;
                }

                return p.GetValue<IKrlLDat>().AxisAcceleration;
            }

            // Writes to the same field that GetAcceleration reads, so a value set through this
            // parameter reads back unchanged for either data kind.
            void SetAcceleration(ICommandParameter p, double? value)
            {
                if (p.Value is IKrlPDat ptp)
                {
                    ptp.Acceleration = value;
                }
                else
                {
                    p.GetValue<IKrlLDat>().AxisAcceleration = value;
                }
            }

            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (movementDataParameter == null)
            {
                throw new ArgumentNullException(nameof(movementDataParameter));
            }

            // Unlike AddAcceleration, this parameter is not required, so the value may be left
            // empty.
            var parameter = builder
                .CreateDoubleReferenceParameter("AxisAcceleration", movementDataParameter)
                .WithDisplayName(Resources.AxisAccelerationDisplayName)
                .Required(false)
                .WithRange(0, 100)
                .WithUnit("%")
                .WithGroup(Resources.MotionDataGroupName)
                .WithGetter(GetAcceleration)
                .WithSetter(SetAcceleration);

            // Setup actions run after the getter and setter are attached, so they can still
            // replace them.
            foreach (var action in setupActions)
            {
                action(parameter);
            }

            parameter.Done();

            return builder;
        }

        /// <summary>
        /// Adds the axes velocity.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="movementDataParameter">The motion data parameter.</param>
        /// <param name="setupActions">Additional setup actions to configure the resulting parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">
        /// builder
        /// or
        /// movementDataParameter
        /// </exception>
        public static T AddAxisVelocity<T>([NotNull] this T builder, IVariableCommandParameter movementDataParameter, params Action<FluentDoubleReferenceParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (movementDataParameter == null)
            {
                throw new ArgumentNullException(nameof(movementDataParameter));
            }

            var parameter = builder
                .CreateDoubleReferenceParameter("AxisVelocity", movementDataParameter)
                .WithRange(0, 100)
                .WithVisibility(false)
                .WithUnit("%")
                .WithDisplayName(Resources.AxisVelocityDisplayName)
                .WithGroup(Resources.MotionDataGroupName)
                .WithGetter<IKrlLDat>(x => x.AxisVelocity)
                .WithSetter<IKrlLDat>((x, value) => x.AxisVelocity = value);

            // Setup actions run after the defaults, so they can override them before Done is
            // called.
            foreach (var action in setupActions)
            {
                action(parameter);
            }

            parameter.Done();

            return builder;
        }

        /// <summary>
        /// Adds the base index.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableParameter">The variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddBaseIndex<T>(this T builder, IVariableCommandParameter variableParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (variableParameter == null)
            {
                throw new ArgumentNullException(nameof(variableParameter));
            }

            builder
                .CreateIntReferenceParameter("BaseIndex", variableParameter)
                .WithDisplayName(Resources.BaseIndexDisplayName)
                .WithGroup(Resources.FrameDataGroupName)
                .WithGetter<IKrlFDat>(x => x.BaseNumber.GetValueOrDefault())
                .WithSetter<IKrlFDat>((x, v) => x.BaseNumber = v)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the type of the circ mode.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddCircType<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // "#BASE" is the default, matching the CircularType default in AddMovementData.
            builder
                .CreateStringParameter("CircType")
                .WithAllowedValue("#BASE", Resources.CircTypeBaseDisplayName)
                .WithAllowedValue("#PATH", Resources.CircTypePathDisplayName)
                .WithValue("#BASE")
                .WithGroup(Resources.MotionDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the type of the circ mode.
        /// </summary>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableParameter">The variable parameter.</param>
        /// <param name="setupActions">Additional setup actions to configure the resulting parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddCircType<T>([NotNull] this T builder, [NotNull] VariableCommandParameter variableParameter, params Action<FluentStringReferenceParameter>[] setupActions)
            where T : class, IParameterBuilder

        {
            // Turns the enum member into the allowed-value spelling: Base becomes "BASE" and then
            // "#BASE". This only matches the allowed values below while the enum member names
            // equal them apart from case.
            string Getter(ICommandParameter p)
            {
                var circType = p.GetValue<IKrlLDat>().CircularType.ToString().ToUpperInvariant();
                return "#" + circType;
            }

            // Removes every leading '#' and parses the rest without regard to case, so "#PATH" and
            // "path" give the same member. An unknown name makes Enum.Parse throw an
            // ArgumentException, and a null value throws when TrimStart is called.
            void Setter(ICommandParameter p, string value)
            {
                var newCircType = (KrlCircularType)Enum.Parse(typeof(KrlCircularType), value.TrimStart('#'), true);
                p.GetValue<IKrlLDat>().CircularType = newCircType;
            }

            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (variableParameter == null)
            {
                throw new ArgumentNullException(nameof(variableParameter));
            }

            var parameter = builder
                .CreateStringReferenceParameter("CircType", variableParameter)
                .WithAllowedValue("#BASE", Resources.CircTypeBaseDisplayName)
                .WithAllowedValue("#PATH", Resources.CircTypePathDisplayName)
                .WithGetter(Getter)
                .WithSetter(Setter)
                .WithGroup(Resources.MotionDataGroupName);

            // Setup actions run after the allowed values are added, so they can add more or change
            // the group before Done.
            foreach (var action in setupActions)
            {
                action(parameter);
            }

            parameter.Done();

            return builder;
        }

        /// <summary>
        /// Adds the collision detection set number parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddCollisionDetectionSetNumber<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateIntParameter("CollisionDetectionSetNumber")
                .WithDisplayName(Resources.CollisionDetectionSetNumberDisplayName)
                .WithRange(0, 30)
                .WithValue(0)
                .WithKrlParameterName("Landalia.CurrentCDSetIndex", 1000)
                .WithGroup(Resources.CollisionDetectionGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the conditional stop parameter.
        /// </summary>
        /// <typeparam name="T">The type of the builder.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns>The parameter builder.</returns>
        public static T AddConditionalStop<T>(this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateParameterGroup<ConditionalStop>("ConditionalStop")
                .WithDisplayName(Resources.ConditionalStopEnabledDisplayName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the constant velocity parameter.
        /// </summary>
        /// <typeparam name="T">The type of the builder.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns>The parameter builder.</returns>
        public static T AddConstantVelocity<T>(this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // This group is added hidden, so it is present in the command without being shown.
            builder
                .CreateParameterGroup<ConstantVelocity>("ConstantVelocity")
                .WithDisplayName(Resources.ConstantVelocityEnabledDisplayName)
                .WithVisibility(false)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the frame data parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="parameter">The frame data parameter.</param>
        /// <param name="variableRequired">Indicates if a variable name is required and the resulting command has 
        /// to be part of a global block declaration of a program module.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddFrameData<T>([NotNull] this T builder, out IVariableCommandParameter parameter, bool variableRequired)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // These are the defaults for a new FDat: tool 0, base 0 and interpolation in Base,
            // which AddIsExternalTcp reads as "not external". Point2 is a single space, not an
            // empty string.
            var defaultValue = new KrlFDat
            {
                ToolNumber = 0,
                BaseNumber = 0,
                IpoFrame = KrlIpoMode.Base,
                Point2 = " "
            };

            var result = builder
                .CreateVariableParameter<KrlFDat>("FrameData")
                .WithVisibility(true)
                .IsPersistent(false)
                .WithValue(defaultValue);

            // The caller decides here whether the command needs a named variable. HopData and
            // movement data always require one.
            result.Parameter.VariableRequired = variableRequired;

            // Assign output parameter before Done() call to not trigger parameter checks 
            parameter = result.Parameter;
            result.Done();

            return builder;
        }

        /// <summary>
        /// Adds the help point name.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHelpPointName<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateStringParameter("HelpPointName")
                .WithDisplayName(Resources.HelpPointNameDisplayName)
                .Required()
                .WithKrlParameterName("Landalia.HelpPointName", 300)
                .WithValidation(Validations.ValidPointName)
                .WithValidation(Validations.EnsureDoesNotEqualPointName)
                .WithGroup(Resources.FrameDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the hop data parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableName">The name of the variable to store the hop data.</param>
        /// <param name="parameter">The resulting hop data parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHopData<T>([NotNull] this T builder, string variableName, out VariableCommandParameter parameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // These are the hop defaults. Heights and approximations are in mm and velocities in
            // m/s, and each lies within the range enforced by the matching hop parameter (for
            // example, 250 mm within 0–500 mm and 2 m/s within 0.001–15 m/s).
            var defaultValue = new KrlHDat
            {
                AccelerationStart = 500.0,
                AccelerationTarget = 500.0,
                HeightStart = 250.0,
                VelocityStart = 2.0,
                ApproximationStart = 200.0,
                HeightTarget = 250.0,
                ApproximationTarget = 200.0,
                VelocityTarget = 2.0
            };

            var result = builder
                .CreateVariableParameter<KrlHDat>("HopData", variableName)
                .WithVisibility(true)
                .IsPersistent(false)
                .WithValue(defaultValue)
                .VariableRequired(true);

            // Assign output parameter before Done() call to not trigger parameter checks 
            parameter = result.Parameter;
            result.Done();

            return builder;
        }

        /// <summary>
        /// Adds the hop data name parameters.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <param name="hopDataParameter">The hop data variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        public static T AddHopDataName<T>([NotNull] this T builder, IVariableCommandParameter hopDataParameter)
            where T : class, IParameterBuilder
        {
            // Drops the leading "H", so "HDAT1" is shown as "DAT1". A null name stays null.
            string GetName(ICommandParameter parameter)
                => ((IVariableCommandParameter)parameter).VariableName?.Remove(0, 1);

            // Unlike the other name setters, this one prefixes an empty string too, so "" is
            // stored as "H" and read back as "". Only null is stored without a prefix.
            void SetName(ICommandParameter parameter, string value) 
                => ((IVariableCommandParameter) parameter).VariableName = value == null ? null : "H" + value;

            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateStringReferenceParameter("HopDataName", hopDataParameter)
                .WithDisplayName(Resources.HopDataNameDisplayName)
                .Required().IsPersistent(true)
                .WithKrlParameterName("Landalia.Hop.HopDataName", 900)
                .WithValidation(Validations.ValidHDatName)
                .WithGroup(Resources.HopDataGroupName)
                .WithGetter(GetName)
                .WithSetter(SetName)
                .WithUniqueNameBehaviour(hopDataParameter, "HDAT{0}")
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds a parameter indicating whether the HOP motion should be performed always in world coordinate system.
        /// </summary>
        /// <typeparam name="T">Type of the command builder.</typeparam>
        /// <param name="builder">The command parameter builder.</param>
        /// <returns>The parameter builder.</returns>
        public static T AddHopMoveIndirect<T>(this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // This parameter is required and defaults to false, so hop moves are not indirect
            // unless the user enables it.
            builder
                .CreateBoolParameter("HopMoveIndirect")
                .WithDisplayName(Resources.HopMoveIndirectDataNameDisplayName)
                .WithValue(false)
                .Required()
                .WithKrlParameterName("Landalia.Hop.MoveIndirect", 1100)
                .WithGroup(Resources.HopDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds a parameter selecting trigger data.
        /// </summary>
        /// <typeparam name="T">Type of the command builder.</typeparam>
        /// <param name="builder">The command parameter builder.</param>
        /// <returns>The parameter builder.</returns>
        public static T AddTriggerDataName<T>(this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateStringParameter("TriggerDataName")
                .WithDisplayName(Resources.HopMoveIndirectDataNameDisplayName)
                .WithValue("Triggers")
                .WithKrlParameterName("BelneVel.Movement.TriggerDataName", 1300)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the HOP start approximation parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="hopDataParameter">The hop data variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHopStartApproximation<T>(this T builder, ICommandParameter hopDataParameter)
            where T : class, IParameterBuilder
        {
            // hopDataParameter is not checked here; only the builder is validated.
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateDoubleReferenceParameter("HopStartApproximation", hopDataParameter)
                .WithDisplayName(Resources.HopStartApproximationDisplayName)
                .WithRange(0, 500)
                .WithUnit("mm")
                .Required()
                .WithGroup(Resources.HopStartGroupName)
                .WithGetter<IKrlHDat>(x => x.ApproximationStart)
                .WithSetter<IKrlHDat>((x, value) => x.ApproximationStart = value)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the HOP start height.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="hopDataParameter">The hop data variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHopStartHeight<T>(this T builder, ICommandParameter hopDataParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateDoubleReferenceParameter("HopStartHeight", hopDataParameter)
                .WithDisplayName(Resources.HopStartHeightDisplayName)
                .WithRange(0, 500)
                .WithUnit("mm")
                .Required()
                .WithGroup(Resources.HopStartGroupName)
                .WithGetter<IKrlHDat>(parameter => parameter.HeightStart)
                .WithSetter<IKrlHDat>((parameter, value) => parameter.HeightStart = value)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the HOP start move velocity.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="hopDataParameter">The hop data variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHopStartVelocity<T>(this T builder, ICommandParameter hopDataParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The lower bound of 1e-03 (0.001 m/s) is above zero, so a hop start velocity of zero
            // is rejected.
            builder
                .CreateDoubleReferenceParameter("HopStartVelocity", hopDataParameter)
                .WithDisplayName(Resources.HopStartVelocityDisplayName)
                .WithRange(1e-03, 15)
                .WithUnit("m/s")
                .Required()
                .WithGroup(Resources.HopStartGroupName)
                .WithGetter<IKrlHDat>(x => x.VelocityStart)
                .WithSetter<IKrlHDat>((x, value) => x.VelocityStart = value)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the HOP target approximation parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="hopDataParameter">The hop data variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHopTargetApproximation<T>(this T builder, ICommandParameter hopDataParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateDoubleReferenceParameter("HopTargetApproximation", hopDataParameter)
                .WithDisplayName(Resources.HopTargetApproximationDisplayName)
                .WithRange(0, 500)
                .WithUnit("mm")
                .Required()
                .WithGroup(Resources.HopTargetGroupName)
                .WithVisibility(false)
                .WithGetter<IKrlHDat>(x => x.ApproximationTarget)
                .WithSetter<IKrlHDat>((x, value) => x.ApproximationTarget = value)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the HOP target height.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="hopDataParameter">The hop data variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHopTargetHeight<T>(this T builder, ICommandParameter hopDataParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateDoubleReferenceParameter("HopTargetHeight", hopDataParameter)
                .WithDisplayName(Resources.HopTargetHeightDisplayName)
                .WithRange(0, 500)
                .WithUnit("mm")
                .Required()
                .WithGroup(Resources.HopTargetGroupName)
                .WithVisibility(false)
                .WithGetter<IKrlHDat>(x => x.HeightTarget)
                .WithSetter<IKrlHDat>((x, value) => x.HeightTarget = value)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the hop target move velocity.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="hopDataParameter">The hop data variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHopTargetVelocity<T>(this T builder, ICommandParameter hopDataParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // As with the start velocity, zero is excluded by the 0.001 m/s lower bound.
            builder
                .CreateDoubleReferenceParameter("HopTargetVelocity", hopDataParameter)
                .WithDisplayName(Resources.HopTargetVelocityDisplayName)
                .WithRange(1e-03, 15)
                .WithUnit("m/s")
                .Required()
                .WithGroup(Resources.HopTargetGroupName)
                .WithVisibility(false)
                .WithGetter<IKrlHDat>(x => x.VelocityTarget)
                .WithSetter<IKrlHDat>((x, value) => x.VelocityTarget = value)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the is blending enabled parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddIsBlendingEnabled<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Blending is off by default.
            builder
                .CreateBoolParameter("IsBlendingEnabled")
                .WithDisplayName(Resources.IsBlendingEnabledDisplayName)
                .WithKrlParameterName("Landalia.BlendingEnabled", 400)
                .WithValue(false)
                .WithGroup(Resources.MotionDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the is external TCP parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableParameter">The variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddIsExternalTcp<T>(this T builder, IVariableCommandParameter variableParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateBoolReferenceParameter("IsExternalTcp", variableParameter)
                .WithDisplayName(Resources.IsExternalTcpDisplayName)
                .WithGroup(Resources.FrameDataGroupName)
                .WithGetter<IKrlFDat>(x => x.IpoFrame.GetValueOrDefault() == KrlIpoMode.Tcp)
                .WithSetter<IKrlFDat>((x, v) => x.IpoFrame = v.GetValueOrDefault() ? KrlIpoMode.Tcp : KrlIpoMode.Base)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the is global parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddIsGlobal<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Points are local by default.
            builder
                .CreateBoolParameter("IsGlobal")
                .WithDisplayName(Resources.IsGlobalDisplayName)
                .WithKrlParameterName("Landalia.IsGlobalPoint", 100)
                .WithValue(false)
                .WithGroup(Resources.FrameDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds a build-in MoveInWorld parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddMoveInWorld<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // This is the hidden built-in counterpart of the visible HopMoveIndirect parameter.
            builder
                .CreateBoolParameter("MoveInWorld")
                .WithKrlParameterName("Landalia.Hop.MoveInWorld", 999999)
                .WithVisibility(false)
                .WithValue(true)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the Triggers parameter for hop motions.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddHopTriggers<T>(this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // This group has the same "Triggers" name as the one in AddTriggers, but it is shown
            // under a category instead of a display name.
            builder
                .CreateParameterGroup<SplineTriggers>("Triggers")
                .WithCategory(Resources.TriggerGroupDisplayName)
                .WithDisplayMode(ParameterAttributes.DisplayModes.AlwaysEnabled)
                .WithValue(new SplineTriggers())
                .WithKrlParameterName(null, 9000);

            return builder;
        }

        /// <summary>
        /// Adds the movement data parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableName">The name of the variable to store the movement data.</param>
        /// <param name="parameter">The resulting movement data parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddMovementData<T>([NotNull] this T builder, string variableName, out VariableCommandParameter parameter, bool initCircMode)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // These are the defaults for a new LDat variable. Percentages use the 0–100 range that
            // the matching parameters enforce, and Velocity is in m/s, matching PathVelocity's
            // default of 2.0.
            var defaultValue = new KrlLDat
            {
                ApproximationFactor = 50.0,
                ApproximationDistance = 500,
                AxisAcceleration = 100.0,
                AxisVelocity = 100.0,
                CircularType = KrlCircularType.Base, // we prefer #BASE as default
                JerkFactor = 50.0,
                OrientationType = KrlOrientationType.Constant,
                Velocity = 2.0,
                Acceleration = 100.0,
#pragma warning disable CS0618 // Type or member is obsolete
                GearJerk = 100.0, //deprecated property
#pragma warning restore CS0618
                ExternalAxisIgnore = 0
            };

            // InitCircMode runs after the object initializer, so it works on the defaults set
            // above rather than on an empty object.
            if (initCircMode)
            {
                defaultValue.InitCircMode();
            }

            var result = builder
                .CreateVariableParameter<KrlLDat>("MovementData", variableName)
                .WithVisibility(true)
                .IsPersistent(false)
                .WithValue(defaultValue);

            // A variable name is always required for movement data, whatever the caller passes.
            result.Parameter.VariableRequired = true;

            parameter = result.Parameter;

            return builder;
        }

        /// <summary>
        /// Adds the movement data name parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableParameter">The motion data variable parameter.</param>
        /// <param name="setupActions">Additional setup actions to configure the resulting parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">
        /// builder
        /// or
        /// variableParameter
        /// or
        /// setupActions
        /// </exception>
        public static T AddMovementDataName<T>([NotNull] this T builder, [NotNull] IVariableCommandParameter variableParameter, params Action<FluentStringReferenceParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            string GetKrlVariableName(string name)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    return "L" + name;
                }

                return name;
            }

            string GetDisplayName(string krlVariableName)
            {
                return krlVariableName?.Remove(0, 1);
            }

            // Drops the first character of the stored name, so "LCP1" is shown as "CP1". This
            // relies on every stored name carrying the one-letter prefix that SetName adds. A null
            // name stays null.
            string GetName(ICommandParameter parameter)
                => GetDisplayName(((IVariableCommandParameter)parameter).VariableName);

            // Stores the name with an "L" prefix so the display name "CP1" becomes the variable
            // name "LCP1". A null or empty value is stored unchanged, without a prefix.
            void SetName(ICommandParameter parameter, string value)
                => ((IVariableCommandParameter) parameter).VariableName = GetKrlVariableName(value);

            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (variableParameter == null)
            {
                throw new ArgumentNullException(nameof(variableParameter));
            }

            var parameter = builder
                .CreateStringReferenceParameter("MovementDataName", variableParameter)
                .WithDisplayName(Resources.MovementDataNameDisplayName)
                .WithKrlParameterName("Landalia.MoveDataName", 600)
                .WithValidation(Validations.ValidLDatName)
                .WithGroup(Resources.MotionDataGroupName)
                .WithGetter(GetName)
                .WithSetter(SetName)
                .WithUniqueNameBehaviour(variableParameter, "CPDAT{0}")
                .IsPersistent(true);

            // Setup actions see the parameter after all defaults are set, including the
            // unique-name pattern and persistence.
            foreach (var action in setupActions)
            {
                action(parameter);
            }

            parameter.Done();

            return builder;
        }

        /// <summary>
        /// Adds the movement data parameter for PTP, SPTP, LIN, and CIRC commands.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableName">The name of the variable to store the movement data.</param>
        /// <param name="parameter">The resulting movement data parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddMovementDataPtp<T>([NotNull] this T builder, string variableName, out IVariableCommandParameter parameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // These are the defaults for a new PDat variable. Velocity and Acceleration are
            // percentages here, unlike the LDat Velocity in m/s.
            var defaultValue = new KrlPDat //LandaliaLib::pdat default
            {
                ApproximationMode = KrlApproximationMode.Ptp,
                ApproximationDistance = 500,
                Velocity = 100.0,
                Acceleration = 100.0,
#pragma warning disable CS0618 // Type or member is obsolete, assigned by default deprecated property
                GearJerk = 100.0,
#pragma warning restore CS0618

                ExternalAxisIgnore = 0
            };

            var result = builder
                .CreateVariableParameter<KrlPDat>("MovementData", variableName)
                .WithVisibility(true)
                .IsPersistent(false)
                .WithValue(defaultValue);

            // A variable name is always required for PTP movement data.
            result.Parameter.VariableRequired = true;

            parameter = result.Parameter;

            return builder;
        }

        /// <summary>
        /// Adds the movement data name for PTP, SPTP, LIN and CIRC commands.
        /// </summary>
        /// <typeparam name="T">The type of the builder.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <param name="variableCommandParameter">The movement data parameter.</param>
        /// <returns>The builder.</returns>
        public static T AddMovementDataPtpName<T>([NotNull] this T builder, IVariableCommandParameter variableCommandParameter)
            where T : class, IParameterBuilder
        {
            string GetKrlVariableName(string name)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    return "P" + name;
                }

                return name;
            }

            string GetDisplayName(string krlVariableName)
            {
                return krlVariableName?.Remove(0, 1);
            }

            // Drops the first character, so "PDAT1" is shown as "DAT1". A null name stays null.
            string GetName(ICommandParameter x) => GetDisplayName(((IVariableCommandParameter)x).VariableName);

            // Stores the name with a "P" prefix, so the display name "DAT1" becomes "PDAT1". A
            // null or empty value is stored unchanged.
            void SetName(ICommandParameter x, string value) => ((IVariableCommandParameter)x).VariableName = GetKrlVariableName(value);

            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // variableCommandParameter is not checked for null before use.
            builder
                .CreateStringReferenceParameter("MovementDataName", variableCommandParameter)
                .WithDisplayName(Resources.MovementDataNameDisplayName)
                .WithKrlParameterName("Landalia.MoveDataPtpName", 600)
                .WithValidation(Validations.ValidPDatName)
                .WithGroup(Resources.MotionDataGroupName)
                .WithGetter(GetName)
                .WithSetter(SetName)
                .IsPersistent(true)
                .WithUniqueNameBehaviour(variableCommandParameter, "PDAT{0}")
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the Ori Type parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="movementDataParameter">The motion data parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">
        /// builder
        /// or
        /// movementDataParameter
        /// </exception>
        public static T AddOriType<T>([NotNull] this T builder, ICommandParameter movementDataParameter)
            where T : class, IParameterBuilder
        {
            // Builds the allowed-value spelling from the enum member, so Constant becomes
            // "#CONSTANT".
            string GetOriType(ICommandParameter parameter)
            {
                var movementData = parameter.GetValue<IKrlLDat>();
                return "#" + movementData.OrientationType.ToString().ToUpperInvariant();
            }

            // Parses without regard to case after removing the leading '#'. A name that is not a
            // member of KrlOrientationType makes Enum.Parse throw an ArgumentException.
            void SetOriType(ICommandParameter parameter, string value)
            {
                var newOriType = (KrlOrientationType)Enum.Parse(typeof(KrlOrientationType), value.TrimStart('#'), true);
                parameter.GetValue<IKrlLDat>().OrientationType = newOriType;
            }

            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (movementDataParameter == null)
            {
                throw new ArgumentNullException(nameof(movementDataParameter));
            }

            builder
                .CreateStringReferenceParameter("OriType", movementDataParameter)
                .WithDisplayName(Resources.OriTypeDisplayName)
                .WithAllowedValue("#VAR", Resources.OriTypeVarDisplayName)
                .WithAllowedValue("#JOINT", Resources.OriTypeJointDisplayName)
                .WithAllowedValue("#CONSTANT", Resources.OriTypeConstantDisplayName)
                .WithAllowedValue("#IGNORE", "#IGNORE")
                .WithGetter(GetOriType)
                .WithSetter(SetOriType)
                .WithGroup(Resources.MotionDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the path velocity parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="setupActions">Additional setup actions to configure the resulting parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddPathVelocity<T>([NotNull] this T builder, params Action<FluentDoubleCommandParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Unlike the acceleration parameters, no range is set here, so any limit must come
            // from a setup action.
            var parameter = builder
                .CreateDoubleParameter("PathVelocity")
                .WithDisplayName(Resources.VelocityDisplayName)
                .WithValue(2.0)
                .WithUnit("m/s")
                .WithKrlParameterName("Landalia.VelocityPath", 700)
                .WithGroup(Resources.MotionDataGroupName);

            // Setup actions can replace the default of 2.0 m/s or the unit before Done is called.
            foreach (var action in setupActions)
            {
                action(parameter);
            }

            parameter.Done();

            return builder;
        }

        /// <summary>
        /// Adds the complete specification of geometric point.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddPoint<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // This is a placeholder E6POS that is hidden and not persisted. The value is parsed
            // with KrlE6Pos.FromString.
            builder
                .CreateVariableParameter<IKrlStruct>("Point")
                .WithVisibility(false)
                .IsPersistent(false)
                .WithGroup(Resources.FrameDataGroupName)
                .WithValue(KrlE6Pos.FromString("{ X 666666.666, Y 66.6, Z 666.66, A 6.6, B 66.66, C 666.6, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }"))
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the point name (geometric primitive).
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddPointName<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder
                .CreateStringParameter("PointName")
                .WithDisplayName(Resources.PointNameDisplayName)
                .Required()
                .WithKrlParameterName("Landalia.PointName", 200)
                .WithValidation(Validations.ValidPointName)
                .WithValidation(Validations.EnsureDoesNotEqualHelpPointName)
                .WithGroup(Resources.FrameDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds a parameter that is set to the type "#FALSE".
        /// </summary>
        /// <typeparam name="T">The type of the builder.</typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns>The parameter builder.</returns>
        public static T AddPtpSplineActions<T>(this T builder)
            where T : class, IParameterBuilder
        {
            // Only constant velocity is switched off; every other spline action keeps the default
            // of a new SplineActions.
            var splineActions = new SplineActions {ConstantVelocityEnabled=false};
            // No null check is needed here because AddSplineActions throws ArgumentNullException
            // for a null builder.
            return builder.AddSplineActions(splineActions);
        }

        /// <summary>
        /// Adds the simulation ID parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddSimId<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // This value is hidden but persisted with the command.
            builder
                .CreateStringParameter("SimId")
                .WithKrlParameterName("SimId", 20000)
                .WithVisibility(false)
                .IsPersistent(true)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the spline actions parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="splineActions">The values to be used for the spline actions parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddSplineActions<T>(this T builder, SplineActions splineActions)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The group is added with no KRL parameter name, only the order value, and the
            // caller-supplied instance becomes its value.
            builder
                .CreateParameterGroup<SplineActions>("SplineActions")
                .WithCategory(Resources.SplineActionsCategoryName)
                .WithDisplayMode(ParameterAttributes.DisplayModes.AlwaysEnabled)
                .WithValue(splineActions)
                .WithKrlParameterName(null, 9000);

            return builder;
        }

        /// <summary>
        /// Adds the spline actions parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddSplineActions<T>(this T builder)
            where T : class, IParameterBuilder
        {
            // Each call passes its own new SplineActions instance, so separate commands never
            // share the default object.
            return builder.AddSplineActions(new SplineActions());
        }

        /// <summary>
        /// Adds the motion sync parameters.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddMotionSyncParameters<T>(this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The group starts in the disabled display mode, unlike the spline action and trigger
            // groups, which are always enabled.
            builder
                .CreateParameterGroup<MotionSync>("MotionSync")
                .WithCategory(Resources.MotionSyncGroupDisplayName)
                .WithDisplayMode(ParameterAttributes.DisplayModes.Disabled)
                .WithDisplayName(Resources.MotionSyncDisplayName)
                .WithKrlParameterName(null, 9500);

            return builder;
        }

        /// <summary>
        /// Adds the spline block point name.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableParameter">The variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">
        /// builder
        /// or
        /// variableParameter
        /// </exception>
        public static T AddSplineBlockPointName<T>([NotNull] this T builder, IVariableCommandParameter variableParameter)
            where T : class, IParameterBuilder
        {
            string GetKrlVariableName(string name)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    return "F" + name;
                }

                return name;
            }

            string GetDisplayName(string krlVariableName)
            {
                return krlVariableName?.Remove(0, 1);
            }

            // Drops the first character, so "FS1" is shown as "S1". A null name stays null.
            string GetName(ICommandParameter parameter)
                => GetDisplayName(((IVariableCommandParameter)parameter).VariableName);

            // Stores the name with an "F" prefix, so the display name "S1" becomes "FS1". A null
            // or empty value is stored unchanged.
            void SetName(ICommandParameter parameter, string value) 
                => ((IVariableCommandParameter) parameter).VariableName = GetKrlVariableName(value);

            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (variableParameter == null)
            {
                throw new ArgumentNullException(nameof(variableParameter));
            }

            builder
                .CreateStringReferenceParameter("SplineBlockPointName", variableParameter)
                .WithDisplayName(Resources.SplineBlockPointNameDisplayName)
                .Required()
                .WithKrlParameterName("Landalia.SplineBlockPointName", 200)
                .WithValidation(Validations.ValidSplinePointName)
                .WithGroup(Resources.FrameDataGroupName)
                .WithGetter(GetName)
                .WithSetter(SetName)
                .WithUniqueNameBehaviour(variableParameter, "S{0}")
                .IsPersistent(true)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the tool index parameterer.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <param name="variableParameter">The variable parameter.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">
        /// builder
        /// or
        /// variableParameter
        /// </exception>
        public static T AddToolIndex<T>(this T builder, IVariableCommandParameter variableParameter)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (variableParameter == null)
            {
                throw new ArgumentNullException(nameof(variableParameter));
            }

            builder
                .CreateIntReferenceParameter("ToolIndex", variableParameter)
                .WithDisplayName(Resources.ToolIndexDisplayName)
                .WithGroup(Resources.FrameDataGroupName)
                .WithGetter<IKrlFDat>(x => x.ToolNumber.GetValueOrDefault())
                .WithSetter<IKrlFDat>((x, v) => x.ToolNumber = v)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the triggers parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder extended.</param>
        /// <returns>The parameter builder.</returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggers<T>(this T builder)
            where T : class, IParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // A new SplineTriggers instance is created for each call, so commands never share
            // trigger data.
            builder
                .CreateParameterGroup<SplineTriggers>("Triggers")
                .WithDisplayMode(ParameterAttributes.DisplayModes.AlwaysEnabled)
                .WithDisplayName(Resources.SplineTriggersEnabledDisplayName)
                .WithValue(new SplineTriggers())
                .Done();

            return builder;
        }
    }
}
