/*
 * Imports user texts from a file into a device controller's resource entries for one culture.
 * Import parses the file first. Only if the file yields entries does it index the controller's
 * resources by display name. Then, inside one OsTrans, it optionally clears existing descriptions
 * and sets each matching description. Events report each applied entry, each key with no resource,
 * and, through the parser, each duplicate key in the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.UserTexts
{
    public class UserTextImporter : IDisposable
    {
        private readonly IDeviceController controller;

        private bool disposed;

        /// <summary>
        /// The parser is created with the importer and reused by every Import call. It is disposed
        /// along with the importer.
        /// </summary>
        private readonly UserTextParser userTextParser = new UserTextParser();

        public UserTextImporter([NotNull] IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            this.controller = controller;
        }

        /// <summary>
        /// Handlers attach to the parser's event directly, so the parser's Dispose drops them.
        /// </summary>
        public event EventHandler<UserTextEventArgs> DuplicateEntry
        {
            add => this.userTextParser.DuplicateEntry += value;
            remove => this.userTextParser.DuplicateEntry -= value;
        }

        public event EventHandler<UserTextEventArgs> EntryImported;

        public event EventHandler<UserTextEventArgs> EntryNotFound;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When true, Import first clears this culture's descriptions on all resources, so any
        /// resource missing from the file ends up empty.
        /// </summary>
        public bool DeleteExistingEntries { get; set; }

        public void Import([NotNull] string fileName, [NotNull] CultureInfo Language)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            if (Language == null)
            {
                throw new ArgumentNullException(nameof(Language));
            }

            IDictionary<string, string> needToImportEntries = this.userTextParser.ParseFile(fileName);
            // A file with no key-value lines changes nothing and opens no transaction, even when
            // DeleteExistingEntries is set.
            if (needToImportEntries.Count > 0)
            {
                Dictionary<string, INamedDomainObject> symbolTableEntries = this.GetResourceEntries();
                // Deletion and import run in one transaction, and EndUpdate is reached only if
                // both steps finish without throwing.
                using (var osTrans = new OsTrans(this.controller, "Import user texts into " + this.controller.DisplayName))
                {
                    this.DeleteExistingWhenConfigured(symbolTableEntries, Language);
                    this.ImportNew(Language, symbolTableEntries, needToImportEntries);
                    osTrans.EndUpdate();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first Dispose(true) call disposes the parser, and later calls only set the
            // flag again.
            if (!this.disposed && disposing)
            {
                this.userTextParser?.Dispose();
            }

            disposed = true;
        }

        private void DeleteExistingWhenConfigured(Dictionary<string, INamedDomainObject> symbolTableEntries, CultureInfo Language)
        {
            if (this.DeleteExistingEntries)
            {
                // Only entries that currently have a non-empty value in this culture are
                // rewritten.
                foreach (INamedDomainObject itemDescriptionToDelete in
                    symbolTableEntries.Values.Where(item => !string.IsNullOrEmpty(DefaultDescriptionAttribute.GetValue(item, Language, false))))
                {
                    DefaultDescriptionAttribute.SetValue(itemDescriptionToDelete, string.Empty, Language);
                }
            }
        }

        private Dictionary<string, INamedDomainObject> GetResourceEntries()
        {
            var dictScriptVariableName = new Dictionary<string, INamedDomainObject>();
            foreach (var scriptResources in this.controller.Resources)
            {
                foreach (var scriptResource in scriptResources.Items)
                {
                    // Display names must be unique across all resource lists. Add throws on a
                    // duplicate, which ends Import before the transaction starts.
                    dictScriptVariableName.Add(scriptResource.DisplayName, scriptResource);
                }
            }

            return dictScriptVariableName;
        }

        private void ImportNew(CultureInfo Language, Dictionary<string, INamedDomainObject> symbolTableEntries, IDictionary<string, string> importEntries)
        {
            foreach (var importEntry in importEntries)
            {
                // The lookup is ordinal and case-sensitive, so a file key must match a display
                // name exactly after ImportTranslator has converted it.
                if (symbolTableEntries.ContainsKey(importEntry.Key))
                {
                    DefaultDescriptionAttribute.SetValue(
                                                                symbolTableEntries[importEntry.Key],
                                                                importEntry.Value,
                                                                Language);
                    this.EntryImported?.Invoke(this, new UserTextEventArgs(importEntry.Key, importEntry.Value) { Culture = Language });
                }
                else
                {
                    // EntryNotFound carries only the key, and its Value and Culture are null.
                    this.EntryNotFound?.Invoke(this, new UserTextEventArgs(importEntry.Key, null));
                }
            }
        }
    }
}
