namespace Landalia.TechnologyCore
{
    /// <summary>
    /// A parameter container whose parameters are the elements of a list, created on demand by name.
    /// </summary>
    public interface ICommandParameterList : IParameterList, IParameterValidationContext
    {
        /// <summary>Gets whether a parameter of the given name can be created.</summary>
        bool CanCreateParameter(string parameterName);

        /// <summary>Creates the parameter of the given name.</summary>
        ICommandParameter CreateParameter(string parameterName);

        /// <summary>Deletes the parameter of the given name.</summary>
        void DeleteParameter(string parameterName);
    }
}
