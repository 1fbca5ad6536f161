/*
 * Pairs a tool's numeric ID with the text shown for it in a combo box.
 */
namespace LanviTix.StoppingDistance
{
    public class ToolsComboBoxItem
    {
        public ToolsComboBoxItem(uint id, string text)
        {
            ToolID = id;
            ToolText = text;
        }

        public uint ToolID { get; set; }

        public string ToolText { get; set; }
    }
}
