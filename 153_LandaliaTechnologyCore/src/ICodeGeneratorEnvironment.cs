namespace Landalia.TechnologyCore
{
    using System;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.DataModel;

    /// <summary>
    /// Where generated code goes: the KRL model and the variables of the module (points, FDAT, PDAT ...).
    /// </summary>
    public interface ICodeGeneratorEnvironment : IDisposable
    {
        /// <summary>Gets the variables of the module the code is generated into.</summary>
        IModuleVariables ModuleVariables { get; }

        /// <summary>Gets the KRL model the module belongs to.</summary>
        IKrlModel KrlModel { get; }

        /// <summary>Gets the variables of the module at the given path.</summary>
        IModuleVariables GetModuleVariables(string hintPath);
    }
}
