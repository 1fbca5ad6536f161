/*
 * Exports the port list grid as CSV: every grid column becomes a CSV column titled by its header
 * text, and each cell is written as its value's text, with null values passed on as null.
 */
using BelneVel.Dtms.Profinet.Interfaces;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelneVel.Dtms.Profinet.UserInterface
{
    internal class PortListCsvDataGenerator : ICsvContentGenerator
    {
        private readonly PortListGrid list;

        public PortListCsvDataGenerator(PortListGrid list)
        {
            this.list = list;
        }

        /// <summary>
        /// trenner and writeHeader go unchanged to the formatter as the separator and the header
        /// switch.
        /// </summary>
        public string GetCsvContent(string trenner, bool writeHeader)
        {
            var generator = new DataToCsvFormater
                <DataGridViewColumn, DataGridViewRow>(GetCsvColumns(), c => c.HeaderText,
                    (c, r) => r.Cells[c.Index].Value?.ToString());
            return generator.GetCsvString(GetCsvRows(), trenner, writeHeader);
        }

        private IEnumerable<DataGridViewColumn> GetCsvColumns()
        {
            foreach (var column in list.Columns)
            {
                yield return column as DataGridViewColumn;
            }
        }

        private IEnumerable<DataGridViewRow> GetCsvRows()
        {
            foreach (var row in list.Rows)
            {
                yield return row as DataGridViewRow;
            }
        }
    }
}
