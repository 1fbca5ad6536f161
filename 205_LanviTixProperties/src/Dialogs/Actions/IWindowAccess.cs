using System.Windows;

namespace LanviTix.Properties.Dialogs.Actions
{
    /// <summary>
    /// Implementers must expose a public setter so the handler can assign the window.
    /// </summary>
    public interface IWindowAccess
    {
        /// <summary>
        /// Action handler sets this window before the View gets set to the ViewModel DialogDataContext.
        /// </summary>
        Window Window { get; set; }
    }
}
