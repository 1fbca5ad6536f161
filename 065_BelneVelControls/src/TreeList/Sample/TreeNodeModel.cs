/*
 * Defines sample row data: a text plus two column values derived from it.
 */
namespace BelneVel.Controls.TreeList.Sample
{
    internal class TreeNodeModel
    {
        public string Text { get; set; }

        public object[] Columns { get; set; }

        public TreeNodeModel(string text)
        {
            Text = text;

            InitColumns();
        }

        private void InitColumns()
        {
            // For the text "Node 1" this gives a TreeNodeColumn holding "Node 1 - Column 1" and
            // the plain string "Node 1 - Column 2".
            Columns = new object[] { new TreeNodeColumn(Text + " - Column 1"), Text + " - Column 2" };
        }
    }

    internal class TreeNodeColumn
    {
        public string Text { get; set; }

        public TreeNodeColumn(string text)
        {
            Text = text;
        }
    }
}
