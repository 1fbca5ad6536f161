/*
 * Turns rows into delimited text, with one line per row and an optional header line first. The
 * column set and two delegates are given once in the constructor: one supplies each column's
 * header text and the other supplies a row's value for a column. Every field is followed by the
 * separator, including the last one, and each line ends with a line break. For example, columns A
 * and B with ";" give the header "A;B;".
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BelneVel.Dtms.Profinet
{
   internal class DataToCsvFormater<TC, TR>
    {
        #region private fields

        private readonly IEnumerable<TC> columns;
        private readonly Func<TC, string> getHeaderText;
        private readonly Func<TC, TR, string> getFieldValue;

        #endregion

        #region constructor

        public DataToCsvFormater(IEnumerable<TC> columns, Func<TC, string> getHeaderText, Func<TC, TR, string> getFieldValue)
        {
            this.columns = columns;
            this.getHeaderText = getHeaderText;
            this.getFieldValue = getFieldValue;
        }

        #endregion

        #region public methods

        /// <summary>
        /// A null datas yields only the header, or an empty string if withHeader is false.
        /// </summary>
        public string GetCsvString(IEnumerable<TR> datas, string trenner, bool withHeader)
        {
            StringBuilder stb = new StringBuilder();
            if (withHeader)
            {
                WriteHeader(stb, trenner);
            }

            if (datas != null)
            {
                foreach (TR row in datas)
                {
                    WriteRow(stb, row, trenner);
                }
            }

            return stb.ToString();
        }

        #endregion

        #region private methods

        private void WriteHeader(StringBuilder stb, string trenner)
        {
            // With null columns nothing at all is appended, not even the line break, so the whole
            // result can be empty.
            if (columns == null)
            {
                return;
            }

            foreach (TC column in columns)
            {
                stb.Append(getHeaderText(column));
                stb.Append(trenner);
            }

            stb.AppendLine();
        }

        private void WriteRow(StringBuilder stb, TR data, string trenner)
        {
            if (columns == null)
            {
                return;
            }

            foreach (TC column in columns)
            {
                string fieldValue = getFieldValue(column, data);
                // A null value becomes an empty field, and the separator is still written so later
                // columns keep their positions.
                if (fieldValue != null)
                {
                    stb.Append(fieldValue);
                }

                stb.Append(trenner);
            }

            stb.AppendLine();
        }
    
    #endregion

    }
}
