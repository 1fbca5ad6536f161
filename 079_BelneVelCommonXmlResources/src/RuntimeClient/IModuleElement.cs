using BelneVel.Common.XmlResources.Model;

namespace BelneVel.Common.XmlResources.RuntimeClient
{
    /// <summary>
    /// One keyed text of a loaded module in a single language, with its message number and type.
    /// Module and ModuleName describe the same owning module, so ModuleName is expected to match
    /// Module.Name.
    /// </summary>
    public interface IModuleElement
    {
        /// <summary>
        /// Gets the module this <see cref="IModuleElement"/> belongs to.
        /// </summary>

        ILoadedModule Module { get; }

        /// <summary>
        /// Gets the name of the module this <see cref="IModuleElement"/> belongs to.
        /// </summary>

        string ModuleName { get; }

        /// <summary>
        /// Gets the key of this module element.
        /// </summary>

        string Key { get; }

        /// <summary>
        /// Gets the text of this module element.
        /// </summary>

        string Text { get; }

        /// <summary>
        /// Gets the language code of this module element's <see cref="Text"/>.
        /// </summary>

        string LanguageCode { get; }

        /// <summary>
        /// Gets the message number of this module element.
        /// </summary>

        int MessageNumber { get; }

        /// <summary>
        /// Gets the message type of this module element.
        /// </summary>
        MessageType MessageType { get; }
    }
}
