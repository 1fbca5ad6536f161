using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// Code generator for dynamic analog outputs.
    /// </summary>
    public class AnalogDynamicCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        #region Public Constants

        /// <summary>
        /// The identifier for the on/off state.
        /// </summary>
        public const string AnalogOnOffIdentifier = "AnalogOnOff";

        /// <summary>
        /// The identifier for the factor.
        /// </summary>
        public const string AnalogFactorIdentifier = "AnalogFactor";

        /// <summary>
        /// The channel for analog factor control.
        /// </summary>
        public const string AnalogControlIdentifier = "AnalogControl";

        /// <summary>
        /// The identifier for the analog offset.
        /// </summary>
        public const string AnalogOffsetIdentifier = "AnalogOffset";

        /// <summary>
        /// The identifier for the analog delay.
        /// </summary>
        public const string AnalogDelayIdentifier = "AnalogDelay";

        #endregion

        /// <inheritdoc />
        /// <summary>
        /// Instantiates a new instance of the <see cref="T:Landalia.TechnologyCore.CodeGenerators.AnalogDynamicCodeGenerator" /> class with the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <exception cref="T:System.ArgumentNullException">parameters is <see langword="null" /></exception>
        public AnalogDynamicCodeGenerator([NotNull]IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            // Both callbacks are registered in the constructor, so every instance, including the
            // default one, generates the same structure.
            this.RegisterFoldTextCallback(this.GenerateFoldText);
            this.RegisterContentCallback(this.GenerateContent);
        }

        /// <inheritdoc />
        /// <summary>
        /// Instantiates a new instance of the <see cref="AnalogDynamicCodeGenerator"/> class with the default parameters.
        /// </summary>
        public AnalogDynamicCodeGenerator() : this(ParameterBuilder.ForAnalogDynamic().ToDictionary())
        {            
        }

        #region Private Methods

        /// <summary>
        ///     Generates the content for the current instance.
        /// </summary>
        /// <param name="context">The context.</param>
        private void GenerateContent(ICodeGenerationContext context)
        {
            // Each token goes into its own child of "anout", so hooks can target a single part,
            // such as the factor, by scope id.
            using (ICodeGenerationContext contentContext = context.CreateScope("anout"))
            {
                string onOff = context.Parameters.GetAnalogOnOff();
                int channel = context.Parameters.GetAnalogChannel();
                double factor = context.Parameters.GetAnalogFactor();
                string control = context.Parameters.GetAnalogControl();
                double offset = context.Parameters.GetAnalogOffset();
                double delay = context.Parameters.GetAnalogDelay();

                // The comparison is exact and case-sensitive. Any value other than "ON", including
                // null, produces the OFF form.
                if (onOff == "ON")
                {
                    contentContext.AppendInScope("onoff", "ANOUT ON ");
                    contentContext.AppendInScope("target", $"CHANNEL_{channel}");
                    contentContext.AppendInScope("equal", "=");
                    // The format "0.0####" always shows at least one and at most five decimals,
                    // with an invariant dot. For example, 2 gives "2.0" and 0.1234567 gives
                    // "0.12346".
                    contentContext.AppendInScope("factor", string.Format(CultureInfo.InvariantCulture, "{0:0.0####}", factor));
                    contentContext.AppendInScope("asterisk", "*");
                    // The control name is written with a "$" prefix here, while the fold text
                    // shows it without the prefix.
                    contentContext.AppendInScope("control", "$" + control);
                    contentContext.AppendInScope("plus", "+");
                    contentContext.AppendInScope("offset", string.Format(CultureInfo.InvariantCulture, "{0:0.0####}", offset));
                    // The leading space separates DELAY from the offset inside the same line.
                    contentContext.AppendInScope("delay", string.Format(CultureInfo.InvariantCulture, " DELAY={0:0.0####}", delay));
                    contentContext.AppendLine();
                }
                else
                {
                    contentContext.AppendInScope("onoff", "ANOUT OFF ");
                    contentContext.AppendInScope("target", $"CHANNEL_{channel}");
                    contentContext.AppendLine();
                }
            }
        }
        

        /// <summary>
        ///     Generates the fold text for the current instance.
        /// </summary>
        /// <param name="context">The context.</param>
        private void GenerateFoldText(ICodeGenerationContext context)
        {
            string onOff = context.Parameters.GetAnalogOnOff();
            // The fold text takes the channel as a string, while the content uses the integer
            // form.
            string channel = context.Parameters.GetAnalogChannelAsString();
            double factor = context.Parameters.GetAnalogFactor();
            string control = context.Parameters.GetAnalogControl();
            double offset = context.Parameters.GetAnalogOffset();
            double delay = context.Parameters.GetAnalogDelay();

            if (onOff == "ON")
            {
                string factorString = string.Format(CultureInfo.InvariantCulture, "{0:0.0####}", factor);
                string offsetString = string.Format(CultureInfo.InvariantCulture, "{0:0.0####}", offset);
                string delayString = string.Format(CultureInfo.InvariantCulture, "{0:0.0####}", delay);
                // Example: channel "1", factor 2, control "VEL_ACT", offset 0 and delay 0.5 give
                // "ANOUT ON 1=2.0 * VEL_ACT Offset=0.0 Delay=0.5 [sec]".
                context.Append($"ANOUT ON {channel}={factorString} * {control} " +
                    $"Offset={offsetString} " +
                    $"Delay={delayString} [sec]");
                // The trailing space separates this fold text from whatever is appended after it.
                context.Append(" ");
            }
            else
            {
                context.Append($"ANOUT OFF {channel}");
                context.Append(" ");
            }
        }

        #endregion
    }
}
