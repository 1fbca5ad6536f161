/*
 * Writes every resource entry of a device controller to a text file, one key, separator and value
 * per line. Keys are converted to their export form, and each line raises EntryExported. Once all
 * lines are built, the whole list is written as UTF-8, replacing any existing file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.UserTexts
{
    public class UserTextExporter
    {
        private readonly IDeviceController controller;

        public UserTextExporter([NotNull] IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            this.controller = controller;
        }

        public event EventHandler<UserTextEventArgs> EntryExported;

        public void Export(string fileName, CultureInfo language)
        {
            var lineToExport = new List<string>();
            // The separator is a space for names ending in ".txt", ignoring case, and a semicolon
            // otherwise. UserTextParser applies the same rule when reading.
            var splitChar = UserTextParser.ComputeSplitCharacter(fileName);

            foreach (var userTexts in controller.Resources)
            {
                foreach (IResourceListElement userText in userTexts.Items)
                {
                    var formattedLine = FormattLine(language, userText, splitChar);
                    lineToExport.Add(formattedLine);
                }
            }

            // Lines are collected before the file is opened, so EntryExported handlers all run
            // before anything is written.
            WriteExportFile(fileName, lineToExport);
        }

        internal static void WriteExportFile(string fileName, ICollection<string> entries)
        {
            // Passing false overwrites an existing file rather than appending to it.
            using (var sw = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                foreach (var exportEntrie in entries)
                {
                    sw.WriteLine(exportEntrie);
                }
            }
        }

        private string FormattLine(CultureInfo language, IResourceListElement resourceElement, char splitChar)
        {
            // A missing description is exported as an empty value, giving a line such as "ANAE3;".
            var value = DefaultDescriptionAttribute.GetValue(resourceElement, language, false) ?? string.Empty;
            var translatedKey = EportTranslator.TranslateKey(resourceElement.DisplayName);
            this.EntryExported?.Invoke(this, new UserTextEventArgs(translatedKey, value) { Culture = language });
            return $"{translatedKey}{splitChar}{value}";
        }
    }
}
