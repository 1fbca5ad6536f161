/*
 * Backs a dialog that lets the user link a physical object to one of its existing geometric frames
 * or to a new one. The constructor builds one entry per existing frame plus a final create-new
 * entry and preselects the first entry. The view binds to the list and the selection. Calling
 * ChooseGeometricFrame raises RequestClose as accepted, after which the caller reads
 * ChoosenGeometricFrame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Controls.OkCancelDialogBase;
using BelneVel.CoreUtil.Windows;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Dialogs
{
  /// <summary>
  /// Offers the geometric frames of a physical object plus a "create new" entry; picking an entry closes
  /// the dialog as accepted.
  /// </summary>
  internal class ChooseGeometricFrameViewModel : NotifyPropertyChanged, IOkCancelViewModel
  {
    private GeometricFrameViewModel choosenGeometricFrame;

    public ChooseGeometricFrameViewModel([NotNull] IPhysicalObject physicalObject)
    {
      PhysicalObject = physicalObject;
      AvailableGeometricFrames = physicalObject.GeometricFrames
        .Select(frame => new GeometricFrameViewModel(frame.DisplayName, frame)).ToList();
      AvailableGeometricFrames.Add(new GeometricFrameViewModel(Resources.CreateNewGeometricFrame, null));
      // Index 0 always exists because the create-new entry was just added. When the object has no
      // frames, the create-new entry is the preselected one.
      ChoosenGeometricFrame = AvailableGeometricFrames[0];
    }

    public event EventHandler<CancelEventArgs> RequestClose;

    [NotNull]
    public IList<GeometricFrameViewModel> AvailableGeometricFrames { get; private set; }

    [NotNull]
    public GeometricFrameViewModel ChoosenGeometricFrame
    {
      get { return choosenGeometricFrame; }
      set
      {
        // Notifies the view only when the selection really changes.
        if (choosenGeometricFrame == value)
          return;
        choosenGeometricFrame = value;
        FirePropertyChanged(() => ChoosenGeometricFrame);
      }
    }

    public IPhysicalObject PhysicalObject { get; private set; }

    public string Header
    {
      get { return string.Format(Resources.ChangeGeometricFrameAssociationHeader, PhysicalObject.DisplayName); }
    }

    public System.Windows.Input.ICommand OkCommand
    {
      get { return null; }
    }

    public void ChooseGeometricFrame()
    {
      var handler = RequestClose;
      if (handler != null)
        handler(this, new CancelEventArgs(false));
    }

    internal class GeometricFrameViewModel
    {
      internal GeometricFrameViewModel([NotNull] string text, [CanBeNull] IGeometricFrame existingGeometricFrame)
      {
        Text = text;
        // Stores null for the create-new entry, otherwise the existing frame that the entry stands
        // for.
        ExistingGeometricFrame = existingGeometricFrame;
      }

      [CanBeNull]
      public IGeometricFrame ExistingGeometricFrame { get; private set; }

      [NotNull]
      public string Text { get; private set; }
    }
  }
}
