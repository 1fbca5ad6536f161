using System.Windows;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  /// Command for deleting Tcp references
  /// </summary>
  public class DeleteTcpReferenceCommand: UICommand, IDeleteTcpReferenceCommand
  {
    
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DeleteTcpReferenceCommand" /> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    public DeleteTcpReferenceCommand(IObjectStore objectStore)
      : base(objectStore)
    {
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    ///   Gets or sets the TCP reference to delete
    /// </summary>
    public ITcpReference Reference { get; set; }

    /// <summary>
    /// Returns true if something had been deleted
    /// </summary>
    protected bool WasDeleted { get; private set; }

    #endregion Public Properties

    /// <summary>
    /// Executes the specified reference to delete.
    /// </summary>
    /// <param name="referenceToDelete">The reference to delete.</param>
    /// <returns></returns>
    public bool Execute(ITcpReference referenceToDelete)
    {
      // The flag is reset on each call so that cancelling the dialog returns false.
      WasDeleted = false;
     
      Reference = referenceToDelete;
      Execute();
     
      return WasDeleted;
    }

    #region Protected Methods

    /// <summary>
    /// Executes the action. This method gets invoked by the inherited Execute method.
    /// </summary>
    protected override void DoExecute()
    {
      // Execute does no null check of its own, so a null reference is only rejected here, inside
      // the inherited Execute.
      if (Reference == null)
      {
        throw new System.InvalidOperationException("Reference to delete can not be null");
      }
      
      string toolBaseName = Reference.DisplayName;
      // A reference without a display name is shown with the NoName text, so the question never
      // shows a blank name.
      if (string.IsNullOrEmpty(toolBaseName))
      {
        toolBaseName = Resources.NoName;
      }
      
      if (LandaliaMessageBox.Show(string.Format(Resources.DeleteToolQuestion, toolBaseName), Resources.DeleteToolHeader, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
      {
        // The reference is removed directly, not through the command provider.
        Reference.Remove();
        WasDeleted = true;
      }
    }

    #endregion Protected Methods
  }
}
