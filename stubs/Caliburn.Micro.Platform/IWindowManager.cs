// Stand-in for Caliburn.Micro's WPF window manager (the WPF part of Caliburn.Micro is not served): only the members this code calls.
using System.Collections.Generic;

namespace Caliburn.Micro
{
    /// <summary>
    /// Shows view models as windows; the host's window manager does the showing.
    /// </summary>
    public interface IWindowManager
    {
        /// <summary>
        /// Shows the view of <paramref name="rootModel"/> as a modal dialog and returns its dialog result.
        /// </summary>
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }
}
