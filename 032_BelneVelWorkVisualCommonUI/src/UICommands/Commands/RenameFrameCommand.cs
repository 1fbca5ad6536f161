/*
 * Renames a TCP or frame reference through the tool/base management after asking whether dependent
 * files should be updated. Execute stores the reference and new name, then runs the inherited
 * Execute, which reaches DoExecute. Cancel stops with no change. Yes and No both rename and differ
 * only in the UpdateDependantFiles flag. The dialog title depends on the kind of TCP reference.
 */
using System.Windows;
using Syritia.ObjectStore;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  ///   Command for renaming a Frame
  /// </summary>
  class RenameFrameCommand : UICommand, IRenameFrameCommand
  {
    #region Fields

    private readonly IToolBaseManagement toolBaseManagement;
    #endregion

    #region Constructors

    public RenameFrameCommand(IObjectStore objectStore, IToolBaseManagement toolBaseManagement)
      : base(objectStore)
    {
      this.toolBaseManagement = toolBaseManagement;
    }

    #endregion Constructors

    /// <summary>
    /// Reference and Name have private setters and are read by DoExecute, so they must be assigned
    /// here before the base Execute runs.
    /// </summary>
    public void Execute(IFrameTcpBaseReference reference, string name)
    {
      Reference = reference;
      Name = name;
      Execute();
    }

    #region Public Properties

    /// <summary>
    /// The new name 
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Gets the reference whose changed have to be saved.
    /// </summary>
    /// <value>The reference to save (e.g. TCP).</value>
    public IFrameTcpBaseReference Reference { get; private set; }

    #endregion Public Properties

    #region Protected Methods

    /// <summary>
    /// Executes the action. This method is invoked by the inherited Execute method.
    /// </summary>
    protected override void DoExecute()
    {
      MessageBoxResult result = LandaliaMessageBox.Show(Resources.UpdateDependantFiles, ComputeTitle(), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

      if (result == MessageBoxResult.Cancel)
      {
        return;
      }


      // Index, frame and load data are copied unchanged from the reference, so only the display
      // name differs; UserDefinedName is always set to true here.
      FrameChangeDescription changeDescription = new FrameChangeDescription
      {
        DisplayName = Name,
        Index = Reference.Index,
        Frame = Reference.Frame,
        LoadData = Reference.LoadData,
        UserDefinedName = true
      };

      // Yes gives UpdateDependantFiles true and No gives false. Silent is always true for this
      // call.
      FrameChangeParameters parameters = new FrameChangeParameters
      {
        UpdateDependantFiles = result == MessageBoxResult.Yes,
        Silent = true
      };

      toolBaseManagement.UpdateFrame(Reference, changeDescription, parameters);

    }

    #endregion

    #region Private methods
    /// <summary>
    /// Tool and ExternalTool TCP references get their own titles. Any other TCP reference type, and
    /// any reference that is not an ITcpReference, falls back to the generic Rename title.
    /// </summary>
    private string ComputeTitle()
    {
      Atoms.PhysicalObject.ITcpReference tcpReference = Reference as Atoms.PhysicalObject.ITcpReference;
      if (tcpReference != null)
      {
        if (tcpReference.Type == Atoms.PhysicalObject.TcpReferenceType.Tool)
        {
          return Resources.RenameTool;
        }
        if (tcpReference.Type == Atoms.PhysicalObject.TcpReferenceType.ExternalTool)
        {
          return Resources.RenameExternalTool;
        }
      }

      return Resources.Rename;
    }

    #endregion
  }
}
