using System;

namespace LanviTix.CellDiagram.Implementation
{
    public partial class ContextMenuCommand
    {
        /// <summary>
        /// Entry without icon, not the default one. The safety nodes name their condition
        /// evaluateIsEnabled, isEnabled or canExecute; each one given must hold, and as with the other
        /// constructors the command never runs during simulation.
        /// </summary>
        public ContextMenuCommand(Action action, string id, string translatedText, Func<bool> evaluateIsEnabled = null, Func<bool> isEnabled = null, Func<bool> canExecute = null)
            : this(action, id, translatedText, string.Empty, false,
                () => (evaluateIsEnabled == null || evaluateIsEnabled()) && (isEnabled == null || isEnabled()) && (canExecute == null || canExecute()))
        {
        }
    }
}
