/*
 * Stores, per option identifier, a file update preparation result together with its data context,
 * so later steps can look up either one by the same identifier. An identifier can be added only
 * once, and a second add throws. A missing identifier gives null from the data context lookup but
 * throws from the preparation result lookup, so the result must be added before it is asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.OptionHandling.FileUpdate
{
    internal class FileUpdateDataCache
    {
        private class FileUpdateDataContainer
        {
            public FileUpdateDataContext DataContext { get; set; }

            public FileUpdatePreparationResult PreparationResult { get; set; }
        }

        /// <summary>
        /// Keys use the default string comparer, so identifiers that differ only in case are
        /// separate entries, and a null key makes the dictionary throw ArgumentNullException.
        /// </summary>
        private readonly Dictionary<string, FileUpdateDataContainer> updateDataByOptionIdentifier =
            new Dictionary<string, FileUpdateDataContainer>();

        public void AddPreparationResult(
            string optionIdentifier, FileUpdatePreparationResult preparationResult, FileUpdateDataContext dataContext)
        {
            if (updateDataByOptionIdentifier.ContainsKey(optionIdentifier))
            {
                throw new InvalidOperationException(
                    "{0} already added to the file update cache.".FormatInvariant(optionIdentifier));
            }

            var container = new FileUpdateDataContainer
            {
                DataContext = dataContext,
                PreparationResult = preparationResult
            };

            updateDataByOptionIdentifier.Add(optionIdentifier, container);
        }

        public FileUpdateDataContext GetDataContext(string optionIdentifier)
        {
            if (!updateDataByOptionIdentifier.ContainsKey(optionIdentifier))
            {
                // A missing identifier is not an error here, so callers must check for null.
                return null;
            }

            return updateDataByOptionIdentifier[optionIdentifier].DataContext;
        }

        public FileUpdatePreparationResult GetPreparationResult(string optionIdentifier)
        {
            if (!updateDataByOptionIdentifier.ContainsKey(optionIdentifier))
            {
                throw new InvalidOperationException("{0} not added to file update container.".FormatInvariant(
                    optionIdentifier));
            }

            return updateDataByOptionIdentifier[optionIdentifier].PreparationResult;
        }

        public IEnumerable<FileUpdatePreparationResult> FileUpdatePreparationResults
        {
            get
            {
                // Projects lazily over the live dictionary, so adding an entry while this is being
                // enumerated makes the enumeration throw.
                return updateDataByOptionIdentifier.Values.Select(container => container.PreparationResult);
            }
        }
    }
}
