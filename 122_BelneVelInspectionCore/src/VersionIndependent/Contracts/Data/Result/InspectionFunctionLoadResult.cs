/*
 * Collects the loaded inspection functions together with text messages produced while loading.
 * Both lists start empty. The function list can only be filled, while Messages can be replaced.
 */
using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class InspectionFunctionLoadResult
    {
        public InspectionFunctionLoadResult()
        {
            InspectionFunctions = new List<InspectionFunction>();
            Messages = new List<string>();
        }

        public List<string> Messages
        {
            get;
            set;
        }

        public List<InspectionFunction> InspectionFunctions
        {
            get; private set;
        }
    }
}
