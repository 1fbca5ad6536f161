// Stand-in for Caliburn.Micro's WPF window manager (the WPF part of Caliburn.Micro is not served): only the members this code calls.
using System.Collections.Generic;

namespace Caliburn.Micro
{
    /// <summary>
    /// Shows view models as windows. No window can be shown here: a dialog gives no result.
    /// </summary>
    public class WindowManager : IWindowManager
    {
        /// <inheritdoc />
        public bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            return null;
        }
    }
}
