// Stand-in for the Syncfusion WinForms tree control (commercial, not served here): only the members this code calls.
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Tools
{
    public class TreeNodeAdvStyleInfo
    {
        public bool EnsureDefaultOptionedChild { get; set; }
    }

    public class StyleNamePair
    {
        public StyleNamePair(string name, TreeNodeAdvStyleInfo style) { Name = name; Style = style; }

        public string Name { get; }

        public TreeNodeAdvStyleInfo Style { get; }
    }

    public class StyleNamePairCollection : List<StyleNamePair>
    {
    }
}
