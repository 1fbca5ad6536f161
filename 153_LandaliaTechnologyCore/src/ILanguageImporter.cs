namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Reads the parameters of an inline form back from code.
    /// </summary>
    public interface ILanguageImporter
    {
        /// <summary>Imports the parameters from the given code.</summary>
        void Import(string code);
    }
}
