namespace Landalia.TechnologyCore
{
    using BelneVel.Krl2.DataModel;

    /// <summary>
    /// Where generated code goes: the KRL model and the variables of the module (points, FDAT, PDAT ...).
    /// </summary>
    public interface ICodeGeneratorEnvironment
    {
        /// <summary>Gets the variables of the module the code is generated into.</summary>
        IModuleVariables ModuleVariables { get; }

        /// <summary>Gets the variables of the module at the given path.</summary>
        IModuleVariables GetModuleVariables(string hintPath);
    }
}
