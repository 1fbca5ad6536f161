/*
 * A Windows Forms user control that frames an inner signal editor control with a docked vertical
 * scroll bar and a bottom strip holding OK and Cancel buttons whose captions come from the
 * resource service. OK raises Save and then Closed under a wait cursor, while Cancel raises only
 * Closed. AllSignals and UserDefinedSignals read straight through to the inner editor control, so
 * a Save handler can pick up the edited signals from them before the host reacts to Closed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.SignalConnection;
using Syritia.UIFramework;
using BelneVel.CoreUtil.Windows;
using BelneVel.SignalConnection.Common.KrcSpecific;

namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
  internal class SignalEditor : UserControl, ICanSave, IEditorControl
  {
    private readonly SignalEditorControl signalEditorControl;

    public SignalEditor(ICommonResourceService2 commonResourceService, ISignalConnectionService signalConnectionService, IEnumerable<IFdtSignal> userDefinedSignals,
      IEnumerable<ILandaliaProcessChannelProxy> processChannelProxies)
    {
      // Layout is suspended while all children are built and added, then resumed once with a
      // forced layout pass.
      SuspendLayout();
      var mainPanel = new DoubleBufferPanel()
      { Dock = DockStyle.Fill };

      var buttonPanel = new Panel()
      {
        Height = 40, Dock = DockStyle.Bottom
      };
      // Left is taken from the client width at construction time, and the Bottom|Right anchor then
      // keeps the button that far from the right edge on resize; Cancel sits 8 pixels to its right
      // with the same width and top.
      var okButton = new Button()
      {
        Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Left = ClientSize.Width - 200, Width = 120, Top = 12, DialogResult = DialogResult.OK,
        Text = commonResourceService.GetString("KrcIoAdapter.OkButton.Title")
      };
      var cancelButton = new Button()
      {
        Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Left = okButton.Right + 8, Width = okButton.Width, Top = okButton.Top, DialogResult = DialogResult.Cancel,
        Text = commonResourceService.GetString("KrcIoAdapter.CancelButton.Title")
      };

      var scrollBar = new VScrollBar()
      {
        Left = 0, Top = 0, Dock = DockStyle.Right
      };

      // The inner editor receives the same scroll bar that is docked beside it.
      signalEditorControl = new SignalEditorControl(scrollBar, commonResourceService, signalConnectionService, userDefinedSignals, processChannelProxies)
      { Dock = DockStyle.Fill, Left = 0, Top = 0 };

      // The fill control is added first, so under Windows Forms docking order the later-added
      // scroll bar and button panel claim their edges before it fills the remaining space.
      mainPanel.Controls.Add(signalEditorControl);
      mainPanel.Controls.Add(scrollBar);

      mainPanel.Controls.Add(buttonPanel);
      buttonPanel.Controls.Add(okButton);
      buttonPanel.Controls.Add(cancelButton);

      Controls.Add(mainPanel);

      ResumeLayout(true);

      // Handlers are attached only after the layout is complete.
      okButton.Click += OkButtonClick;
      cancelButton.Click += CancelButtonClick;
    }

    public event EventHandler Closed;

    public event EventHandler IsDirtyChanged;

    public event EventHandler IsModifiedChanged;

    public event EventHandler Save;

    public bool IsDirty { get; private set; }

    void ICanSave.Save()
    {
    }

    public void NotifyContentPersistent()
    {
    }

    public bool IsModified { get; private set; }

    /// <summary>
    /// Returns the inner control's list itself, not a copy made here.
    /// </summary>
    public List<IFdtSignal> AllSignals
    {
      get
      {
        return signalEditorControl.AllSignals;
      }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<IUserDefinedFdtSignal> UserDefinedSignals
    {
      get
      {
        return signalEditorControl.UserDefinedSignals;
      }
    }

    private void CancelButtonClick(object sender, EventArgs e)
    {
      FireClose();
    }

    private void FireClose()
    {
      if (Closed != null)
      {
        Closed(this, EventArgs.Empty);
      }
    }

    private void FireSave()
    {
      if (Save != null)
      {
        Save(this, EventArgs.Empty);
      }
    }

    private void OkButtonClick(object sender, EventArgs e)
    {
      // Save is raised before Closed so that handlers can still read AllSignals while the editor
      // is open; both run synchronously under the wait cursor.
      var previousCursor = Cursor.Current;
      Cursor = Cursors.WaitCursor;

      FireSave();

      FireClose();

      Cursor = previousCursor;
    }
  }
}
