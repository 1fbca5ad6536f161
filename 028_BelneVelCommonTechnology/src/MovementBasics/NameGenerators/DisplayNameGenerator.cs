using System;
using System.Collections.Generic;

using BelneVel.Common.Technology.MovementBasics.CodeGeneration;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.MovementBasics.NameGenerators
{
    /// <summary>
    /// Class to allow access to all or single NameGenerators
    /// </summary>
    public class DisplayNameGenerator
    {
        /// <summary>
        /// Generators keyed by name id, normally one of the NameGeneratorIds constants.
        /// </summary>
        private readonly Dictionary<string, DisplayNameGeneratorBase> displayNameGenerators;
        /// <summary>
        /// Maps a name id to the name currently in use, so generators that share a point (spline
        /// block, CIRC) read one name instead of generating their own.
        /// </summary>
        private readonly Dictionary<string, string> nameCache; // caches the "real" name of objects and stores the to this object mapped id.

    #region Constructors

        public DisplayNameGenerator()
        {
            displayNameGenerators = new Dictionary<string, DisplayNameGeneratorBase>();
            nameCache = new Dictionary<string, string>();
        }

        #endregion Constructors

#region Methods

        /// <summary>
        /// Get the Enumerator for all displayNameGenerators
        /// </summary>
        /// <returns>Dictionary with ID and NameGenerator</returns>
        public Dictionary<string, DisplayNameGeneratorBase>.Enumerator GetEnumerator()
        {
            return this.displayNameGenerators.GetEnumerator();
        }

        public string GetNameFromCache(string nameId)
        {
            // Throws KeyNotFoundException if no name was stored for this id yet; SetNameInCache
            // must run first.
            return nameCache[nameId];
        }

        /// <summary>
        /// Adds or overwrites, so storing the same id twice keeps only the latest name.
        /// </summary>
        public void SetNameInCache(string nameId, string name)
        {
            if (nameCache.ContainsKey(nameId))
            {
                nameCache[nameId] = name;
            }
            else
            {
                nameCache.Add(nameId, name);
            }
        }

        /// <summary>
        /// Adds or changes a displayNameGenerator
        /// </summary>
        /// <param name="nameId">ID for displayNameGenerator</param>
        /// <param name="generator">displayNameGenerator</param>
        public void AddOrChange(string nameId, DisplayNameGeneratorBase generator)
        {
            if (displayNameGenerators.ContainsKey(nameId))
            {
                this.displayNameGenerators[nameId] = generator;
            }
            else
            {
                this.displayNameGenerators.Add(nameId, generator);
            }
        }
        
        /// <summary>
        /// returns the current DisplayName of the generator with the given id
        /// </summary>
        /// <param name="nameId">generally the invariant name is used, see <see cref="NameGeneratorIds"/></param>
        /// <returns>the current name which corresponds to the DisplayNameGeneratorBase</returns>
        public string GetCurrentDisplayName(string nameId)
        {
            // Throws KeyNotFoundException for an id without a registered generator; the same holds
            // for every lookup below.
            return this.displayNameGenerators[nameId].GetCurrentDisplayName();
        }

        /// <summary>
        /// called, to create new DisplayName 
        /// is used by parameter tech handler to serve the right dialog with input names
        /// each generator has another variable name, for each generator one index will be calculated
        /// foreach name which need to be generated one index is needed,
        /// this method all correct names from the dat until they don't contain the current name
        /// </summary>
        /// <param name="nameId">generally the invariant name is used, see <see cref="NameGeneratorIds"/></param>
        /// <param name="parameters">parameters which are needed to generate the new name</param>
        /// <returns>the new name which corresponds to the DisplayNameGeneratorBase</returns>
        [Obsolete("Please use GetInitialDisplayName instead.")]
        public string GetDisplayName(string nameId, InlineFormParameters parameters)
        {
            return GetInitialDisplayName(nameId, parameters);
        }

        /// <summary>
        /// called, to create new DisplayName 
        /// is used by parameter tech handler to serve the right dialog with input names
        /// each generator has another variable name, for each generator one index will be calculated
        /// foreach name which need to be generated one index is needed,
        /// this method all correct names from the dat until they don't contain the current name
        /// </summary>
        /// <param name="nameId">generally the invariant name is used, see <see cref="NameGeneratorIds"/></param>
        /// <param name="parameters">parameters which are needed to generate the new name</param>
        /// <returns>the new name which corresponds to the DisplayNameGeneratorBase</returns>
        public string GetInitialDisplayName(string nameId, InlineFormParameters parameters)
        {
            return this.displayNameGenerators[nameId].GetInitialDisplayName(parameters);
        }

        /// <summary>
        /// called, to create new DisplayName
        /// is used by different displayNameGenerators (frame, point, first move data)
        /// is used, if the displayNameGenerator (frame/point) creates a name, the first move data has to use it, too
        /// because this class has access to all relevant displayNameGenerators, this is the right class (singleton) the realize this function
        /// </summary>
        /// <param name="nameId">generally the invariant name is used, see <see cref="NameGeneratorIds"/></param>
        /// <param name="actualName">the alreade created name from the other generator</param>
        /// <returns>the new name which corresponds to the DisplayNameGeneratorBase</returns>
        public string GetNextDisplayName(string nameId, string actualName)
        {
            return this.displayNameGenerators[nameId].GetNextDisplayName(actualName);
        }

        /// <summary>
        /// Key under which this generator's name is read from inline form parameters, module
        /// parameters and the global cache.
        /// </summary>
        public string GetParameterId(string nameId)
        {
            return displayNameGenerators[nameId].ParameterId;
        }

        internal DisplayNameGeneratorBase GetGenerator(string nameId)
        {
            return this.displayNameGenerators[nameId];
        }

#endregion Methods
    }
}
