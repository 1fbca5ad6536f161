using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Syritia.ObjectStore;

using JetBrains.Annotations;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration.Implementation
{
    /// <summary>
    /// Implementation with access to the resource list.
    /// </summary>
    /// <seealso cref="IScriptingSymbolTable"/>
    internal class ScriptingSymbolTable : IScriptingSymbolTable
    {
        [NotNull]
        private readonly IDeviceController controller;
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingSymbolTable"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="controller">The controller.</param>
        public ScriptingSymbolTable([NotNull] IContainer container, [NotNull] IDeviceController controller)
        {
            this.controller = controller;
            this.objectStore = container.Resolve<IObjectStore>();
        }

        /// <summary>
        ///     Gets all symbols from the resource list of all languages.
        /// </summary>
        /// <returns>
        ///     The list of symbol as 'name;description'.
        /// </returns>
        public IEnumerable<string> GetSymbols()
        {
            // A resource item listed under several languages is yielded once per language.
            foreach (var language in this.objectStore.Solution.Languages)
            {
                foreach (var symbol in this.GetSymbols(language))
                {
                    yield return symbol;
                }
            }
        }

        /// <summary>
        ///     Gets all symbols from the resource list of the given language.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>
        ///     The list of symbol as 'name;description'.
        /// </returns>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException", Justification = "Null reference is already checked.")]
        public IEnumerable<string> GetSymbols(System.Globalization.CultureInfo language)
        {
            foreach (var resource in this.controller.Resources)
            {
                foreach (var item in resource.Items)
                {
                    // Format is "name;description". A missing description gives "name;", and a
                    // name or description that contains ';' is not escaped.
                    yield return item.DisplayName + ";" + (DefaultDescriptionAttribute.GetValue(item, language, false) ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Sets the value of the given property.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="value">The value of the property.</param>
        public void SetProperty(string name, object value)
        {
            throw new System.NotSupportedException("Setting a property on this object is not supported");
        }

        /// <summary>
        /// Gets the value of the given property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// The value of the property
        /// </returns>
        public object GetProperty(string name)
        {
            throw new System.NotSupportedException("Getting a property value on this object is not supported");
        }
    }
}
