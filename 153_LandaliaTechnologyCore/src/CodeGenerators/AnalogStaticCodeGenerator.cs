using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// Code generator for a static analog output.
    /// </summary>
    public class AnalogStaticCodeGenerator : ExtendableInlineFormCodeGenerator
    {
        /// <summary>
        /// Thr constant identifier for the analog channel.
        /// </summary>
        public const string AnalogChannelIdentifier = "AnalogChannel";

        /// <summary>
        /// The constant string identifier for the analog value.
        /// </summary>
        public const string AnalogValueIdentifier = "AnalogValue";

        /// <inheritdoc />
        /// <summary>
        /// Instantiates a new instance of the <see cref="T:Landalia.TechnologyCore.CodeGenerators.AnalogStaticCodeGenerator" /> class with the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <exception cref="T:System.ArgumentNullException">parameters is <see langword="null" /></exception>
        public AnalogStaticCodeGenerator([NotNull]IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            this.RegisterFoldTextCallback(this.GenerateFoldText);
            this.RegisterContentCallback(this.GenerateContent);
        }

        /// <inheritdoc />
        /// <summary>
        /// Instantiates a new instance of the <see cref="AnalogStaticCodeGenerator"/> class with the default parameters.
        /// </summary>
        public AnalogStaticCodeGenerator() : this(ParameterBuilder.ForAnalogStatic().ToDictionary())
        {
        }

        #region Private Methods

        /// <summary>
        ///     Generates the content for the current instance.
        /// </summary>
        /// <param name="context">The context.</param>
        private void GenerateContent(ICodeGenerationContext context)
        {
            using (ICodeGenerationContext contentContext = context.CreateScope("anout"))
            {
                int channel = context.Parameters.GetAnalogChannel();
                double value = context.Parameters.GetAnalogValue();

                // The target is written as an indexed $ANOUT entry, for example "$ANOUT[3]".
                contentContext.AppendInScope("target", $"$ANOUT[{channel}]");
                contentContext.AppendInScope("equal", " = ");
                contentContext.AppendInScope("value", value.ToInvariantString() ?? "");
                contentContext.AppendLine();
            }
        }


        /// <summary>
        ///     Generates the fold text for the current instance.
        /// </summary>
        /// <param name="context">The context.</param>
        private void GenerateFoldText(ICodeGenerationContext context)
        {
            string channel = context.Parameters.GetAnalogChannelAsString();
            double value = context.Parameters.GetAnalogValue();
            
            // Example: channel "3" and value 0.5 give "ANOUT 3=0.5", followed by a separating
            // space.
            context.Append($"ANOUT {channel}={value.ToInvariantString()}");
            context.Append(" ");
        }

        #endregion
    }
}
