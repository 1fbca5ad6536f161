using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     This is the base interface for the MappingReader
    /// </summary>
    public interface IMappingReader
    {
        /// <summary>
        /// Path of the mapping
        /// </summary>
        string MappingPath { get; set; }

        /// <summary>
        /// Returns true of the given id can ignored
        /// </summary>
        /// <param name="id">Mapping Id <see cref="Mapping.Id"/></param>
        /// <returns>true of it can be ignored</returns>
        bool CanIgnore(string id);

        /// <summary>
        /// Create a Mapping
        /// </summary>
        /// <param name="id">Mapping Id <see cref="Mapping.Id"/></param>
        /// <returns>A mapping</returns>
        Mapping CreateMapping(string id);

        /// <summary>
        ///     Create a Mapping
        /// </summary>
        /// <param name="id">Mapping Id <see cref="Mapping.Id" /></param>
        /// <param name="description">Mapping Description which is used for a MadaFile <see cref="Mapping.Description" /></param>
        /// <returns>A mapping</returns>
        Mapping CreateMapping(string id, string description);

        /// <summary>
        /// Create a Mapping
        /// </summary>
        /// <param name="id">Mapping Id <see cref="Mapping.Id"/></param>
        /// <param name="description">Mapping Description which is used for a MadaFile <see cref="Mapping.Description"/></param>
        /// <param name="articleNumber">Mapping ArticleNumber which is used for a Cobot Mada File <see cref="Mapping.Description"/></param>
        /// <returns>A mapping</returns>
        Mapping CreateMapping(string id, string description, string articleNumber);
    }
}
