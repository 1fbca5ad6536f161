/*
 * Maps trace feature instances to and from the entries of an instance picker.
 * GetAvailableInstances builds the entries: an optional Base label, an optional All label, then
 * each instance as text. GetInstances turns a chosen entry back into instance numbers by dropping
 * both labels and parsing the rest. Neither method keeps state, so they can be called in any
 * order.
 */
using BelneVel.Contracts.Trace;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.WorkVisual.Trace.Config.Logic
{
    public class InstanceManager : IInstanceManager
    {
        public List<int> GetInstances(IEnumerable<string> availableInstances,
                          string selectedInstance,
                          string allInstancesStringInCurrentLanguage,
                          string baseInstancesStringInCurrentLanguage)
        {
            var returnedInstances = new List<int>();

            // A null list or an empty selection returns an empty list, never null.
            if (availableInstances == null) return returnedInstances;

            if (string.IsNullOrEmpty(selectedInstance)) return returnedInstances;

            var availableInstancesList = availableInstances.ToList();

            // Only the first occurrence of each label is removed, and only from the copy, so the
            // caller's sequence is left untouched.
            availableInstancesList.Remove(allInstancesStringInCurrentLanguage);
            availableInstancesList.Remove(baseInstancesStringInCurrentLanguage);

            int currentInstanceIndex;

            if (selectedInstance == allInstancesStringInCurrentLanguage)
            {
                foreach (var availableInstance in availableInstancesList)
                {
                    if (int.TryParse(availableInstance, out currentInstanceIndex))
                    {
                        returnedInstances.Add(currentInstanceIndex);
                    }
                }
            }
            else if (selectedInstance == baseInstancesStringInCurrentLanguage)
            {
                foreach (var availableInstance in availableInstancesList)
                {
                    if (int.TryParse(availableInstance, out currentInstanceIndex))
                    {
                        returnedInstances.Add(currentInstanceIndex);
                    }

                    // The limit counts parsed numbers and is checked after each entry, so
                    // non-numeric entries do not use up the six; entries "1" to "8" give 1 to 6.
                    if (returnedInstances.Count == 6) break;
                }
            }
            else if (int.TryParse(selectedInstance, out currentInstanceIndex))
            {
                // A single selection that does not parse as an int yields an empty list.
                returnedInstances.Add(currentInstanceIndex);
            }

            return returnedInstances;
        }

        public IEnumerable<string> GetAvailableInstances(
            TraceFeatureDetail selectedTraceFeature,
            string baseInstancesStringInCurrentLanguage,
            string allInstancesStringInCurrentLanguage)
        {
            var availableInstances = new List<string>();

            if ((selectedTraceFeature == null) ||
                (selectedTraceFeature.Instances == null) ||
                !selectedTraceFeature.Instances.Any())
                {
                return availableInstances;
                }

            // The two thresholds are checked separately: 8 instances give Base, All and 8 entries,
            // 3 give All and 3 entries, and 1 gives a single entry. The label parameters come in
            // the opposite order to those of GetInstances.
            if (selectedTraceFeature.Instances.Count > 6)
            {
                availableInstances.Add(baseInstancesStringInCurrentLanguage);
            }

            if (selectedTraceFeature.Instances.Count > 1)
            {
                availableInstances.Add(allInstancesStringInCurrentLanguage);
            }

            foreach (var instance in selectedTraceFeature.Instances)
            {
                availableInstances.Add(instance.ToString());
            }

            return availableInstances;
        }
    }
}
