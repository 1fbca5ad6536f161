using System.Collections.Generic;

namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    /// <summary>
    /// Class to allow access to all or single NameGenerators
    /// </summary>
    public class VariableNameGenerator
    {
        #region Fields

        /// <summary>
        /// Generators keyed by variable id; the indexer throws KeyNotFoundException for unknown
        /// ids.
        /// </summary>
        private readonly Dictionary<string, VariableNameGeneratorBase> variableNameGenerators;

        #endregion Fields

        /// <summary>
        /// return the name for a variable id
        /// </summary>
        /// <param name="variableId">Unique variable ID</param>
        /// <returns>Variable name for variableId</returns>
        public string this[string variableId] => variableNameGenerators[variableId].GetVariableName();

#region Constructors

        public VariableNameGenerator()
        {
            this.variableNameGenerators = new Dictionary<string, VariableNameGeneratorBase>();
        }

#endregion Constructors

#region Methods

        /// <summary>
        /// Adds or changes a variableNameGenerator
        /// </summary>
        /// <param name="variableId">ID for variableNameGenerator</param>
        /// <param name="generator">variableNameGenerator</param>
        public void AddOrChange(string variableId, VariableNameGeneratorBase generator)
        {
            if (variableNameGenerators.ContainsKey(variableId))
            {
                this.variableNameGenerators[variableId] = generator;
            }
            else
            {
                this.variableNameGenerators.Add(variableId, generator);
            }
        }

        internal VariableNameGeneratorBase GetGenerator(string variableId)
        {
            return this.variableNameGenerators[variableId];
        }

#endregion Methods
    }
}
