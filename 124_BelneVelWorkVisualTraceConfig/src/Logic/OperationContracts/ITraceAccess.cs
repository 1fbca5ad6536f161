using System.IO;
using System.Xml.Schema;
using JetBrains.Annotations;
using BelneVel.WorkVisual.Trace.Config.DataContracts;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Provides access to trace elements.
    /// </summary>
    /// <typeparam name="T">The element to get access for.</typeparam>
    public interface ITraceAccess<T>
    {
        /// <summary>
        /// Loads the file with the path <paramref name="fileFullPath"/> and validates is with the schema file
        /// within <paramref name="schemaFullPath"/>.
        /// </summary>
        /// <param name="fileFullPath">The full path to the file.</param>
        /// <param name="schemaFullPath">The full path to the schema.</param>
        /// <returns>Returns an deserialization result.</returns>
        DeserializationResult<T> Load([NotNull] string fileFullPath, [NotNull] string schemaFullPath);
        
        /// <summary>
        /// Loads the file with the path <paramref name="fileFullPath"/> and validates is with the <paramref name="schemaSet"/>.
        /// </summary>
        /// <param name="fileFullPath">The full path to the file.</param>
        /// <param name="schemaSet">The xml schema set.</param>
        /// <returns>Returns an deserialization result.</returns>
        DeserializationResult<T> Load([NotNull] string fileFullPath, XmlSchemaSet schemaSet);

        /// <summary>
        /// Loads the file stream <paramref name="stream"/> and validates is with the <paramref name="schemaSet"/>.
        /// </summary>
        /// <param name="stream">The stream to load.</param>
        /// <param name="schemaSet">The schema set.</param>
        /// <returns>Returns an deserialization result.</returns>
        DeserializationResult<T> Load(Stream stream, XmlSchemaSet schemaSet);

        /// <summary>
        /// Saves the specified <paramref name="trace"/> to <paramref name="stream" />.
        /// </summary>
        /// <param name="trace">The trace to save.</param>
        /// <param name="stream">The stream to save the <paramref name="trace" />.</param>
        void Save(T trace, Stream stream);

        /// <summary>
        /// Saves the specified <paramref name="trace"/> to <paramref name="fileFullPath"/>.
        /// </summary>
        /// <param name="trace">The trace to save.</param>
        /// <param name="fileFullPath">The file path where to save the <paramref name="trace"/>.</param>
        void Save(T trace, string fileFullPath);

        /// <summary>
        /// Deletes the file with <paramref name="fileFullPath"/>.
        /// </summary>
        /// <param name="fileFullPath">The file full path.</param>
        /// <returns>Returns a value whether the file has been deleted.</returns>
        bool Delete([NotNull] string fileFullPath);
    }
}
