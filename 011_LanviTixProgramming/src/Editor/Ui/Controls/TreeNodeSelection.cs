/*
 * Sorts the Source objects of selected tree nodes into frames, scopes and statements, exposed as
 * read-only lists. Update always clears first, so each call replaces the previous result instead
 * of adding to it.
 */
using System.Collections.Generic;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Controls
{
  public class TreeNodeSelection
  {
    private readonly List<IPositionFrame> selectedFrames;
    private readonly List<IStatementScope> selectedScopes;
    private readonly List<IStatement> selectedStatements;

    public TreeNodeSelection()
    {
      // A capacity of 10 only preallocates; the lists grow past it as needed.
      this.selectedFrames = new List<IPositionFrame>(10);
      this.selectedScopes = new List<IStatementScope>(10);
      this.selectedStatements = new List<IStatement>(10);
    }

    public IReadOnlyList<IPositionFrame> SelectedFrames => this.selectedFrames;
    public IReadOnlyList<IStatementScope> SelectedScopes => this.selectedScopes;
    public IReadOnlyList<IStatement> SelectedStatements => this.selectedStatements;

    public void Update(IList<TreeNodeEx> selectedNodes)
    {
      this.Clear();

      foreach (var node in selectedNodes)
      {
        // Only wrappers reporting IsValid false are skipped; sources that are not wrappers always
        // go on to classification.
        var wrapper = node.Source as IWrapper;
        if (wrapper != null && wrapper.IsValid == false)
        {
          continue;
        }

        // Statement wins over scope: a source that is both is listed only among the statements.
        var statement = node.Source as IStatement;
        if (statement != null)
        {
          this.selectedStatements.Add(statement);
        }
        else
        {
          var scope = node.Source as IStatementScope;
          if (scope != null)
          {
            this.selectedScopes.Add(scope);
          }
        }

        // The frame test is independent, so one source can appear both as a frame and as a
        // statement or scope.
        var frame = node.Source as IPositionFrame;
        if (frame != null)
        {
          this.selectedFrames.Add(frame);
        }
      }
    }

    public void Clear()
    {
      this.selectedFrames.Clear();
      this.selectedScopes.Clear();
      this.selectedStatements.Clear();
    }

    public override string ToString()
    {
      // For example, one frame and two statements give "SelectedFrames: 1, SelectedScopes: 0,
      // SelectedStatements: 2".
      return $"{nameof(SelectedFrames)}: {this.SelectedFrames.Count}, {nameof(SelectedScopes)}: {this.SelectedScopes.Count}, {nameof(SelectedStatements)}: {this.SelectedStatements.Count}";
    }
  }
}
