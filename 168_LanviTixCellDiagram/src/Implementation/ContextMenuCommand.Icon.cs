using System;

namespace LanviTix.CellDiagram.Implementation
{
    public partial class ContextMenuCommand
    {
        /// <summary>
        /// Entry with an icon that is not the default one of its menu.
        /// </summary>
        public ContextMenuCommand(Action action, string id, string translatedText, string iconName)
            : this(action, id, translatedText, iconName, false)
        {
        }
    }
}
