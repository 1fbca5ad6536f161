/*
 * A single token produced by tokenizing: its type and text plus the row and column where it was
 * found. All four values are set in the constructor and exposed through read-only properties, so a
 * token does not change after it is created. ToString puts all four into one line for debugging
 * output.
 */
using System;

namespace BelneVel.SignalConnection.ImportExportWizards.SimaticManager
{
    class Token
    {
        private int rowIndex;
        private int columnIndex;

        private TokenType type;
        private string value;

        public Token(int rowIndex, int columnIndex, TokenType type, string value)
        {
            this.rowIndex = rowIndex;
            this.columnIndex = columnIndex;

            this.type = type;
            this.value = value;
        }

        public int RowIndex
        {
            get { return rowIndex; }
        }
        
        public int ColumnIndex
        {
            get { return columnIndex; }
        }

        public TokenType Type
        {
            get { return type; }
        }

        public string Value
        {
            get { return value; }
        }

        public override string ToString()
        {
            // The output lists the column before the row, the reverse of the constructor's
            // argument order.
            return "ColumIndex := " + ColumnIndex + " RowIndex := " + RowIndex + "  TokenType := " + Type + "  Value := " + Value;
        }

    }
}
