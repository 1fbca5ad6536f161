using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Base Action Description
    /// </summary>
    public abstract class ActionDescription
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mapping">Mapping as base data</param>
        /// <param name="executionOrder">the execution order of this action</param>
        protected ActionDescription(Mapping mapping, ActionExecutionOrder executionOrder)
        {
            // Mapping may be null; Id and GetParameter handle that case.
            Mapping = mapping;
            ExecutionOrder = executionOrder;
            // New actions are always enabled; whoever runs the list can switch one off before
            // execution.
            Enabled = true;
        }

        /// <summary>
        ///     Define enable mode of the action
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        ///     Define the execution order of the action
        /// </summary>
        public ActionExecutionOrder ExecutionOrder { get; }

        /// <summary>
        /// Id of the action to perform
        /// </summary>
        public virtual string Id => Mapping?.Id;

        /// <summary>
        /// Get mapping associated with the action
        /// </summary>
        public Mapping Mapping { get; }
        /// <summary>
        ///     Name of parent element
        /// </summary>
        public string ParentElement { get; protected set; }

        /// <summary>
        ///     Name of the action
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// A parameter from the mapped parameters, this method is case insensitive.
        /// </summary>
        /// <param name="key">The key to search in the dictionary of parameters</param>
        /// <returns>The value of the parameter</returns>
        protected string GetParameter(string key)
        {
            // The one-argument overload is strict: a missing key throws instead of returning null.
            return GetParameter(key, true);
        }

        /// <summary>
        /// A parameter from the mapped parameters, this method is case insensitive.
        /// </summary>
        /// <param name="key">The key to search in the dictionary of parameters</param>
        /// <param name="strict">Says if the parameter should strictly be available</param>
        /// <returns>The value of the parameter</returns>
        protected string GetParameter(string key, bool strict)
        {
            // Whether the lookup ignores case depends on the comparer of Mapping.Parameters, not
            // on this method.
            if (Mapping?.Parameters != null && Mapping.Parameters.TryGetValue(key, out string value))
            {
                return value;
            }

            // A missing mapping or missing parameter list counts as a missing key: strict mode
            // throws, otherwise null comes back.
            if (strict)
            {
                throw MessageHelper.CreateException(ExceptionSource.ProjectGenerator,
                                                    ProjectGeneratorErrorCode.MappingParameterNotFound, key);
            }

            return null;
        }
    }
}
