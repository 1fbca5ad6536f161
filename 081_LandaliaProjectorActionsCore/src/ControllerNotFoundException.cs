/*
 * Reports that no controller was found, either for a named type or with no type given.
 */
namespace Landalia.Projector.ActionsCore
{
    public class ControllerNotFoundException : GeneratorActionException
    {
        public ControllerNotFoundException(string controllerType)
            : base($"The controller of type {controllerType} could not be found.")
        {
            ControllerType = controllerType;
        }

        public ControllerNotFoundException()
            : base("No suitable controller found.")
        {
            // The parameterless form sets an empty string rather than null, so ControllerType is
            // not null after this constructor.
            ControllerType = string.Empty;
        }

        public string ControllerType { get; }
    }
}
