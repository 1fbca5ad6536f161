/*
 * Model parameters as a string-to-string map, plus a TrafoEnabled flag.
 */
using System.Collections.Generic;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IModelParamData
    {
        IDictionary<string, string> Parameters { get; }

        bool TrafoEnabled { get; }
    }
}
