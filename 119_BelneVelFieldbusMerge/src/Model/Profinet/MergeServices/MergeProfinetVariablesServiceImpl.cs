/*
 * Supplies the base variable service with a formatter given by the caller and a fixed list of
 * variable names, both stored as passed.
 */
using System;

using System.Collections.Generic;

namespace BelneVel.FieldbusMerge.Model.Profinet.MergeServices
{
    internal class MergeProfinetVariablesServiceImpl : MergeProfinetVariablesService
    {
        private readonly Func<string, string, string> getFormatedText;
        private readonly string[] variableNames;

        /// <inheritdoc />
        public MergeProfinetVariablesServiceImpl(Func<string, string, string> getFormatedText, params string[] variableNames)
        {
            this.getFormatedText = getFormatedText;
            // With no names given, params yields an empty array, and VariableNames is then empty.
            this.variableNames = variableNames;
        }




        /// <inheritdoc />
        protected override Func<string, string, string> GetFormatedText => getFormatedText;

        protected override IEnumerable<string> VariableNames => variableNames;
    }
}
