/*
 * Collects loaded executor contexts together with messages from loading. Both lists start empty,
 * and the context list has a private setter, so callers fill it rather than replace it.
 */
using System.Collections.Generic;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class InspectionStepExecutorContextLoadResult
    {
        public InspectionStepExecutorContextLoadResult()
        {
            InspectionStepExecutorContexts = new List<InspectionStepExecutorContext>();
            Messages = new List<string>();
        }

        public List<string> Messages
        {
            get;
            set;
        }

        public List<InspectionStepExecutorContext> InspectionStepExecutorContexts
        {
            get; private set;
        }
    }
}
