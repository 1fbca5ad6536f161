using System.Collections.Generic;
using BelneVel.SafetyConfig.WorkVisualImpl.Print.Model;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Print
{
    /// <summary>
    /// The Interface IPrintListFactory.
    /// </summary>
    public interface IPrintListFactory
    {
        /// <summary>
        /// Create: creates the list with all printed Information.
        /// </summary>
        /// <returns>
        /// return: the list with its print information 
        /// </returns>
        List<PrintItem> Create();
    }
}
