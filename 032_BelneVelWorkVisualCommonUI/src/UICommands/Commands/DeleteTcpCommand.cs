using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  ///   Command for deleting a geometric TCP
  /// </summary>
  public class DeleteTcpCommand : UICommand, IDeleteTcpCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteTcpCommand" /> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="toolBaseManagement">The Tcp/FrameManagement</param>
    public DeleteTcpCommand(IObjectStore objectStore, IToolBaseManagement toolBaseManagement)
      : base(objectStore)
    {
      ToolBaseManagement = toolBaseManagement;
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    ///   Gets or sets the tcp to delete.
    /// </summary>
    public IGeometricTcp Tcp { get; set; }

    public IToolBaseManagement ToolBaseManagement { get; private set; }

    public bool WasDeleted { get; private set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Executes the specified geometric TCP to delete.
    /// </summary>
    /// <param name="geometricTcpToDelete">The geometric TCP to delete.</param>
    /// <returns></returns>
    public bool Execute([NotNull] IGeometricTcp geometricTcpToDelete)
    {
      // The flag is reset so that declining the dialog, or failing on a null TCP, does not report
      // an earlier deletion.
      WasDeleted = false;

      Tcp = geometricTcpToDelete;
      Execute();

      return WasDeleted;
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    ///   Executes the action. This method is invoked by the inherited Execute method.
    /// </summary>
    protected override void DoExecute()
    {
      if (Tcp == null)
      {
        throw new InvalidOperationException("TCP to delete can not be null");
      }


      // References are looked up with the same static helper the service-level delete command
      // uses, so this dialog lists what that command considers dependent.
      List<IFrameTcpBaseReference> tcpReferences = DeleteGeometricTcpCommand.FindTcpReferences(Tcp);

      bool deleteTool = true;

      // The dialog appears only when references exist. With none, the TCP is deleted without
      // confirmation.
      if (tcpReferences.Any() && LandaliaMessageBox.Show(DeleteReferenceHelper.BuildMessage(tcpReferences, Tcp,ToolBaseManagement), Resources.DeleteTcpWithReferencesHeader, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
      {
        // Do not delete the tool
        deleteTool = false;
      }

      if (deleteTool)
      {
        // deleteTool is always true at this point, so the service command always gets true as its
        // second argument.
        ObjectStore.GetService<ICommandProvider>().GetCommand<BelneVel.AtomsServices.Commands.IDeleteGeometricTcpCommand>().Execute(Tcp, deleteTool);

        WasDeleted = true;
      }
    }

    #endregion Protected Methods
  }
}
