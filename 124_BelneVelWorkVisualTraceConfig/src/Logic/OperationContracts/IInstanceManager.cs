using BelneVel.Contracts.Trace;
using System.Collections.Generic;

namespace BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts
{
    /// <summary>
    /// Online-only helper that maps the instance list shown to the user to numeric instance
    /// indices.
    /// </summary>
    public interface IInstanceManager
    {
        /// <summary>
        /// Computes the list of defined instances. This is only needed in online scenarios where the user can select a instance list 'Base', 'All' or a single instance value.
        /// </summary>
        /// <remarks>Base instances available max is 6</remarks>
        /// <param name="availableInstances">The available instances.</param>
        /// <param name="selectedInstance">The selected instance.</param>
        /// <param name="allInstancesStringInCurrentLanguage">All instances string in current language.</param>
        /// <param name="baseInstancesStringInCurrentLanguage">The base instances string in current language.</param>
        /// <returns>
        /// Returns the list of defined instances
        /// <list type="bullet">
        /// <item><description>if selected instance is base: the first 6 instances minus the 'All' and 'Base' string items which are not cast able to int</description></item>
        /// <item><description>if selected instance is all: all instances minus the 'All' and 'Base' string items which are not cast able to int</description></item>
        /// <item><description>if a single instance value is selected: the selected instance if cast able to int</description></item>
        /// </list>
        /// </returns>
        List<int> GetInstances(IEnumerable<string> availableInstances,
                          string selectedInstance,
                          string allInstancesStringInCurrentLanguage,
                          string baseInstancesStringInCurrentLanguage);

        
        /// <summary>
        /// Returns a list containing the following items depending on the instance count of the selected trace feature
        /// 
        /// if instance count greater 6                                              : { "Base", "All", instance1, instance2, ... }
        /// if instance count greater 1 and instance count less than or equal to 6   : { "All", instance1, instance2, ..., instance6 }
        /// if instance count equal 1                                                : { instance1 }
        /// if selected trace feature is null or has no instances                    : { }
        /// 
        /// </summary>
        /// <param name="selectedTraceFeature">The selected trace feature.</param>
        /// <param name="baseInstancesStringInCurrentLanguage">The base instances string in current language.</param>
        /// <param name="allInstancesStringInCurrentLanguage">All instances string in current language.</param>
        /// <returns>the list of available instances conforming the description above</returns>
        IEnumerable<string> GetAvailableInstances(
            TraceFeatureDetail selectedTraceFeature,
            string baseInstancesStringInCurrentLanguage,
            string allInstancesStringInCurrentLanguage);
    }
}
