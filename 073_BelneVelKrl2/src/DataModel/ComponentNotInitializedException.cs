namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Thrown when a component is read that has no value.
    /// </summary>
    public class ComponentNotInitializedException : DataModelException
    {
        public ComponentNotInitializedException(string componentName) : base($"The component '{componentName}' is not initialized.")
        {
        }
    }
}
