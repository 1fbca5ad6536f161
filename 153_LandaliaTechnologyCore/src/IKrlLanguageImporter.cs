namespace Landalia.TechnologyCore
{
    using System.Collections.Generic;
    using BelneVel.Krl2.Contracts;

    /// <summary>
    /// Reads the parameters of an inline form back from KRL statements.
    /// </summary>
    public interface IKrlLanguageImporter : ILanguageImporter
    {
        /// <summary>Imports the parameters from the given KRL statements (fold and its content).</summary>
        void Import(IEnumerable<IKrlStatement> krlStatements);
    }
}
