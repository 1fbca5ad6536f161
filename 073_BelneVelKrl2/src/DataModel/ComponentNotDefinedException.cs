namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// Thrown when a structure has no component of the given name.
    /// </summary>
    public class ComponentNotDefinedException : DataModelException
    {
        public ComponentNotDefinedException(string componentName) : base($"The component '{componentName}' is not defined.")
        {
        }
    }
}
