/*
 * Opens, refreshes and closes a single editor window hosting the segment edit control, depending
 * on whether the current project can be shown in segment view. Show creates the control and window
 * on first use and activates them later. Refresh only updates an existing control. Closing the
 * window drops both, so the next Show starts over.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Controls
{
  using System;
  using System.Linq;

  using BelneVel.SignalConnection.Common;

  internal class SegmentViewManager
  {
    private readonly IMpMediator mpMediator;
    private readonly Syritia.UIFramework.IUIFramework2 uiFramework;
    private readonly Syritia.Components.ICommonResourceService2 resourceService;
    private readonly ISignalConnection signalService;

    private SegmentEditBox segmentCtrl;
    private Syritia.UIFramework.IEditorFrame2 currentEditorFrame;

    public SegmentViewManager(IMpMediator mpMediator, Syritia.UIFramework.IUIFramework2 uiFramework, Syritia.Components.ICommonResourceService2 resourceService, ISignalConnection signalService)
    {
      this.mpMediator = mpMediator;
      this.uiFramework = uiFramework;
      this.resourceService = resourceService;
      this.signalService = signalService;
    }

    public bool SegmentViewPossible
    {
      get
      {
        // This matches the early-exit check in SegmentViewData.Refresh: segmented mode, or any
        // mode with at least one fixed variable.
        if (this.mpMediator.Project == null || this.mpMediator.ProjectSettings == null)
        {
          return false;
        }

        if (this.mpMediator.ProjectSettings.ConnectionMode == MpConnectionMode.Segmented)
        {
          return true;
        }

        return this.mpMediator.Project.Variables.AllVariables.Values.Any(a => a.IsFixed);
      }
    }

    public void Show()
    {
      if (!this.SegmentViewPossible)
      {
        // A view that is open but no longer possible is closed.
        if (this.currentEditorFrame != null)
        {
          this.currentEditorFrame.CloseWithoutCheck();
        }
      }
      else
      {
        // The control and frame are set together and cleared together in OnEditorFrameClosed, so
        // an existing control implies an open frame.
        if (this.segmentCtrl != null)
        {
          this.segmentCtrl.Refresh();
          this.currentEditorFrame.Activate();
        }
        else
        {
          this.segmentCtrl = this.CreateSegmentControl();
          this.CreateEditorFrame(this.segmentCtrl);
          if (this.currentEditorFrame != null)
          {
            this.currentEditorFrame.Activate();
          }
        }
      }
    }

    public void Refresh()
    {
      // Does nothing until Show has created the control.
      if (this.segmentCtrl == null)
      {
        return;
      }

      if (!this.SegmentViewPossible)
      {
        if (this.currentEditorFrame != null)
        {
          this.currentEditorFrame.CloseWithoutCheck();
        }
      }
      else
      {
        this.segmentCtrl.Refresh();
      }
    }

    private SegmentEditBox CreateSegmentControl()
    {
      return new SegmentEditBox(this.mpMediator, this.resourceService, this.signalService);
    }

    private Syritia.UIFramework.IEditorFrame2 CreateEditorFrame(object control)
    {
      var subClientName = "MpSegmentEdit";

      var frame = this.uiFramework.OpenEditorWindow(subClientName, control);
      frame.Caption = this.resourceService.GetString("Multiprog.SegmentsEditor");
      frame.IconName = "MultiprogSegmentEdit";
      // The handler is subscribed and the frame stored before EndInit.
      frame.Closed += this.OnEditorFrameClosed;
      this.currentEditorFrame = frame;
      frame.EndInit();

      return frame;
    }

    private void OnEditorFrameClosed(object sender, EventArgs e)
    {
      // Unsubscribes and clears the control, then drops both references, so a later Show builds a
      // new control and window.
      this.currentEditorFrame.Closed -= this.OnEditorFrameClosed;
      this.currentEditorFrame = null;
      if (this.segmentCtrl != null)
      {
        this.segmentCtrl.Clear();
        this.segmentCtrl = null;
      }
    }
  }
}
