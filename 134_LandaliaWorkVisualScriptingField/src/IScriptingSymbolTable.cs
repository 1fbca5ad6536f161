using System.Collections.Generic;
using System.Globalization;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Represents the symbol-table of a certain DTM.
    /// </summary>
    public interface IScriptingSymbolTable : IScriptingObject
    {
        /// <summary>
        /// Returns all symbols out of the symbol-table.
        /// </summary>
        /// <returns>
        /// A collection of all symbols if the symbol-table. If the symbol-table does not exist or does not offer any symbols, an empty collection is returned.
        /// </returns>
        IEnumerable<string> GetSymbols();

        /// <summary>
        /// Returns all symbols out of the symbol-table for the requested language.
        /// </summary>
        /// <param name="language">
        /// The language for which the symbols of the symbol-table shall be returned.
        /// </param>
        /// <returns>
        /// A collection of all symbols of the symbol-table for the requested language. If the requested language does not exist in the symbol-table or no symbols
        /// for the requested language exist in the symbol-table, an empty collection is returned.
        /// </returns>
        IEnumerable<string> GetSymbols(CultureInfo language);
    }
}
