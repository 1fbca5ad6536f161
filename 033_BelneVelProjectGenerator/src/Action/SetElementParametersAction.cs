using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Describes an action to set a parameter
    /// </summary>
    public class SetElementParametersAction : ActionDescription
    {
        private readonly string name;
        /// <summary>
        /// The name shown comes from the caller, not from the mapping, so several parameters can
        /// share one mapping.
        /// </summary>
        public SetElementParametersAction(Mapping mapping, string name, string elementName, object value, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetElementParameters)
            : base(mapping, executionOrder)
        {
            // The value is kept as an object; it is rendered through its ToString in the
            // description.
            ParameterValue = value;
            ElementName = elementName;
            this.name = name;
        }

        /// <summary>
        ///     The name of the Element
        /// </summary>
        public string ElementName { get; private set; }

        /// <summary>
        /// Name of the changed object
        /// </summary>
        public override string Name
        {
            get { return name; }
        }

        /// <summary>
        ///     new value of the parameter
        /// </summary>
        public object ParameterValue { get; private set; }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString() => $@"Set Parameter ""{ElementName}.{Name}"" = ""{ParameterValue}""";
    }
}
