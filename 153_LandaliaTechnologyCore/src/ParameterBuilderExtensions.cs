namespace Landalia.TechnologyCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ParameterAttributes;
    using BelneVel.Krl2.Annotations;
    using NotNullAttribute = BelneVel.Krl2.Annotations.NotNullAttribute;
    using BelneVel.Krl2.DataModel;
    using Properties;
    using Utils;


    /// <summary>
    /// Provides a number of extension methods for command class parameter builders.
    /// </summary>
    public static class ParameterBuilderExtensions
    {
        /// <summary>
        /// Adds the <c>AnalogChannel</c> parameter on analog output channel to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAnalogChannel<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "AnalogChannel";
            // Channels 1 to 32 are stored as strings, so "1" and the display text "Channel 1" are
            // separate values. Any value outside this list is not an allowed value.
            builder.CreateStringParameter(name)
                .Required()
                .WithKrlParameterName("Landalia.Analog.Channel", 200)
                .WithDisplayName(Resources.AnalogChannelDisplayName)
                .WithAllowedValue("1", "Channel 1")
                .WithAllowedValue("2", "Channel 2")
                .WithAllowedValue("3", "Channel 3")
                .WithAllowedValue("4", "Channel 4")
                .WithAllowedValue("5", "Channel 5")
                .WithAllowedValue("6", "Channel 6")
                .WithAllowedValue("7", "Channel 7")
                .WithAllowedValue("8", "Channel 8")
                .WithAllowedValue("9", "Channel 9")
                .WithAllowedValue("10", "Channel 10")
                .WithAllowedValue("11", "Channel 11")
                .WithAllowedValue("12", "Channel 12")
                .WithAllowedValue("13", "Channel 13")
                .WithAllowedValue("14", "Channel 14")
                .WithAllowedValue("15", "Channel 15")
                .WithAllowedValue("16", "Channel 16")
                .WithAllowedValue("17", "Channel 17")
                .WithAllowedValue("18", "Channel 18")
                .WithAllowedValue("19", "Channel 19")
                .WithAllowedValue("20", "Channel 20")
                .WithAllowedValue("21", "Channel 21")
                .WithAllowedValue("22", "Channel 22")
                .WithAllowedValue("23", "Channel 23")
                .WithAllowedValue("24", "Channel 24")
                .WithAllowedValue("25", "Channel 25")
                .WithAllowedValue("26", "Channel 26")
                .WithAllowedValue("27", "Channel 27")
                .WithAllowedValue("28", "Channel 28")
                .WithAllowedValue("29", "Channel 29")
                .WithAllowedValue("30", "Channel 30")
                .WithAllowedValue("31", "Channel 31")
                .WithAllowedValue("32", "Channel 32")
                .WithValue("1")
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>AnalogControl</c> parameter on analog output channel to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAnalogControl<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "AnalogControl";
            // The analog source is limited to VEL_ACT or TECHVAL[1] to TECHVAL[6], and VEL_ACT is
            // the default.
            builder.CreateStringParameter(name)
                .WithKrlParameterName("Landalia.Analog.Control", 400)
                .WithDisplayName(Resources.AnalogControlDisplayName)
                .WithAllowedValue("VEL_ACT", "VEL_ACT")
                .WithAllowedValue("TECHVAL[1]", "TECHVAL[1]")
                .WithAllowedValue("TECHVAL[2]", "TECHVAL[2]")
                .WithAllowedValue("TECHVAL[3]", "TECHVAL[3]")
                .WithAllowedValue("TECHVAL[4]", "TECHVAL[4]")
                .WithAllowedValue("TECHVAL[5]", "TECHVAL[5]")
                .WithAllowedValue("TECHVAL[6]", "TECHVAL[6]")
                .WithValue("VEL_ACT").Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>AnalogDelay</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAnalogDelay<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "AnalogDelay";
            // The delay may be negative, down to -0.2 s, and can reach at most 0.5 s. The default
            // 0.0 lies inside that range.
            builder.CreateDoubleParameter(name)
                .WithKrlParameterName("Landalia.Analog.Delay", 600)
                .WithDisplayName(Resources.AnalogDelayDisplayName)
                .WithRange(-0.2, 0.5)
                .WithValue(0.0)
                .WithUnit("sec")
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>AnalogFactor</c> parameter on analog output channel to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAnalogFactor<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "AnalogFactor";
            // AnalogFactor and AnalogValue share the KRL name Landalia.Analog.Value at order 300. They
            // differ only in range: 0 to 10 with default 1 here, 0 to 1 with default 0 in
            // AnalogValue.
            builder.CreateDoubleParameter(name)
                .WithKrlParameterName("Landalia.Analog.Value", 300)
                .WithRange(0.0, 10.0)
                .WithValue(1.0)
                .WithDisplayName(Resources.AnalogFactorDisplayName)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>AnalogOffset</c> parameter on analog output channel to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAnalogOffset<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "AnalogOffset";
            builder.CreateDoubleParameter(name)
                .WithKrlParameterName("Landalia.Analog.Offset", 500)
                .WithDisplayName(Resources.AnalogOffsetDisplayName)
                .WithRange(-1.0, 1.0)
                .WithValue(0.0)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>AnalogOnOff</c> parameter on analog output channel to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAnalogOnOff<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "AnalogOnOff";
            // ON and OFF are the only allowed values, and order 100 puts this first among the
            // analog KRL parameters.
            builder.CreateStringParameter(name)
                .Required()
                .WithKrlParameterName("Landalia.Analog.OnOff", 100)
                .WithDisplayName(Resources.AnalogOnOffDisplayName)
                .WithAllowedValue("ON", "ON")
                .WithAllowedValue("OFF", "OFF")
                .WithValue("ON")
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>AnalogValue</c> parameter on analog output channel to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAnalogValue<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "AnalogValue";
            // This uses the same KRL name and order as AnalogFactor, but is required and limited
            // to 0.0 to 1.0.
            builder.CreateDoubleParameter(name)
                .Required()
                .WithKrlParameterName("Landalia.Analog.Value", 300)
                .WithRange(0.0, 1.0)
                .WithValue(0.0)
                .WithDisplayName(Resources.AnalogValueDisplayName)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>Angle</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAngle<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // UseAngle is a visible switch whose false choice has an empty label. The Angle
            // parameter below is hidden and is the only one of the two that carries a KRL name.
            builder.CreateBoolParameter("UseAngle")
                   .WithDisplayName(Resources.AngleDisplayName)
                   .WithAllowedValue(true, "Angle")
                   .WithAllowedValue(false, "")
                   .WithValue(false)
                   .WithGroup(Resources.MotionDataGroupName)
                   .Done();

            // The range is whole numbers from -9999 to 9999, and the starting value 0.0 is passed
            // as a double to an int parameter.
            builder.CreateIntParameter("Angle")
                .WithDisplayName(Resources.AngleDisplayName)
                .WithValue(0.0)
                .WithRange(-9999, 9999)
                .WithVisibility(false)
                .WithKrlParameterName("Landalia.Angle", 20000)
                .WithGroup(Resources.MotionDataGroupName)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>AxisVelocity</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddAxisVelocity<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "AxisVelocity";
            // This parameter has no KRL name, so it is not written as a KRL parameter. Its group
            // is the literal "MovementData", not a resource string.
            builder.CreateDoubleParameter(name)
                   .WithDisplayName(Resources.AxisVelocityDisplayName)
                   .WithRange(0.0, 100.0)
                   .WithValue(100.0)
                   .WithUnit("%")
                   .WithGroup("MovementData")
                   .Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>BaseIndex</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddBaseIndex<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // Indices start at 0 and go up to 32, so there are 33 possible values. This method has
            // no null check on builder.
            builder.CreateIntParameter("BaseIndex")
                .WithDisplayName(Resources.BaseIndexDisplayName)
                .WithRange(0, 32)
                .WithValue(0)
                .WithGroup(Resources.FrameDataGroupName)
                .Required()
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>BaseName</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddBaseName<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            const string name = "BaseName";
            builder.CreateStringParameter(name)
                   .WithDisplayName(Resources.BaseNameDisplayName)
                   .WithGroup(Resources.FrameDataGroupName)
                   .Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>BaseType</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddBaseType<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // Besides the default NORMAL, only EK and LK are allowed. The value is hidden and not
            // saved, so it starts as NORMAL again each time.
            builder.CreateStringParameter("BaseType")
                .WithDisplayName(Resources.BaseTypeDisplayName)
                .WithGroup(Resources.FrameDataGroupName)
                .WithVisibility(false)
                .WithAllowedValue("NORMAL", "Normal")
                .WithAllowedValue("EK", "Ek")
                .WithAllowedValue("LK", "Lk")
                .WithValue("NORMAL")
                .IsPersistent(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>CodeGeneration</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddCodeGeneratorType<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // ExpertCode is the default, and the choice is not saved with the command.
            builder.CreateStringParameter("CodeGeneration")
                   .WithValue("ExpertCode")
                   .WithDisplayName(Resources.CodeGenerationType)
                   .WithAllowedValue("ExpertCode", Resources.CodeGenerationTypeExpertCode)
                   .WithAllowedValue("InlineFormCode", Resources.CodeGenerationTypeInlineForm)
                   .IsPersistent(false)
                   .Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>CollisionDetectionFieldEnabled</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="value">Initial value of the parameter.</param>
        /// <param name="setupActions">A number of setup actions.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddCollisionDetectionFieldEnabled<T>([NotNull] this T builder, bool value, params Action<FluentBooleanCommandParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            var parameter = builder.CreateBoolParameter("CollisionDetectionFieldEnabled")
                .WithDisplayName(Resources.CollisionDetectionFieldEnabledDisplayName)
                .WithGroup(Resources.CollisionDetectionGroupName)
                .WithVisibility(false)
                .IsPersistent(true)
                .WithKrlParameterName("Landalia.ColDetectFieldEnabled", 900)
                .WithValue(value);

            // The setup actions run after the value passed in has been set, so an action can still
            // change it or make the parameter visible.
            foreach (Action<FluentBooleanCommandParameter> setupAction in setupActions)
            {
                setupAction(parameter);
            }

            parameter.Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>Comment</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddComment<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder.CreateStringParameter("Comment")
                .WithDisplayName(Resources.Comment)
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>CommentName</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddCommentName<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateStringParameter("CommentName")
                .WithDisplayName(Resources.CommentNameDisplayName)
                .WithKrlParameterName("Landalia.Name", 200)
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>Content</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddContent<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder.CreateStringParameter("Content")
                .WithDisplayName(Resources.Comment)
                .WithKrlParameterName("Landalia.Content", 300)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>HelpPoint</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddHelpPoint<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // This stored pose is hidden and not saved, so each new command gets this fixed E6POS
            // again. KrlE6Pos.FromString parses it every time the method is called.
            builder.CreateStructParameter<IKrlStruct>("HelpPoint")
                .WithVisibility(false)
                .IsPersistent(false)
                .WithGroup(Resources.FrameDataGroupName)
                .WithValue(KrlE6Pos.FromString("{ X 666666.666, Y 66.6, Z 666.66, A 6.6, B 66.66, C 666.6, S 0, T 0, E1 0, E2 0, E3 0, E4 0, E5 0, E6 0 }"))
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>HopTargetParamsVisible</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddHopTargetParamsVisible<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateBoolParameter("HopTargetParamsVisible")
                   .WithDisplayName(Resources.HopTargetParamsVisibleDisplayName)
                   .WithKrlParameterName("Landalia.Hop.TargetParamsVisible", 800)
                   .WithValue(false)
                   .WithGroup(Resources.HopDataGroupName)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IconName</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="iconName">Path to the icon file.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIconName<T>([NotNull] this T builder, string iconName)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The icon path is stored as given, hidden and not saved, so a null name is passed
            // straight on.
            builder.CreateStringParameter("IconName")
                .WithValue(iconName)
                .WithVisibility(false)
                .IsPersistent(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IlfCommand</c> command parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="commandName">Name of ILF command.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIlfCommand<T>([NotNull] this T builder, string commandName)
            where T : class, IParameterBuilder
        {
            // Order 10000 is the highest order in this file, so this KRL parameter comes after all
            // the others. The name is always visible to code but hidden from the user and not
            // saved.
            builder.CreateStringParameter("IlfCommand")
                .WithKrlParameterName("IlfCommand", 10000)
                .WithValue(commandName)
                .WithVisibility(false)
                .IsPersistent(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoCont</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoCont<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder.CreateBoolParameter("IoCont")
                .WithKrlParameterName("Landalia.Logics.Cont", 400)
                .WithValue(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoDelay</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoDelay<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The delay runs from -1000 to 1000 ms. WithValue(0) is called twice with the same
            // value, so the second call changes nothing.
            builder.CreateIntParameter("IoDelay")
                .WithDisplayName(Resources.IoDelayDisplayName)
                .Required()
                .WithRange(-1000, 1000)
                .WithValue(0)
                .WithUnit("ms")
                .WithKrlParameterName("Landalia.Logics.Delay", 800)
                .WithValue(0)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>IoExpression</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoExpression<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The hidden expression form defaults to output 1 as a KRL expression, while IoNumber
            // stores the number itself.
            builder.CreateStringParameter("IoExpression")
                .WithDisplayName(Resources.IoNumberDisplayName)
                .WithValue("$OUT[1]")
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoName</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoName<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateStringParameter("IoName")
                .WithDisplayName(Resources.IoNameDisplayName)
                .WithKrlParameterName("Landalia.Logics.IoName", 200)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoNumber</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoNumber<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // I/O numbers run from 1 to 8192, and 0 is outside the range.
            builder.CreateIntParameter("IoNumber")
                .WithDisplayName(Resources.IoNumberDisplayName)
                .WithRange(1, 8192)
                .Required()
                .WithValue(1)
                .WithKrlParameterName("Landalia.Logics.Io", 100)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoNumberExpression</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoNumberExpression<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateStringParameter("IoNumberExpression")
                .WithDisplayName(Resources.IoNumberDisplayName)
                .WithValue("1")
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoPath</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoPath<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The path offset runs from -2000 to 2000 mm, and the repeated WithValue(0) also
            // leaves the value unchanged.
            builder.CreateIntParameter("IoPath")
                .WithDisplayName(Resources.IoPathDisplayName)
                .WithRange(-2000, 2000)
                .WithValue(0)
                .WithUnit("mm")
                .WithKrlParameterName("Landalia.Logics.Path", 700)
                .WithValue(0)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoState</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoState<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The state defaults to true, and its hidden expression form below defaults to the
            // text "TRUE".
            builder.CreateBoolParameter("IoState")
                .WithDisplayName(Resources.IoStateDisplayName)
                .Required()
                .WithValue(true)
                .WithKrlParameterName("Landalia.Logics.State", 300)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoStateExpression</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoStateExpression<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateStringParameter("IoStateExpression")
                .WithDisplayName(Resources.IoStateDisplayName)
                .WithValue("TRUE")
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IoTriggerType</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIoTriggerType<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The trigger must be START, END or PATH, and START is the default.
            builder.CreateStringParameter("IoTriggerType")
                .WithDisplayName(Resources.IoTriggerTypeDisplayName)
                .Required()
                .WithKrlParameterName("Landalia.Logics.TriggerType", 600)
                .WithAllowedValues("START", "END", "PATH")
                .WithValue("START")
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IsExternalTcp</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddIsExternalTcp<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateBoolParameter("IsExternalTcp")
                .WithDisplayName(Resources.IsExternalTcpDisplayName)
                .WithGroup(Resources.FrameDataGroupName)
                .WithValue(false)
                .Required()
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>IsTimeStamp</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddIsTimeStamp<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder.CreateBoolParameter("IsTimeStamp")
                .WithDisplayName(Resources.CommentTimestampDisplayName)
                .WithValue(false).Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TraceIterations</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddIterations<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The parameter name TraceIterations differs from the method name. One to twenty
            // iterations are allowed.
            builder.CreateIntParameter("TraceIterations")
                .WithValue(1)
                .WithRange(1, 20)
                .WithKrlParameterName("Landalia.TraceIterations", 400)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>KrlParameter</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="krlName">Name of the parameter in KRL environment.</param>
        /// <param name="value">Default value of parameter.</param>
        /// <param name="order">Order of the parameter in KRL environment.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddKrlParameter<T>(this T builder, string krlName, string value, int order)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The KRL name is also used as the parameter name. Adding two KRL parameters with the
            // same name relies on how the builder treats duplicates.
            builder.CreateStringParameter(krlName)
                .WithKrlParameterName(krlName, order)
                .WithValue(value)
                .IsPersistent(false)
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>MotionMode</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddMotionMode<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            // The parameterless overload offers only the default mode, so the default is also the
            // value that gets chosen.
            List<string> defaultAvailableMotionModes = new List<string> { MotionModeValue.Default };
            builder.AddMotionMode(defaultAvailableMotionModes);
            return builder;
        }

        /// <summary>
        /// Adds the <c>MotionMode</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="configurationAvailableMotionModes">List of available motion modes based on robot configuration file. </param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddMotionMode<T>([NotNull] this T builder, List<string> configurationAvailableMotionModes)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            var motionModeParameterBuilder = builder.CreateStringParameter("MotionMode")
                .WithDisplayName(Resources.MotionMode)
                .WithKrlParameterName("Landalia.MovementParams.MotionMode", 0);

            // Each configured mode becomes an allowed value, shown with the fold text of its KRL
            // form. A null or empty list gives a parameter with no allowed values.
            foreach (var value in configurationAvailableMotionModes)
            {
                motionModeParameterBuilder.WithAllowedValue(value, MotionModeValue.FromKrl(value).FoldText);
            }

            // For an empty list FirstOrDefault returns null, and then neither branch below sets a
            // value. The parameter keeps whatever value the builder starts with.
            var firstAvailableValue = configurationAvailableMotionModes.FirstOrDefault();
            // The default mode wins whenever it is configured, even if it is not first. Only
            // without it does the first configured mode become the value.
            if (configurationAvailableMotionModes.Contains(MotionModeValue.Default))
            {
                motionModeParameterBuilder.WithValue(MotionModeValue.Default);
            }
            else if (firstAvailableValue != null)
            {
                motionModeParameterBuilder.WithValue(firstAvailableValue);
            }

            motionModeParameterBuilder.Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>MotionModeExpression</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddMotionModeExpression<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // This is validated as an expert KRL expression, so free text is allowed here where
            // MotionMode allows only listed values.
            builder.CreateStringParameter("MotionModeExpression")
                .WithDisplayName(Resources.MotionMode)
                .WithValue(MotionModeValue.Default)
                .WithVisibility(true)
                .WithValidation(Validations.ValidExpertKrlExpression)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>MovementParameterFieldEnabled</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="value">Initial value of the parameter.</param>
        /// <param name="setupActions">A number of setup actions.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddMovementParameterFieldEnabled<T>([NotNull] this T builder, bool value, params Action<FluentBooleanCommandParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            var parameter = builder.CreateBoolParameter("MovementParameterFieldEnabled")
                .WithDisplayName(Resources.MovementParameterFieldEnabledDisplayName)
                .WithGroup(Resources.MotionDataGroupName)
                .WithKrlParameterName("Landalia.MovementParameterFieldEnabled", 1100)
                .IsPersistent(true)
                .WithValue(value);

            // The setup actions run last, after the passed value, so they can override any of the
            // defaults above.
            foreach (Action<FluentBooleanCommandParameter> setupAction in setupActions)
            {
                setupAction(parameter);
            }

            parameter.Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>Provider</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="providerName">Name of an ILF provider.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddProvider<T>([NotNull] this T builder, string providerName)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Order 0 is shared with MotionMode. The provider name is stored as given, with no
            // check for null or empty.
            builder.CreateStringParameter("IlfProvider")
                .WithVisibility(false)
                .WithKrlParameterName("IlfProvider", 0)
                .WithValue(providerName).Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>PtpVelocity</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddPtpVelocity<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The lowest allowed speed is 1 percent, not 0, so a PTP velocity of 0 is refused. The
            // default is 100.
            builder.CreateDoubleParameter("PtpVelocity")
                .WithDisplayName(Resources.VelocityDisplayName)
                .WithValue(100)
                .WithRange(1, 100)
                .WithUnit("%")
                .WithKrlParameterName("Landalia.VelocityPtp", 700)
                .WithGroup(Resources.MotionDataGroupName)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>PulseTimeExpression</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddPulseTimeExpression<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The expression form keeps the pulse time as text with the same 0.1 default. Unlike
            // PulseTime it has no range check.
            builder.CreateStringParameter("PulseTimeExpression")
                .WithDisplayName(Resources.PulseTimeDisplayName)
                .WithValue("0.1")
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TimerAction</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddTimerAction<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The stored values carry a leading '#'. The text shown to the user comes from
            // resources.
            builder.CreateStringParameter("TimerAction")
                .WithDisplayName(Resources.TimerActionDisplayName)
                .WithAllowedValue("#TimerStart", Resources.TimerActionOnDisplayName)
                .WithAllowedValue("#TimerStop", Resources.TimerActionOffDisplayName)
                .WithAllowedValue("#Timeout", Resources.TimerActionTimeoutDisplayName)
                .WithValue("#TimerStart")
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TimerBlending</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddTimerBlending<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateBoolParameter("TimerBlending")
                .WithDisplayName(Resources.TimerBlendingDisplayName)
                .WithValue(true)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TimerNumber</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddTimerNumber<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // Timer numbers run from 1 to 64.
            builder.CreateIntParameter("TimerNumber")
                .WithDisplayName(Resources.TimerNumberDisplayName)
                .WithRange(1, 64)
                .WithValue(1)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TimerOffExpertFlag</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddTimerOffExpertFlag<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateBoolParameter("TimerOffExpertFlag")
                .WithDisplayName(Resources.TimerOffExpertFlagDisplayName)
                .WithValue(false)
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TimerOnResetFlag</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddTimerOnResetFlag<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateBoolParameter("TimerOnResetFlag")
                .WithDisplayName(Resources.TimerResetFlagDisplayName)
                .WithValue(true)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TimerValue</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddTimerValue<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // Only negative values are allowed, from -100000 up to -1 ms. The default -1 is the
            // top of that range.
            builder.CreateIntParameter("TimerValue")
                .WithDisplayName(Resources.TimerValueDisplayName)
                .WithRange(-100000, -1)
                .WithValue(-1)
                .WithVisibility(false)
                .WithUnit("ms")
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TimeStamp</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddTimeStamp<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateStringParameter("TimeStamp")
                .WithDisplayName(Resources.CommentTimestampTimeDisplayName)
                .WithKrlParameterName("Landalia.DateTime", 100)
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>ToolIndex</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddToolIndex<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The tool index has the same 0 to 32 range and default 0 as BaseIndex.
            builder.CreateIntParameter("ToolIndex")
                .WithDisplayName(Resources.ToolIndexDisplayName)
                .WithRange(0, 32)
                .WithValue(0)
                .WithGroup(Resources.FrameDataGroupName)
                .Required()
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>ToolName</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddToolName<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateStringParameter("ToolName")
                   .WithDisplayName(Resources.ToolNameDisplayName)
                   .WithGroup(Resources.FrameDataGroupName)
                   .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>SyncId</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="setupActions">A number of setup actions.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddSyncId<T>([NotNull] this T builder, params Action<FluentStringCommandParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            // This method has no null check on builder, unlike most of its siblings. The failure
            // then comes from the call on builder itself instead of an ArgumentNullException.
            var parameter = builder.CreateStringParameter("SyncId")
                .WithDisplayName(Resources.SyncIdDisplayName)
                .WithValidation((x, c) => Validations.WithLength(x, 1, 24))
                .WithVisibility(true)
                .WithKrlParameterName("SyncLabel", 1000);
            // The setup actions run after the validation and the KRL name are set, so an action
            // can override either one before Done.
            foreach (var cb in setupActions)
            {
                cb(parameter);
            }

            parameter.Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>SyncList</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="setupActions">A number of setup actions.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddSyncList<T>([NotNull] this T builder, params Action<FluentIntCommandParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            // The discard throws away the created parameter, so this overload gives no handle for
            // later visibility changes.
            return AddSyncList(builder, out _, setupActions);
        }

        /// <summary>
        /// Adds the <c>SyncList</c> parameter to the builder instance
        /// and outputs the created <see cref="ICommandParameter"/>
        /// that can be used to hide/show the <c>SyncList</c> parameter.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="syncListParameter">
        /// Receives the created <see cref="ICommandParameter"/>
        /// that can be used to hide/show the <c>SyncList</c> parameter or otherwise refer to it in code.
        /// </param>
        /// <param name="setupActions">A number of setup actions.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddSyncList<T>([NotNull] this T builder, out ICommandParameter syncListParameter, params Action<FluentIntCommandParameter>[] setupActions)
            where T : class, IParameterBuilder
        {
            // Folds the checked robots into one bit mask by OR-ing their values; with only the
            // local robot (value 1) checked the result is 1, and a second robot with value 2
            // checked as well gives 3. Nothing checked gives 0, which is the low end of the range
            // set below.
            int ConvertCheckedRobotsToInt(IEnumerable<CheckableValue> values)
            {
                var result = 0;
                // Only checked entries count. Unchecked entries add no bits, so the order of the
                // values does not affect the result.
                foreach (CheckableValue checkedValue in values.Where(x => x.IsChecked))
                {
                    // The OR assumes each robot value is its own bit. Two entries sharing a bit
                    // would merge into one and could not be told apart in the mask.
                    result |= (int)checkedValue.Value;
                }

                return result;
            }

            // The starting value 1 is the mask that comes from the local robot alone. The
            // setup actions below may change it before the parameter is finished.
            var parameter = builder.CreateIntParameter("SyncList")
                .WithDisplayName(Resources.SyncListDisplayName)
                .WithKrlParameter(new CoopRobotsLogic())
                .WithVisibility(true)
                .WithRange(0, int.MaxValue)
                .WithCheckableValues(GetLocalRobot<T>(), ConvertCheckedRobotsToInt)
                .WithValue(1);

            // The setup actions run after the defaults are set, so they can override the display
            // name, visibility or value. They run in the order given.
            foreach (var action in setupActions)
            {
                action(parameter);
            }

            // Done hands back the finished parameter through the out argument. Callers use it to
            // show or hide SyncList later without looking it up by name.
            parameter.Done(out syncListParameter);
            return builder;
        }

        /// <summary>
        /// Adds the <c>TraceDefinition</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddTraceDefinition<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder.CreateStringParameter("TraceDefinition")
                .WithKrlParameterName("Landalia.TraceDefinition", 200)
                .Required()
                .WithValidation(Validations.ValidTraceDefinitionName)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TraceName</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddTraceName<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder.CreateStringParameter("TraceName")
                .WithKrlParameterName("Landalia.TraceName", 300)
                .Required()
                .WithValidation(Validations.ValidTraceName)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TraceType</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddTraceType<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // TraceType writes to the KRL name IlfCommand at order 100, while AddIlfCommand uses
            // the same name at order 10000.
            builder.CreateStringParameter("TraceType")
                .Required()
                .WithAllowedValues("ON", "OFF")
                .WithValue("ON")
                .WithKrlParameterName("IlfCommand", 100)
                .Done();

            return builder;
        }

        /// <summary>
        /// Adds the <c>HopTransferVelocity</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        public static T AddTransferVelocity<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The speed must be above zero, from 0.001 to 15 m/s, with a default of 2.
            builder.CreateDoubleParameter("HopTransferVelocity")
                .WithDisplayName(Resources.TransferVelocityDisplayName)
                .WithRange(0.001, 15)
                .WithValue(2)
                .WithUnit("m/s")
                .WithKrlParameterName("Landalia.Hop.TransferVelocity", 1200)
                .WithGroup(Resources.HopDataGroupName)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>UseInlineForm</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddUseInlineForm<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            builder.CreateBoolParameter("UseInlineForm")
                .WithValue(false)
                .WithDisplayName(Resources.UseInlineForm)
                .WithVisibility(false)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>WaitForCondition</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddWaitForCondition<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The default condition is input 1 in parentheses. Any replacement must pass the
            // expert KRL expression check.
            builder.CreateStringParameter("WaitForCondition")
                .IsPersistent(false)
                .WithValue("( $IN[1] )")
                .WithValidation(Validations.ValidExpertKrlExpression)
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>WaitForContinue</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddWaitForContinue<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The choice is stored as the strings "False" and "True", not as a bool, and it is not
            // saved.
            builder.CreateStringParameter("WaitForCont")
                .IsPersistent(false)
                .WithDisplayName(Resources.IsBlendingEnabledDisplayName)
                .WithAllowedValue("False", Resources.BlendingTypeOffDisplayName)
                .WithAllowedValue("True", Resources.BlendingTypeContDisplayName)
                .WithValue("False")
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>Time</c> parameter for wait command class builder.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddWaitTime<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // No range is set, so zero or negative wait times are not refused here. Order 2 places
            // it near the front of the KRL parameters.
            builder.CreateDoubleParameter("Time")
                .WithDisplayName(Resources.WaitTime)
                .WithKrlParameterName("Time", 2)
                .WithValue(1)
                .WithUnit("s")
                .Done();
            return builder;
        }

        /// <summary>
        /// Adds the <c>TimeExpression</c> parameter for wait command class builder.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [UsedImplicitly]
        [NotNull]
        public static T AddWaitTimeExpression<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            // The text form has no range check and defaults to "1.0", which matches the 1 s of
            // Time.
            builder.CreateStringParameter("TimeExpression")
                .WithDisplayName(Resources.WaitTime)
                .WithValue("1.0")
                .WithVisibility(false)
                .WithUnit("s")
                .Done();
            return builder;
        }

        /// <summary>
        /// Creates an image parameter with the specified name.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="name">Name of the image parameter.</param>
        /// <returns>A fluent builder for the image parameter.</returns>
        [UsedImplicitly]
        [NotNull]
        public static FluentStringCommandParameter CreateImageParameter<T>([NotNull] this T builder, string name)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // The image behaviour is added to an ordinary string parameter, so the caller still
            // has to call Done on the result.
            return builder.CreateStringParameter(name).UseImage();
        }

        /// <summary>
        /// Hides the specified parameter.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="parameterName">Name of the parameter to hide.</param>
        /// <returns>The <c>builder</c> parameter.</returns>
        /// <exception cref="ParameterNotFoundException">
        /// If the specified <see cref="ICommandParameter"/> cannot be found.
        /// </exception>
        [UsedImplicitly]
        [NotNull]
        public static T Hide<T>([NotNull] this T builder, string parameterName)
            where T : class, IParameterBuilder
        {
            // The two-argument Hide does not throw when the name is missing, while Show below
            // passes true and does throw.
            return builder.Hide(parameterName, false);
        }

        /// <summary>
        /// Hides the specified parameter.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="parameterName">Name of the parameter to hide.</param>
        /// <param name="throwWhenNotFound">If set to <c>true</c>, an exception in thrown if the parameter cannot be found. Otherwise, no exception is thrown.</param>
        /// <returns>The <c>builder</c> parameter.</returns>
        /// <exception cref="ParameterNotFoundException">
        /// If the specified <see cref="ICommandParameter"/> cannot be found and <c>throwWhenNotFound</c> is set to <c>true</c>.
        /// </exception>
        [UsedImplicitly]
        [NotNull]
        public static T Hide<T>([NotNull] this T builder, string parameterName, bool throwWhenNotFound)
            where T : class, IParameterBuilder
        {
            // This overload has no null check on builder, unlike the Show overload that takes the
            // same arguments.
            builder.SetVisibility(parameterName, false, throwWhenNotFound);
            return builder;
        }

        /// <summary>
        /// Shows the specified parameter.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="parameterName">Name of the parameter to show.</param>
        /// <returns>The <c>builder</c> parameter.</returns>
        /// <exception cref="ParameterNotFoundException">
        /// If the specified <see cref="ICommandParameter"/> cannot be found.
        /// </exception>
        [UsedImplicitly]
        [NotNull]
        public static T Show<T>([NotNull] this T builder, [NotNull] string parameterName)
            where T : class, IParameterBuilder
        {
            // Unlike Hide, a missing parameter name throws here.
            return builder.Show(parameterName, true);
        }

        /// <summary>
        /// Shows the specified parameter.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <param name="parameterName">Name of the parameter to show.</param>
        /// <param name="throwWhenNotFound">If set to <c>true</c>, an exception in thrown if the parameter cannot be found. Otherwise, no exception is thrown.</param>
        /// <returns>The <c>builder</c> parameter.</returns>
        /// <exception cref="ParameterNotFoundException">
        /// If the specified <see cref="ICommandParameter"/> cannot be found and <c>throwWhenNotFound</c> is set to <c>true</c>.
        /// </exception>
        [UsedImplicitly]
        [NotNull]
        public static T Show<T>([NotNull] this T builder, [NotNull] string parameterName, bool throwWhenNotFound)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            builder.SetVisibility(parameterName, true, throwWhenNotFound);
            return builder;
        }

        /// <summary>
        /// Adds the <c>PulseTime</c> parameter to the builder instance.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <param name="builder">An instance of an <see cref="IParameterBuilder"/> implementor used as the builder for a command class.</param>
        /// <returns>An instance of an <see cref="IParameterBuilder"/> implementor.</returns>
        [NotNull]
        internal static T AddPulseTime<T>([NotNull] this T builder)
            where T : class, IParameterBuilder
        {
            if (builder is null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Pulse time runs from 0.1 to 3 s, and the default sits at the lower limit.
            builder.CreateDoubleParameter("PulseTime")
                .WithDisplayName(Resources.PulseTimeDisplayName)
                .WithRange(0.1, 3)
                .WithValue(0.1)
                .WithUnit("sec")
                .WithKrlParameterName("Landalia.Logics.Time", 500)
                .Done();
            return builder;
        }

        /// <summary>
        /// Gets the local robot as a checked, non-editable value.
        /// </summary>
        /// <typeparam name="T">An implementor of the <see cref="IParameterBuilder"/>.</typeparam>
        /// <returns>A <c>CheckableValue</c> enumeration.</returns>
        internal static IEnumerable<CheckableValue> GetLocalRobot<T>()
            where T : class, IParameterBuilder => new[] { new CheckableValue("Local robot", 1) { IsChecked = true, IsEditable = false } };
    }
}
