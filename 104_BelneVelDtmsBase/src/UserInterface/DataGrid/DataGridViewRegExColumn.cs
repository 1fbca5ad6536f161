using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BelneVel.Dtms.Base.UserInterface.DataGrid
{
    /// <summary>
    /// A DataGridViewRegExColumn inherits the DataGridViewColumn.
    /// Its cells are edited with a text box that validates the text against a regular expression.
    /// </summary>
    public class DataGridViewRegExColumn : DataGridViewColumn
    {
        public override DataGridViewCell CellTemplate
        {
            get => base.CellTemplate;
            set
            {
                // Accepts only a type that DataGridViewRegExCell can be assigned to; null is
                // allowed through.
                if (value != null &&
                    !value.GetType().IsAssignableFrom(typeof(DataGridViewRegExCell)))
                {
                    throw new InvalidCastException("Must be a DataGridViewRegExCell");
                }
                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// Reads and writes the template cell; cells that already exist keep their own Regex.
        /// </summary>
        public Regex Regex
        {
            get => ((DataGridViewRegExCell)CellTemplate).Regex;
            set => ((DataGridViewRegExCell)CellTemplate).Regex = value;
        }

        public DataGridViewRegExColumn() : base(new DataGridViewRegExCell())
        {
        }
    }
}
