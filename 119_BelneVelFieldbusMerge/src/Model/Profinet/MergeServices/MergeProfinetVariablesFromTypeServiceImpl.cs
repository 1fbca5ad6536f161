/*
 * Compares and merges Profinet variables taken from the properties of a given type, optionally
 * narrowed to a list of names. The variables are formatted with localized property names.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using BelneVel.FieldbusMerge.Utils;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeServices
{
    internal class MergeProfinetVariablesFromTypeServiceImpl : MergeProfinetVariablesService
    {
        private readonly PropertiesNameLocalizer variableNameLocalizer;


        /// <inheritdoc />
        public MergeProfinetVariablesFromTypeServiceImpl(Type type, params string[] variableNames)
        {
            // With no names passed, every property of the type is kept; otherwise only properties
            // whose name appears in the list are kept.
            this.variableNameLocalizer = new PropertiesNameLocalizer(new ResourceCollector(), 
                type, 
                x => variableNames.Length == 0||variableNames.Contains(x));
        }


        /// <inheritdoc />
        protected override Func<string, string, string> GetFormatedText => GetTextFormated;

        protected override IEnumerable<string> VariableNames => variableNameLocalizer.PropertyNames;


        private string GetTextFormated(string name, string value)
        {
            if (this.variableNameLocalizer.TryGetValue(name, out string mappedName))
            {
                // A found entry with a null localized name falls back to the raw name. An unknown
                // name returns only the name, without the value.
                mappedName = mappedName ?? name;
                return DifferenceHelpers.GetFormatedNameValueText(mappedName, value);
            }

            return name;
        }
    }
}
