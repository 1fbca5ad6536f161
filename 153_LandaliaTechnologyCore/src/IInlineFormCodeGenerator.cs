namespace Landalia.TechnologyCore
{
    using System.Collections.Generic;

    /// <summary>
    /// Generates the code of an inline form from its parameters.
    /// </summary>
    public interface IInlineFormCodeGenerator
    {
        /// <summary>Gets the parameters the code is generated from, by name.</summary>
        IDictionary<string, ICommandParameter> ParameterDictionary { get; }

        /// <summary>Generates the code without an environment.</summary>
        ICodeGeneratorResult GenerateCode();

        /// <summary>Generates the code for the given environment (module variables, KRL model).</summary>
        ICodeGeneratorResult GenerateCode(ICodeGeneratorEnvironment environment);
    }
}
