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
  ///<summary>Interaction logic for ChooseTcpDialog.xaml</summary>
  public partial class ChooseTcpDialog
  {
    /// <summary>Initializes a new instance of the ChooseTcpDialog class.</summary>
    /// <param name="physicalObject">The physical object.</param>
    public ChooseTcpDialog([NotNull] IPhysicalObject physicalObject)
      :base(new ChooseTcpViewModel(physicalObject))
    {
      InitializeComponent();
    }

    /// <summary>
    /// Gets the choosen tcp.
    /// </summary>
    [CanBeNull]
    public IGeometricTcp ChoosenTcp
    {
      // A null result means the user picked the "create new" entry, which carries no existing tcp.
      get { return ((ChooseTcpViewModel) DataContext).ChoosenTcp.ExistingTcp; }
    }

    private void ChooseClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      ((ChooseTcpViewModel) DataContext).ChooseTcp();
    }
  }

  ///<summary>View model for the choose tcp dialog</summary>
  internal class ChooseTcpViewModel : NotifyPropertyChanged, IOkCancelViewModel
  {
    /// <summary>
    /// Never null after construction, because the list always holds at least the "create new"
    /// entry.
    /// </summary>
    private TcpViewModel choosenTcp;

    /// <summary>Initializes a new instance of the ChooseTcpViewModel class.</summary>
    /// <param name="physicalObject">The physical object.</param>
    public ChooseTcpViewModel([NotNull] IPhysicalObject physicalObject)
    {
      PhysicalObject = physicalObject;
      AvailableTcps = FindTcps(physicalObject);
      // Safe to index 0 even when the object has no tcps, since FindTcps always appends the
      // "create new" entry.
      ChoosenTcp = AvailableTcps[0];
    }

    /// <summary>Request to close the dialog.</summary>
    [CanBeNull]
    public event EventHandler<CancelEventArgs> RequestClose;

    ///<summary>Gets or sets the available tcps</summary>
    [NotNull]
    public IList<TcpViewModel> AvailableTcps { get; set; }

    ///<summary>
    ///Gets or sets the choosen tcp.
    ///</summary>
    [NotNull]
    public TcpViewModel ChoosenTcp
    {
      get { return choosenTcp; }
      set
      {
        // Reassigning the same entry raises no change notification.
        if(choosenTcp == value)
          return;
        choosenTcp = value;
        FirePropertyChanged(() => ChoosenTcp);
      }
    }

    /// <summary>
    /// Gets the physical object.
    /// </summary>
    public IPhysicalObject PhysicalObject { get; set; }

    /// <summary>Gets an individual header for the dialog.</summary>
    [NotNull]
    public string Header
    {
      get { return string.Format(Resources.ChangeTcpAssociationHeader, PhysicalObject.DisplayName); }
    }

    ///<summary>Gets the ok command.</summary>
    [CanBeNull]
    public System.Windows.Input.ICommand OkCommand
    {
      // No ok command; the dialog closes through ChooseTcp instead.
      get { return null; }
    }

    ///<summary>Chooses the tcp</summary>
    public void ChooseTcp()
    {
      // Passing false closes the dialog as accepted, so the caller reads ChoosenTcp.
      FireRequestClose(false);
    }

    /// <summary>
    ///  Fires the request close event
    /// </summary>
    /// <param name="cancel">if set to <c>true</c> the dialog will be closed with cancel</param>
    protected virtual void FireRequestClose(bool cancel)
    {
      var temp = RequestClose;
      if(temp != null)
        temp(this, new CancelEventArgs(cancel));
    }

    /// <summary>
    /// Existing tcps come first in their ToolsTcp order; the "create new" entry is always last and
    /// has a null ExistingTcp.
    /// </summary>
    private IList<TcpViewModel> FindTcps([NotNull] IPhysicalObject physicalObject)
    {
      var tcpVms = physicalObject.ToolsTcp.Select(tcp => new TcpViewModel(tcp.DisplayName, tcp, this)).ToList();
      tcpVms.Add(new TcpViewModel(Resources.CreateNewTcp, null, this));

      return tcpVms;
    }

    internal class TcpViewModel
    {
      private readonly ChooseTcpViewModel parent;

      internal TcpViewModel([NotNull] string text, [CanBeNull] IGeometricTcp existingTcp, [NotNull] ChooseTcpViewModel parent)
      {
        this.parent = parent;
        Text = text;
        ExistingTcp = existingTcp;
      }

      ///<summary>
      ///Gets the existing tcp
      ///</summary>
      [CanBeNull]
      public IGeometricTcp ExistingTcp { get; private set; }

      ///<summary>
      ///Gets the text to display
      ///</summary>
      [NotNull]
      public string Text { get; private set; }

      public void ChooseTcp()
      {
        // Picking any entry closes the whole dialog as accepted.
        parent.ChooseTcp();
      }
    }
  }
}
