using System;
using System.Linq;
using BelneVel.Krl2;

namespace BelneVel.EditorsAdapter.Mediators
{
  public partial class KrlModelManagerMediator
  {
    /// <summary>
    /// A changed module is shown again by the editors of its file (both when it was parsed in the background),
    /// on the dispatcher's thread when there is one; the editors check whether they need the update.
    /// </summary>
    private void OnModelChanged(object sender, ModelChangedEventArgs e)
    {
      Action update = () =>
      {
        foreach (var editor in Target.Editors.Where(ed => ed.FilePath != null
          && (e.FilePath == null || string.Equals(ed.FilePath, e.FilePath, StringComparison.OrdinalIgnoreCase))).ToList())
        {
          editor.UpdateEditor(true);
        }
      };

      if (Dispatcher == null || Dispatcher.CheckAccess())
        update();
      else
        Dispatcher.BeginInvoke(update);
    }
  }
}
