/*
 * One open editor over a file. It exposes the path, caption, text control and modification state,
 * and supports saving, showing, hiding, activating and closing. It raises events when activated,
 * deactivated or closed.
 */
using System;

using BelneVel.Editors.Common;

namespace BelneVel.EditorsAdapter.Common.EditorHandling
{
  public interface IEditor : IDisposable
  {
    #region Properties

    string FilePath { get; }

    string Caption { get; }

    LandaliaTextEditor Control { get; }

    bool IsSolutionDependant { get; }

    bool IsModified { get; }

    #endregion

    #region Methods

    void UpdateDocument();

    void Save();

    event EventHandler Closed;

    void Activate();

    void Hide();

    void Show();

    void UpdateEditor();

    void UpdateEditor(bool checkIfRequired);

    event EventHandler Activated;

    event EventHandler Deactivated;

    bool Close();

    #endregion
  }
}
