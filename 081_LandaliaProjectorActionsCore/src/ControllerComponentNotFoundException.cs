/*
 * Reports that a controller component type is absent from a named catalog, and keeps both names
 * for code that catches it.
 */
namespace Landalia.Projector.ActionsCore
{
    public class ControllerComponentNotFoundException : GeneratorActionException
    {
        public ControllerComponentNotFoundException(string componentType, string catalogName)
            : base($"The controller component of type {componentType} could not be found in the catalog {catalogName}.")
        {
            // Both values are stored as given, so a null name stays null here although the message
            // shows it as empty text.
            ComponentType = componentType;
            CatalogName = catalogName;
        }

        public string CatalogName { get; }

        public string ComponentType { get; }
    }
}
