/*
 * Read loads the whole import file at once, drops blank lines and splits every line as the options
 * say. The first line sets the columns, and the results are published through setters that raise
 * PropertyChanged. Clear publishes an empty table and zero counts in the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.FileImporter.Model
{
    /// <summary>
    /// Reads the import file into a table as the reading options say: separated by a character or in
    /// columns of a fixed width, with or without a header line. Lines with another number of fields
    /// than the first are counted as wrong and left out; empty lines are skipped.
    /// </summary>
    public class CsvReader : ICsvReader
    {
        [NotNull] private readonly IReadingOptions options;
        private DataTable csvData = new DataTable();
        private List<string> firstRow = new List<string>();
        private int readLineCount;
        private int wrongLineCount;

        public CsvReader([NotNull] IReadingOptions options)
        {
            this.options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DataTable CsvData
        {
            get => csvData;
            private set
            {
                csvData = value;
                OnPropertyChanged(nameof(CsvData));
            }
        }

        /// <summary>
        /// The fields of the first line (the header when there is one).
        /// </summary>
        public List<string> FirstRow
        {
            get => firstRow;
            private set
            {
                firstRow = value;
                OnPropertyChanged(nameof(FirstRow));
            }
        }

        public int ReadLineCount
        {
            get => readLineCount;
            private set
            {
                readLineCount = value;
                OnPropertyChanged(nameof(ReadLineCount));
            }
        }

        public int WrongLineCount
        {
            get => wrongLineCount;
            private set
            {
                wrongLineCount = value;
                OnPropertyChanged(nameof(WrongLineCount));
            }
        }

        public bool CanRead() => options.IsValid();

        public void Clear()
        {
            CsvData = new DataTable();
            FirstRow = new List<string>();
            ReadLineCount = 0;
            WrongLineCount = 0;
        }

        public void Read()
        {
            // Invalid options throw before the file is touched.
            if (!CanRead())
            {
                throw new InvalidOperationException("The reading options are not valid.");
            }

            // Whitespace-only lines are removed before splitting, so they count as neither read
            // nor wrong.
            var lines = File.ReadAllLines(options.ImportFile, options.Encoding)
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(Split)
                .ToList();
            var table = new DataTable();
            var wrong = 0;
            var read = 0;
            // An empty file gives a table with no columns, no rows and both counts zero.
            var first = lines.FirstOrDefault() ?? new List<string>();
            for (var i = 0; i < first.Count; i++)
            {
                // A header field becomes the column name only when it is non-empty and not already
                // used; otherwise the name is "Column" with its 1-based position. For example,
                // "Id,,Id" gives Id, Column2, Column3.
                var header = options.HasHeader && !string.IsNullOrEmpty(first[i]) && !table.Columns.Contains(first[i])
                    ? first[i]
                    : "Column" + (i + 1);
                table.Columns.Add(header, typeof(string));
            }

            // Without a header the first line is also a data row, and it is counted in
            // ReadLineCount.
            foreach (var fields in lines.Skip(options.HasHeader ? 1 : 0))
            {
                // For example, when the first line has 3 fields, a line with 4 fields adds one to
                // the wrong count and is left out of the table.
                if (fields.Count != first.Count)
                {
                    wrong++;
                    continue;
                }

                table.Rows.Add(fields.Cast<object>().ToArray());
                read++;
            }

            // The results are published only after the loop, so listeners never see a partly
            // filled table.
            FirstRow = first;
            CsvData = table;
            ReadLineCount = read;
            WrongLineCount = wrong;
        }

        private List<string> Split(string line)
        {
            if (options.SeparationMode == SeparationMode.Separated)
            {
                // Each field is trimmed of whitespace and then of surrounding quotes. The split
                // ignores quotes, so a quoted separator still ends a field.
                return line.Split(options.Separator.Separator).Select(x => x.Trim().Trim('"')).ToList();
            }

            var fields = new List<string>();
            // With width 4, "abcdefghij" gives "abcd", "efgh", "ij". Lines of different lengths
            // can produce different field counts, and those lines are then counted as wrong.
            for (var start = 0; start < line.Length; start += options.ColumnWidth)
            {
                fields.Add(line.Substring(start, Math.Min(options.ColumnWidth, line.Length - start)).Trim());
            }

            return fields;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
