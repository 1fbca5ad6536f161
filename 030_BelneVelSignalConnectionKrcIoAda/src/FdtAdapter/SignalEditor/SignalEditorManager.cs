/*
 * Opens signal editors for FDT tree items through one lazily created instance, which fetches
 * application services on first use. Edit first reuses an open editor whose GenericDocument
 * identifies the same tree item. Only otherwise does it build a SignalEditor view in a new editor
 * frame. It ties the frame to the solution: closing the solution or the view closes the frame. A
 * given save action runs on the view's Save and on solution saving, and closing the frame unhooks
 * the solution handlers.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
  using System;
  using System.Linq;
  using Syritia.Components;
  using Syritia.ObjectStore.Model;
  using Syritia.SignalConnection;
  using Syritia.UIFramework;
  using BelneVel.AFApplicationCore;
  using BelneVel.AtomsServices.DocumentProviders;
  using BelneVel.SignalConnection.Common.KrcSpecific;

  public class SignalEditorManager
  {
    private static SignalEditorManager instance;
    private ICommonResourceService2 commonResourceService;
    private ISignalConnectionService signalConnectionService;
    private IUIFramework2 uiFramework;
    private IWorkspaceManagement workspaceManagement;

    private SignalEditorManager()
    {
    }

    public static SignalEditorManager Instance
    {
      get
      {
        return instance ?? (instance = new SignalEditorManager());
      }
    }

    /// <summary>
    /// Each service property looks up its service from TheApplication on first read and caches it
    /// in its field.
    /// </summary>
    private ICommonResourceService2 CommonResourceService
    {
      get
      {
        return commonResourceService ?? (commonResourceService = TheApplication.GetService<ICommonResourceService2>());
      }
    }

    private ISignalConnectionService SignalConnectionService
    {
      get
      {
        return signalConnectionService ?? (signalConnectionService = TheApplication.GetService<ISignalConnectionService>());
      }
    }

    private IUIFramework2 UIFramework
    {
      get
      {
        return uiFramework ?? (uiFramework = TheApplication.GetService<IUIFramework2>());
      }
    }

    private IWorkspaceManagement WorkspaceManagement
    {
      get
      {
        return workspaceManagement ?? (workspaceManagement = TheApplication.GetService<IWorkspaceManagement>());
      }
    }

    internal void Edit(FdtTreeItem treeItem, ISolution solution, Action<SignalEditor> saveAction)
    {
      // Stays null when there is no save action, so solution saving is then neither hooked nor
      // unhooked.
      EventHandler<SolutionCancelEventArgs> saving = null;
      if (treeItem == null)
      {
        return;
      }

      if (this.TryOpen(treeItem))
      {
        return;
      }

      // The view gets lists of the item's signals and proxies as they are when the editor opens.
      SignalEditor view = new SignalEditor(this.CommonResourceService, this.SignalConnectionService, treeItem.Signals.Cast<IFdtSignal>().ToList(), treeItem.ProcessChannelProxies.ToList());
      IEditorFrame2 editor = this.UIFramework.OpenEditorWindow("KrcIoAdapter.SignalEditor", view);
      editor.IconName = "ToolbarEditSignal";
      editor.Document = new GenericDocument(view, treeItem);
      if (saveAction != null)
      {
        view.Save += (a, b) =>
        {
          saveAction(view);
        };

        // The same save action also runs whenever the solution is saved while this editor is open.
        saving = (a, b) =>
        {
          saveAction(view);
        };
      }

      EventHandler<EventArgs> solutionClosed = (a, b) =>
      {
        editor.CloseWithoutCheck();
      };
      solution.SolutionClosed += solutionClosed;
      if (saving != null)
      {
        solution.SolutionSaving += saving;
      }

      view.Closed += (a, b) =>
      {
        editor.CloseWithoutCheck();
      };

      // Removing both solution handlers here stops a closed editor from being reached by later
      // solution events.
      editor.Closed += (a, b) =>
      {
        if (saving != null)
        {
          solution.SolutionSaving -= saving;
        }

        solution.SolutionClosed -= solutionClosed;
      };

      // Reads the field directly; it is already filled because the CommonResourceService property
      // was read above when the view was built.
      editor.Caption = this.commonResourceService.GetString("KrcIoAdapter.SignalEditor.Title");
      // This overrides the icon name set earlier.
      editor.IconName = "SignalEditor.Icon";
      editor.EndInit();
      editor.Visible = true;
      editor.Activate();
    }

    private IEditorFrame2 GetEditor(FdtTreeItem treeItem)
    {
      if (treeItem == null) return null;
      // Matches only frames whose control is a SignalEditor and whose GenericDocument identifier
      // equals the tree item, as decided by the item's Equals.
      foreach (IEditorFrame2 editorFrame in this.UIFramework.Editors)
      {
        if (editorFrame.Control is SignalEditor)
        {
          GenericDocument document = editorFrame.Document as GenericDocument;
          if (document != null && treeItem.Equals(document.DocumentIdentifier))
          {
            return editorFrame;
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Returns true after activating an existing editor for the item, which makes Edit stop without
    /// opening a second one.
    /// </summary>
    private bool TryOpen(FdtTreeItem treeItem)
    {
      IEditorFrame2 editor = this.GetEditor(treeItem);
      if (editor != null)
      {
        editor.Activate();
        return true;
      }

      return false;
    }
  }
}
