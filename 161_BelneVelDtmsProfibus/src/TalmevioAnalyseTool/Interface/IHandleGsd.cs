using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.Profibus.TalmevioAnalyseTool.Interface
{
    /// <summary>
    /// Validates module definitions and reports the ones that do not pass.
    /// </summary>
    public interface IHandleGsd
    {
        /// <summary>Compare two lists and return the first not valid module-define</summary>
        /// <param name="modulesToCheck">Values of moudles from Tia-XML</param>
        /// <returns>The first not valid module-defines from list</returns>
        IEnumerable<string> CheckModules(IEnumerable<String> modulesToCheck);
    }
}
