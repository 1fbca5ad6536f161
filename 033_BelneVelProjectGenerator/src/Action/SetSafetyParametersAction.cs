using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Describes an action to set safety parameters
    /// </summary>
    public class SetSafetyParametersAction : ActionDescription
    {
        /// <summary>
        /// The mapping must be a SafetyMapping: the cast throws an InvalidCastException otherwise.
        /// </summary>
        public SetSafetyParametersAction(Mapping mapping, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetSafetyParameters)
            : base(mapping, executionOrder)
        {
            SafetyMapping = (SafetyMapping)mapping;
        }

        /// <summary>
        /// Name of the safety parameter set
        /// </summary>
        public override string Name => !string.IsNullOrEmpty(SafetyMapping.Description) ? SafetyMapping.Description : SafetyMapping.CustomerInterface.Option;

        /// <summary>
        ///     Get Mapping in derived type
        /// </summary>
        public SafetyMapping SafetyMapping { get; private set; }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            return $@"Set Safety Parameter ""{Name}""";
        }
    }
}
