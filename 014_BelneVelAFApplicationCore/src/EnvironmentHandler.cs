/*
 * Finds the environment variables that the user or machine context defines but the current process
 * lacks, with user values winning over machine values. Each IDictionary is copied into a string
 * dictionary, keys already in the process are filtered out of the user and machine sets
 * separately, and the two remainders are merged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AFApplicationCore.Contracts;

namespace BelneVel.AFApplicationCore
{
    /// <summary>
    /// Default implementation of the IEnvironmentHandler interface.
    /// </summary>
    /// <seealso cref="BelneVel.AFApplicationCore.Contracts.IEnvironmentHandler"/>
    public class EnvironmentHandler : IEnvironmentHandler
    {
        /// <summary>
        /// Gets the missing  environment variables.
        /// </summary>
        /// <param name="processVariables">The variables found in the current process.</param>
        /// <param name="userVariables">The variables found in the user context.</param>
        /// <param name="machineVariables">The variables found in the machine context.</param>
        /// <returns>Returns all keys defined in the user context or machine context but not in the process.</returns>
        public Dictionary<string, string> GetMissingProcessEnvironmentVariables(IDictionary processVariables, IDictionary userVariables, IDictionary machineVariables)
        {
            // Without process variables, nothing is reported as missing.
            if (processVariables == null)
            {
                return new Dictionary<string, string>();
            }

            // A null user or machine set counts as empty, so the other set is still reported.
            if (userVariables == null)
            {
                userVariables = new Dictionary<string, string>();
            }

            if (machineVariables == null)
            {
                machineVariables = new Dictionary<string, string>();
            }

            var processingVariables = CreateDictionaryFromVariablesDictionary(processVariables);
            var userProvidedVariables = CreateDictionaryFromVariablesDictionary(userVariables);
            var machineProvidedVariables = CreateDictionaryFromVariablesDictionary(machineVariables);
            
            // Example: process {PATH}, user {PATH, A=1}, machine {A=2, B=3} gives user {A=1} and
            // machine {A=2, B=3}, merged to {A=1, B=3}.
            var variablesProvidedByUser = GetVariablesNotInProcess(processingVariables, userProvidedVariables);
            var variablesProvidedByMachine = GetVariablesNotInProcess(processingVariables, machineProvidedVariables);

            var mergedVariables = MergeVariables(variablesProvidedByMachine, variablesProvidedByUser);

            return mergedVariables;
        }

        private static Dictionary<string, string> GetVariablesNotInProcess(Dictionary<string, string> processVariables, Dictionary<string, string> variables)
        {
            var result = new Dictionary<string, string>();

            foreach (var v in variables)
            {
                // Lookup uses the default comparer of a new Dictionary, so "Path" and "PATH" count
                // as different keys.
                if (!processVariables.ContainsKey(v.Key ))
                {
                    result.Add(v.Key, v.Value);
                }
            }
            
            return result;
        }

        private static Dictionary<string, string> MergeVariables(Dictionary<string, string> variablesFromMachine, Dictionary<string, string> variablesFromUser)
        {
            // Copies the machine set so that the merge never changes the dictionary passed in.
            var result = variablesFromMachine.ToDictionary(k => k.Key, k => k.Value);

            foreach (var userVar in variablesFromUser)
            {
                // When a key is in both sets, the user value replaces the machine value.
                if (variablesFromMachine.ContainsKey(userVar.Key))
                {
                    result[userVar.Key] = userVar.Value;
                }
                else
                {
                    result.Add(userVar.Key, userVar.Value);
                }
            }

            return result;
        }

        private Dictionary<string, string> CreateDictionaryFromVariablesDictionary(IDictionary variablesDictionary)
        {
            var result = new Dictionary<string, string>();
            foreach (DictionaryEntry entry in variablesDictionary)
            {
                // A key that is not a string becomes null and makes Add throw, and a value that is
                // not a string becomes null.
                result.Add(entry.Key as string, entry.Value as string);
            }

            return result;
        }
    }
}
