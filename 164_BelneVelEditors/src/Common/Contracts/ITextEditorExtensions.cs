using System.Collections.Generic;

namespace BelneVel.Editors.Common.Contracts
{
    /// <summary>
    ///     A service that provides access to additional text editor components.
    /// </summary>
    public interface ITextEditorExtensions
    {
        /// <summary>
        ///     Gets the extension for the given type.
        /// </summary>
        IEnumerable<T> Get<T>();

        /// <summary>
        ///     Gets the extension for the given type and file extension.
        /// </summary>
        IEnumerable<T> Get<T>(string extension);
    }
}
