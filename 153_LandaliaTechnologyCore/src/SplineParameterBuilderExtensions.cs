using System;
using BelneVel.Krl2.DataModel;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Parameter builder extension defines the global and specific extensions for any spline parameter builders
    /// </summary>
    public static class SplineParameterBuilderExtensions
    {
        /// <summary>
        /// Adds the movement data.
        /// Adds parameter used for defining the velocity,acceleration,jerk ... and so on of a spline motion command.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <param name="variableName">Name of the variable.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddMovementData<T>(this T builder, string variableName, out IVariableCommandParameter parameter)
            where T : class, ISplineParameterBuilder
        {
            // Each extension rejects a null builder up front because it would otherwise fail on
            // the first fluent call with a less specific exception.
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // These are the default motion data values for every spline set that calls this
            // overload, for example 50 % approximation and jerk factor, 500 approximation distance
            // and 100 for axis velocity, acceleration and gear jerk.
            var type = new KrlLDat
            {
                ApproximationFactor = 50.0,
                ApproximationDistance = 500.0,
                AxisAcceleration = 100d,
                AxisVelocity = 100d,
                CircularType = KrlCircularType.Base,
                JerkFactor = 50.0,
                OrientationType = KrlOrientationType.Constant,
                Velocity = 2,
                Acceleration = 100d,
                GearJerk = 100d,
                ExternalAxisIgnore = 0
            };

            // The circular mode is initialized after the object initializer so that it runs on the
            // already-filled default values.
            type.InitCircMode();

            // The movement data is a non-persistent, visible variable parameter typed KrlLDat,
            // named by variableName; all factories shown pass null for the name.
            var moveDataBasicSettings = builder.CreateVariableParameter<KrlLDat>("MovementData", variableName)
                                               .WithVisibility(true)
                                               .IsPersistent(false)
                                               .WithValue(type);
            // The parameter is read before Done is called and handed back through the out
            // argument, so later calls in the chain can bind orientation, approximation and axis
            // values to this same movement data.
            parameter = moveDataBasicSettings.Parameter;
            moveDataBasicSettings.Done();
            return builder;
        }

        /// <summary>
        /// Adds the spline logic name.
        /// defines the name of the desired spline logic
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddSplineLogicName<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The spline logic name defaults to ADAT, is hidden, and is written to the controller
            // at order 500.
            builder.CreateStringParameter("SplineLogicName")
                   .WithDisplayName(Resources.SplineLogicDisplayName)
                   .WithKrlParameterName("BelneVel.Movement.SplineLogicName", 500)
                   .WithCategory(Resources.SplineActionsCategoryName)
                   .WithValue("ADAT")
                   .WithVisibility(false)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger channel.
        /// defines the channel of the trigger command
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerChannel<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The channel accepts 1 to 4096 and starts at 1.
            builder.CreateIntParameter("TriggerChannel")
                   .WithDisplayName(Resources.TriggerChannelDisplayName)
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "TriggerChannel", Order = 1500 })
                   .WithRange(1, 4096)
                   .WithValue(1)
                   .WithVisibility(true)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger prio.
        /// defines the priority of the trigger call
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerPrio<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The priority accepts -1 to 128 and starts at -1, the lowest value of its range.
            builder.CreateIntParameter("TriggerPrio")
                   .WithDisplayName(Resources.TriggerPrioDisplayName)
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "TriggerCallPrio", Order = 1800 })
                   .WithRange(-1, 128)
                   .WithValue(-1)
                   .WithVisibility(true)
                   .Done();
            return builder;
        }

        /// <summary>
        /// defines the trigger name to display the logic of the trigger on the hmi
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerName<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The trigger name is hidden, is written first among the trigger parameters at order
            // 1000, and its default holds a {0} placeholder for a value to be inserted by format.
            builder.CreateStringParameter("TriggerName")
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "Trigger", Order = 1000 })
                   .WithVisibility(false)
                   .WithValue("Trigger {0}")
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger on start.
        /// defines the reference of the trigger call(on,before,behind the current motion command)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerOnStart<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // False, the default, selects the target point as reference and true selects the
            // starting point.
            builder.CreateBoolParameter("TriggerOnStart")
                   .WithDisplayName(Resources.PointOfReferenceDisplayName)
                   .WithValue(false)
                   .WithAllowedValue(true, Resources.StartingPointDisplayName, Resources.TriggerOnStartTrueDescription)
                   .WithAllowedValue(false, Resources.TargentPointDisplayName, Resources.TriggerOnStartFalseDescription)
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "TriggerOnStart", Order = 1200 })
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger path.
        /// defines the path of the trigger to the reference point
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerPath<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The path shift is an int parameter from -2000 to 2000 mm with the default given as
            // the double 0.
            builder.CreateIntParameter("TriggerPath")
                   .WithDisplayName(Resources.ShiftDisplayName)
                   .WithRange(-2000, 2000)
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "TriggerPath", Order = 1100 })
                   .WithUnit("mm")
                   .WithValue(0d)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger delay.
        /// defines the delay of the trigger to the reference point
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerDelay<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The delay is an int parameter from -1000 to 1000 ms, so a negative value moves the
            // trigger before the reference point.
            builder.CreateIntParameter("TriggerDelay")
                   .WithDisplayName(Resources.TriggerDelayDisplayName)
                   .WithRange(-1000, 1000)
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "TriggerDelay", Order = 1300 })
                   .WithUnit("ms")
                   .WithValue(0d)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger state.
        /// defines the state of the trigger
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerState<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The state defaults to TRUE and is shown with the KRL literals TRUE and FALSE.
            builder.CreateBoolParameter("TriggerState")
                   .WithDisplayName(Resources.TriggerStateDisplayName)
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "TriggerState", Order = 1600 })
                   .WithValue(true)
                   .WithAllowedValue(true, "TRUE")
                   .WithAllowedValue(false, "FALSE")
                   .WithVisibility(true)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger pulse time.
        /// defines the pulse time of the trigger
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerPulseTime<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The pulse time starts at 100 ms, the lower bound of its 100 to 3000 ms range.
            builder.CreateIntParameter("TriggerPulseTime")
                   .WithDisplayName(Resources.TriggerPulseTimeDisplayName)
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "TriggerPulseTime", Order = 1650 })
                   .WithValue(100.0)
                   .WithRange(100, 3000)
                   .WithUnit("ms")
                   .WithVisibility(true)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger assignment variable.
        /// defines the variable of the trigger if it is a value assignment trigger
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerAssignmentVariable<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The assignment variable and assignment value both use order 2000, so their relative
            // order is not set by Order.
            builder.CreateStringParameter("TriggerAssignmentVariable")
                   .WithDisplayName(Resources.TriggerAssignmentVariableDisplayName)
                   .WithKrlParameter(new TriggerParameterLogic
                   {
                       ParameterName = "TriggerAssignVariable",
                       Order = 2000
                   })
                   .WithValue("MyVar")
                   .WithVisibility(true)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger assignment v A lue.
        /// defines the value of the trigger if it is a value assignment trigger
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerAssignmentVaLue<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The assigned value is a string whose default is False.
            builder.CreateStringParameter("TriggerAssignmentValue")
                   .WithDisplayName(Resources.TriggerAssignmentValueDisplayName)
                   .WithKrlParameter(new TriggerParameterLogic
                   {
                       ParameterName = "TriggerAssignValue",
                       Order = 2000
                   })
                   .WithValue("False")
                   .WithVisibility(true)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the trigger type. and hides the not supported property values from hmi
        /// defines the type of the trigger(out(relay),pulse ...)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddTriggerType<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Only OUT, ASSIGNMENT, CALL and PULSE are allowed, with OUT as the default.
            builder.CreateStringParameter("TriggerType")
                   .WithDisplayName(Resources.TriggerTypeDisplayName)
                   .WithKrlParameter(new TriggerParameterLogic { ParameterName = "TriggerType", Order = 1400 })
                   .WithAllowedValue("OUT", "OUT")
                   .WithAllowedValue("ASSIGNMENT", "ASSIGNMENT")
                   .WithAllowedValue("CALL", "CALL")
                   .WithAllowedValue("PULSE", "PULSE")
                   .WithValue("OUT")
                   .WithVisibility(true)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the call method.
        /// defines the name of the method, if it is a method call
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">builder</exception>
        public static T AddCallMethod<T>(this T builder) where T : class, ISplineParameterBuilder
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The called method defaults to NoFunc() and is written at order 1700, just before the
            // priority at 1800.
            builder.CreateStringParameter("CallMethod")
                   .WithDisplayName(Resources.TriggerCallDisplayName)
                   .WithKrlParameter(new TriggerParameterLogic
                   {
                       ParameterName = "TriggerCallMethod",
                       Order = 1700
                   })
                   .WithValue("NoFunc()")
                   .WithVisibility(true)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the velocity field enabled.
        /// Use this flag to prevent the hmi parameter modification,if the point you want to use,is a point from RoboTeam
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="builder">The builder.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <param name="setupAction">The setup action.</param>
        /// <returns></returns>
        public static T AddVelocityFieldEnabled<T>(this T builder,
                                                   bool value,
                                                   params Action<FluentBooleanCommandParameter>[] setupAction)
            where T : class, ISplineParameterBuilder
        {
            // Unlike the other extensions, this one has no null check on the builder, so a null
            // builder fails on its first call.
            var parameter = builder.CreateBoolParameter("VelocityFieldEnabled")
                                   .WithDisplayName(Resources.VelocityFieldEnabledDisplayName)
                                   .WithGroup(Resources.MotionDataGroupName)
                                   .WithVisibility(true)
                                   .IsPersistent(true)
                                   .WithKrlParameterName("Landalia.VelocityFieldEnabled", 800)
                                   .WithValue(value);
            // The setup actions run in the order given, after the defaults, so they can override
            // the visibility set above; passing none leaves those defaults in place.
            foreach (var action in setupAction)
            {
                action(parameter);
            }

            parameter.Done();
            return builder;
        }
    }

}
