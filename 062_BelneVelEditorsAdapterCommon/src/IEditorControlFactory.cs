/*
 * Creates text editors for file paths, with a read-only flag. It also wraps an editor, optionally
 * together with its document, in a UI framework editor control.
 */
using Syritia.UIFramework;

using BelneVel.Editors.Common;
using BelneVel.EditorsAdapter.Common.Documents;

namespace BelneVel.EditorsAdapter.Common
{
  public interface IEditorControlFactory
  {
    IEditorControl CreateEditorControl(LandaliaTextEditor textEditor, bool isSolutionDependant);

    IEditorControl CreateEditorControl(LandaliaTextEditor textEditor, DocumentBase document, bool isSolutionDependant);

    LandaliaTextEditor CreateEditorFor(string filePath, bool isReadonly);
  }
}
