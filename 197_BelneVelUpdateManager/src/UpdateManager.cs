/*
 * Defines the update manager's exception type and a settings store that reads and writes
 * file-import options through a configuration service. UpdateManagerSettings reads one
 * configuration section the first time it is needed and caches it. Its load methods turn the
 * section's values into reading and converter options, with fallbacks for bad values. Its save
 * methods copy options into that same cached section and then write the whole section back.
 * Because the whole section is written, saving reading options also writes the column definitions
 * it already holds, and saving converter options also writes its reading options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Contracts;

namespace BelneVel.UpdateManager
{
    public class UpdateManagerException : Exception
    {
        public UpdateManagerException(string localizedException)
            : base(localizedException)
        {
        }

        public UpdateManagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    internal class UpdateManagerSettings : IUpdateManagerSettings
    {
        private readonly ISyritiaConfigurationService configurationService;
        private UpdateManagerConfigurationSection configurationSection;

        public UpdateManagerSettings([NotNull] ISyritiaConfigurationService configurationService)
        {
            this.configurationService =
                configurationService ?? throw new ArgumentNullException(nameof(configurationService));
        }

        public FileImporter.Model.IReadingOptions LoadReadingOptions()
        {
            // Parsing ignores case; a missing or unrecognized mode falls back to Separated instead
            // of failing.
            if (!Enum.TryParse(ConfigurationSection.SeparationMode, true, out FileImporter.Model.SeparationMode separationMode))
            {
                separationMode = FileImporter.Model.SeparationMode.Separated;
            }

            // When FromChar returns null for the stored character, the semicolon separator is used
            // instead.
            FileImporter.Model.SeparatorInfo separator = FileImporter.Model.SeparatorInfo.FromChar(ConfigurationSection.Separator) ??
                                                         FileImporter.Model.SeparatorInfo.SemiColon;

            return new FileImporter.Model.ReadingOptions
            {
                HasHeader = ConfigurationSection.HasHeader,
                SeparationMode = separationMode,
                Separator = separator,
                ColumnWidth = ConfigurationSection.ColumnWidth
            };
        }

        public void SaveReadingOptions(FileImporter.Model.IReadingOptions options)
        {
            ToConfigSection(options);
            SaveSection();
        }

        public FileImporter.Model.IConverterOptions LoadConverterOptions()
        {
            IList<FileImporter.Model.ColumnDefinition> columnDefinitions = new List<FileImporter.Model.ColumnDefinition>();

            // Configured columns come first, in stored order, each with its stored index; names
            // that FromName does not resolve are dropped.
            foreach (ColumnDefinitionItem configurationItem in ConfigurationSection.ColumnDefinitions)
            {
                FileImporter.Model.ColumnDefinition columnDefinition = FileImporter.Model.ColumnDefinition.FromName(configurationItem.Name);

                if (columnDefinition != null)
                {
                    columnDefinition.Index = configurationItem.Index;
                    columnDefinitions.Add(columnDefinition);
                }
            }

            // Next, each known column not already in the list is appended as GetAllKnowColumns
            // returns it. Contains uses ColumnDefinition equality to decide whether a configured
            // column counts as present.
            IEnumerable<FileImporter.Model.ColumnDefinition> unknownColumns = FileImporter.Model.ColumnDefinition.GetAllKnowColumns();

            foreach (FileImporter.Model.ColumnDefinition unknownColumn in unknownColumns)
            {
                if (!columnDefinitions.Contains(unknownColumn))
                {
                    columnDefinitions.Add(unknownColumn);
                }
            }

            return new FileImporter.Model.ConverterOptions(columnDefinitions.ToArray());
        }

        public void SaveConverterOptions(FileImporter.Model.IConverterOptions options)
        {
            List<ColumnDefinitionItem> configurationItems = new List<ColumnDefinitionItem>();
            foreach (FileImporter.Model.ColumnDefinition definition in options.ColumnDefinitions)
            {
                // Only columns with an index of zero or more are stored, so a column with a
                // negative index is left out of the saved list.
                if (definition.Index >= 0)
                {
                    ColumnDefinitionItem configurationItem = new ColumnDefinitionItem
                    {
                        Name = definition.Name,
                        Index = definition.Index
                    };
                    configurationItems.Add(configurationItem);
                }
            }

            // Replaces the stored list as a whole rather than merging it with earlier entries.
            ConfigurationSection.ColumnDefinitions = configurationItems;
            SaveSection();
        }

        /// <summary>
        /// Reads the section once and caches it. If the service returns null or a different type, a
        /// new default section is created and cached, so later saves write that default together
        /// with any changes.
        /// </summary>
        private UpdateManagerConfigurationSection ConfigurationSection =>
            configurationSection ?? (configurationSection =
             configurationService.ReadConfiguration(UpdateManagerConfigurationSection.SectionName) as UpdateManagerConfigurationSection ??
             new UpdateManagerConfigurationSection());

        private void SaveSection()
        {
            configurationService.WriteConfiguration(UpdateManagerConfigurationSection.SectionName, ConfigurationSection);
        }

        /// <summary>
        /// Updates only the cached section; SaveSection must run afterwards for the changes to be
        /// persisted.
        /// </summary>
        private void ToConfigSection(FileImporter.Model.IReadingOptions options)
        {
            ConfigurationSection.HasHeader = options.HasHeader;
            ConfigurationSection.SeparationMode = options.SeparationMode.ToString();
            ConfigurationSection.Separator = options.Separator.Separator;
            ConfigurationSection.ColumnWidth = options.ColumnWidth;
        }
    }
}
