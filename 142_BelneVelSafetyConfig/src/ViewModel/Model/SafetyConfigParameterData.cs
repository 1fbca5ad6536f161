/*
 * Serializable data holder whose Parameter property formats the wrapped value for display, either
 * with its unit, as the display text of an enum keyword, or as the raw value text.
 */
using System;
using System.Collections.Generic;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.Model
{
    [Serializable]
    public class SafetyConfigParameterData : ISafetyConfigParameterData
    {
        public IParameterValue ParameterValue { get; set; }
        public string ParameterId { get; set; }
        public string SafetyParameterGroupName { get; set; }
        public string SafetyParameterVariableName { get; set; }
        public string SafetyParameterUnit { get; set; }
        public List<string> SafetyParameterEnumKeywords { get; set; }
        public List<string> SafetyParameterEnumKeywordValues { get; set; }
        public string Parameter => CreateValue(ParameterValue);

        private string CreateValue(IParameterValue parameterValue)
        {
            // A non-null unit takes precedence over the keyword lists; for example, Value 5 with
            // unit "ms" gives "5 ms".
            if (SafetyParameterUnit != null)
            {
                return $"{parameterValue.Value} {this.SafetyParameterUnit}";
            }

            if (SafetyParameterEnumKeywords != null && SafetyParameterEnumKeywords.Count > 0 &&
                SafetyParameterEnumKeywordValues != null && SafetyParameterEnumKeywordValues.Count > 0)
            {
                // The two lists must line up by index: keywords ["0","1"] with values ["Off","On"]
                // and Value 1 give "On". If no keyword matches, FindIndex returns -1 and the list
                // indexer throws.
                var index = SafetyParameterEnumKeywords.FindIndex((key) => key == parameterValue.Value.ToString());
                return SafetyParameterEnumKeywordValues[index];
            }

            return parameterValue.Value.ToString();
        }
    }
}
