namespace Landalia.TechnologyCore
{
    using System.Collections.Generic;
    using Landalia.TechnologyCore.ParameterAttributes;
    using Properties;

    /// <summary>
    /// Provides general parameters for conditional stops which are used by technologies. This class is cloneable.
    /// <para>
    /// This parameter container is also available when using an arbitrary non-<see langword="static"/> technology.
    /// When defining parameters of a static technology be sure to reference a static instance of this class and
    /// not a new one, since it must be serializable. Otherwise the generated code can not be initialized for
    /// the consumer.
    /// </para>
    /// </summary>
    /// <seealso cref="CloneableParameterContainer{ConditionalStop}" />
    public class ConditionalStop : CloneableParameterContainer<ConditionalStop>
    {
        #region Support for Intellisense

        /// <summary>
        /// The parameter identifier for the <see cref="Path"/> parameter
        /// </summary>
        /// <value>
        /// To access the command parameter via binding or the
        /// <c>ParameterContainerExtensions.GetParameter</c> method <c>"Path"</c>.
        /// </value>
        public const string PathIdentifier = "Path";

        /// <summary>
        /// The parameter identifier for the <see cref="OnStart"/> parameter
        /// </summary>
        /// <value>
        /// To access the command parameter via binding or the
        /// <c>ParameterContainerExtensions.GetParameter</c> method <c>"OnStart"</c>.
        /// </value>
        public const string OnStartIdentifier = "OnStart";

        /// <summary>
        /// The parameter identifier for the <see cref="Condition"/> parameter
        /// </summary>
        /// <value>
        /// To access the command parameter via binding or the
        /// <c>ParameterContainerExtensions.GetParameter</c> method <c>"Condition"</c>.
        /// </value>
        public const string ConditionIdentifier = "Condition";

        /// <summary>
        /// The parameter identifier for the conditional stop enabled parameter.
        /// </summary>
        /// <value>
        /// To access the command parameter via binding or the
        /// <c>ParameterContainerExtensions.GetParameter</c>
        /// method <c>"ConditionalStopEnabled"</c>.
        /// </value>
        public const string ConditionalStopEnabledIdentifier = "ConditionalStopEnabled";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionalStop"/> class.
        /// <para>
        /// This parameter container is also available when using an arbitrary non-<see langword="static"/>
        /// technology.
        /// When defining parameters of a static technology be sure to reference a static instance of this class
        /// and not a new one, since it must be serializable. Otherwise the generated code can not be initialized
        /// for the consumer.
        /// </para>
        /// </summary>
        public ConditionalStop()
            : base(CreateParameters(), true)
        { }

        #region Properties to access parameters

        /// <summary>
        /// Gets or sets the <see cref="Path"/> value based on the <c>ParameterContainerExtensions.GetParameterValue</c>
        /// and <c>ParameterContainerExtensions.SetParameterValue</c> methods.
        /// </summary>
        /// <value>Returns the value of the distance of the conditional stop from the point of reference.</value>
        public int Path
        {
            get => this.GetParameterValue<int>(PathIdentifier);
            set => this.SetParameterValue(PathIdentifier, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="Condition"/> value based on the <c>ParameterContainerExtensions.GetParameterValue</c>
        /// and
        /// <c>ParameterContainerExtensions.SetParameterValue</c> methods.
        /// </summary>
        /// <value>Returns the value of the condition expression of the conditional stop.</value>
        public string Condition
        {
            get => this.GetParameterValue<string>(ConditionIdentifier);
            set => this.SetParameterValue(ConditionIdentifier, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="OnStart"/> value based on the <c>ParameterContainerExtensions.GetParameterValue</c>
        /// and <c>ParameterContainerExtensions.SetParameterValue</c> methods.
        /// </summary>
        /// <value>Returns the boolean value which defines the reference point of the conditional stop.</value>
        public bool OnStart
        {
            get => this.GetParameterValue<bool>(OnStartIdentifier);
            set => this.SetParameterValue(OnStartIdentifier, value);
        }

        #endregion

        /// <summary>
        /// Creates the parameters to add to the <see cref="ParameterContainer"/>.
        /// </summary>
        /// <returns>The created parameters by their identifiers.</returns>
        private static IDictionary<string, ICommandParameter> CreateParameters()
        {
            var builder = ParameterBuilder.CreateNew();
            // Hidden constant marker emitted as KRL parameter order 1; the KRL order numbers 1–4
            // define the output sequence, not the declaration order.
            builder.CreateStringParameter(ConditionalStopEnabledIdentifier).WithVisibility(false)
            .WithKrlParameterName("CondStop", 1).WithValue("ENABLED").Done();

            // The default condition must itself pass the expert KRL expression validation.
            builder.CreateStringParameter(ConditionIdentifier).WithDisplayName(Resources.ConditionalStopConditionDisplayName).WithValue("$IN[1]==TRUE").WithKrlParameter(new EncodedValueLogic { ParameterName = "CondStopCondition", Order = 2 }).WithValidation(Validations.ValidExpertKrlExpression).Done();

            // Only true and false are offered, each with its own display text; order 4 places it
            // last in the output.
            builder.CreateBoolParameter(OnStartIdentifier).WithDisplayName(Resources.PointOfReferenceDisplayName).WithValue(true).WithAllowedValue(true, Resources.StartingPointDisplayName, Resources.ConditionalStopOnStartTrueDescription).WithAllowedValue(false, Resources.TargentPointDisplayName, Resources.ConditionalStopOnStartFalseDescription).WithKrlParameterName("CondStopOnStart", 4).Done();

            // Range -2000 to 2000 mm. The default is given as the double 0d, so this relies on the
            // value being converted to int when stored.
            builder.CreateIntParameter(PathIdentifier).WithDisplayName(Resources.ShiftDisplayName).WithRange(-2000, 2000).WithUnit("mm").WithKrlParameterName("CondStopPath", 3).WithValue(0d).Done();

            // The dictionary is keyed by the identifier constants, which the property accessors
            // use for lookup.
            return builder.ToDictionary();
        }
    }
}
