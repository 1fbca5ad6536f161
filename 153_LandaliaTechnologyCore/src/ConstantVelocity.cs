namespace Landalia.TechnologyCore
{
    using System.Collections.Generic;
    using Landalia.TechnologyCore.ParameterAttributes;
    using Properties;

    /// <summary>
    /// Provides general parameters for constant velocities which are used by technologies. This class is cloneable.
    /// <para>
    /// This parameter container is also available when using an arbitrary non-<see langword="static"/> technology.
    /// When defining parameters of a static technology be sure to reference a static instance of this class and
    /// not a new one, since it must be serializable. Otherwise the generated code can not be initialized for
    /// the consumer.
    /// </para>
    /// </summary>
    /// <seealso cref="CloneableParameterContainer{ConstantVelocity}"/>
    public class ConstantVelocity : CloneableParameterContainer<ConstantVelocity>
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
        /// The parameter identifier for the <see cref="ConstantVelocityType"/> parameter
        /// </summary>
        /// <value>
        /// To access the command parameter via binding or the
        /// <c>ParameterContainerExtensions.GetParameter</c> method <c>"Type"</c>.
        /// </value>
        public const string TypeIdentifier = "Type";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ConstantVelocity"/> class.
        /// <para>
        /// This parameter container is also available when using an arbitrary non-<see langword="static"/>
        /// technology.
        /// When defining parameters of a static technology be sure to reference a static instance of this class
        /// and not a new one, since it must be serializable. Otherwise the generated code can not be initialized
        /// for the consumer.
        /// </para>
        /// </summary>
        public ConstantVelocity()
            : base(CreateParameters(), true)
        { }

        #region Properties to access parameters

        /// <summary>
        /// Gets or sets the <see cref="ConstantVelocityType"/> value based on the <c>ParameterContainerExtensions.GetParameterValue</c>
        /// and <c>ParameterContainerExtensions.SetParameterValue</c> methods.
        /// </summary>
        /// <value>Returns the START/END value to add the constant velocity command before or after a path motion.</value>
        public string ConstantVelocityType
        {
            // Restricted by the allowed values to "START" or "END".
            get => this.GetParameterValue<string>(TypeIdentifier);
            set => this.SetParameterValue(TypeIdentifier, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="OnStart"/> value based on the <c>ParameterContainerExtensions.GetParameterValue</c>
        /// and <c>ParameterContainerExtensions.SetParameterValue</c> methods.
        /// </summary>
        /// <value> Returns the boolean value which defines the reference point of the constant velocity command.</value>
        public bool OnStart
        {
            get => this.GetParameterValue<bool>(OnStartIdentifier);
            set => this.SetParameterValue(OnStartIdentifier, value);
        }

        /// <summary>
        /// Gets or sets the <see cref="Path"/> value based on the <c>ParameterContainerExtensions.GetParameterValue</c>
        /// and <c>ParameterContainerExtensions.SetParameterValue</c> methods.
        /// </summary>
        /// <value> Returns the value of the distance of the constant velocity effect from the point of reference.</value>
        public int Path
        {
            get => this.GetParameterValue<int>(PathIdentifier);
            set => this.SetParameterValue(PathIdentifier, value);
        }

        #endregion

        /// <summary>
        /// Creates the parameters to add to the <see cref="ParameterContainer"/>.
        /// </summary>
        /// <returns>The created parameters by their identifiers.</returns>
        private static IDictionary<string, ICommandParameter> CreateParameters()
        {
            var builder = ParameterBuilder.CreateNew();

            // KRL order 100 puts this first; orders 100, 200 and 300 leave gaps between the three
            // parameters.
            builder.CreateStringParameter(TypeIdentifier).WithDisplayName(Resources.ConstantVelocityTypeDisplayName).WithKrlParameterName("ConstVelStartOrEnd", 100).WithValue("START").WithAllowedValue("START", "START", Resources.ConstantVelocityStartDescription).WithAllowedValue("END", "END", Resources.ConstantVelocityEndDescription).Done();

            // KRL order 300 makes this the last of the three parameters in the generated call.
            builder.CreateBoolParameter(OnStartIdentifier).WithDisplayName(Resources.PointOfReferenceDisplayName).WithValue(true).WithAllowedValue(true, Resources.StartingPointDisplayName, Resources.ConstantVelocityOnStartTrueDescription).WithAllowedValue(false, Resources.TargentPointDisplayName, Resources.ConstantVelocityOnStartFalseDescription).WithKrlParameterName("ConstVelOnStart", 300).Done();

            // Order 200 places the path between type and reference point. The range is -2000 to
            // 2000 mm, and the 0d default is converted to int when stored.
            builder.CreateIntParameter(PathIdentifier).WithDisplayName(Resources.ShiftDisplayName).WithRange(-2000, 2000).WithKrlParameterName("ConstVelPath", 200).WithUnit("mm").WithValue(0d).Done();

            // Built fresh for every instance, so each clone or new container gets independent
            // parameter objects.
            return builder.ToDictionary();
        }
    }
}
