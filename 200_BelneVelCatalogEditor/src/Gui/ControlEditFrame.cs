/*
 * Builds a two-column grid of six label and text box rows for the frame coordinates X, Y, Z, A, B
 * and C. Each box's text is exposed as a property and its changes as a separate event. AddField
 * places each pair in the next free row and wires the box's TextChanged to a lambda that raises
 * the matching public event through OnChanged.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Six labelled fields for the coordinates of a frame (X, Y, Z in mm, A, B, C in degrees); each
    /// field reports its text changes through its own event.
    /// </summary>
    public class ControlEditFrame : UserControl
    {
        /// <summary>
        /// Held so the Text properties can read and write the boxes.
        /// </summary>
        private readonly TextBox textX;
        private readonly TextBox textY;
        private readonly TextBox textZ;
        private readonly TextBox textA;
        private readonly TextBox textB;
        private readonly TextBox textC;

        public ControlEditFrame()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 6, AutoSize = true };
            // Column 0 sizes to the labels, and column 1 takes the remaining width.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Fields must be added in this order, because AddField derives the row from how many
            // controls the table already holds.
            textX = AddField(table, "X", (s, e) => OnChanged(TextChangedX));
            textY = AddField(table, "Y", (s, e) => OnChanged(TextChangedY));
            textZ = AddField(table, "Z", (s, e) => OnChanged(TextChangedZ));
            textA = AddField(table, "A", (s, e) => OnChanged(TextChangedA));
            textB = AddField(table, "B", (s, e) => OnChanged(TextChangedB));
            textC = AddField(table, "C", (s, e) => OnChanged(TextChangedC));
            Controls.Add(table);
        }

        /// <summary>
        /// Raised for every text change, including changes made through the Text properties.
        /// </summary>
        public event EventHandler TextChangedX;
        public event EventHandler TextChangedY;
        public event EventHandler TextChangedZ;
        public event EventHandler TextChangedA;
        public event EventHandler TextChangedB;
        public event EventHandler TextChangedC;

        public string TextX
        {
            get { return textX.Text; }
            set { textX.Text = value; }
        }

        public string TextY
        {
            get { return textY.Text; }
            set { textY.Text = value; }
        }

        public string TextZ
        {
            get { return textZ.Text; }
            set { textZ.Text = value; }
        }

        public string TextA
        {
            get { return textA.Text; }
            set { textA.Text = value; }
        }

        public string TextB
        {
            get { return textB.Text; }
            set { textB.Text = value; }
        }

        public string TextC
        {
            get { return textC.Text; }
            set { textC.Text = value; }
        }

        private static TextBox AddField(TableLayoutPanel table, string name, EventHandler changed)
        {
            // Each field adds two controls, so half the count is the next row. After X and Y, four
            // controls give row 2 for Z.
            var row = table.Controls.Count / 2;
            table.Controls.Add(new Label { Text = name, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            // Named after its label, for example "textX".
            var box = new TextBox { Name = "text" + name, Dock = DockStyle.Fill };
            box.TextChanged += changed;
            table.Controls.Add(box, 1, row);
            return box;
        }

        private void OnChanged(EventHandler handler)
        {
            // The null check skips raising when nobody has subscribed.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
