using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.WorkVisualCommonUI.Properties;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
  /// <summary>
  ///   Command for deleting a physical object
  /// </summary>
  public class DeletePhysicalObjectCommand : UICommand, IDeletePhysicalObjectCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DeletePhysicalObjectCommand" /> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="toolBaseManagement">The TCP/Frame management.</param>
    public DeletePhysicalObjectCommand(IObjectStore objectStore, IToolBaseManagement toolBaseManagement)
      : base(objectStore)
    {
      ToolBaseManagement = toolBaseManagement;
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    ///   Gets or sets the physical object to delete
    /// </summary>
    public IPhysicalObject PhysicalObject { get; set; }

    /// <summary>
    /// Returns true if something had been deleted
    /// </summary>
    public bool WasDeleted { get; private set; }

    #endregion Public Properties

    #region Protected Properties

    protected IToolBaseManagement ToolBaseManagement { get; private set; }

    #endregion Protected Properties

    #region Public Methods

    /// <summary>
    /// Executes the specified physical object.
    /// </summary>
    /// <param name="physicalObject">The physical object.</param>
    public bool Execute([NotNull] IPhysicalObject physicalObject)
    {
      if (physicalObject == null)
      {
        throw new ArgumentNullException("physicalObject");
      }

      // The flag is cleared before the run so a declined or failed deletion reports false, even
      // when this instance deleted something earlier.
      WasDeleted = false;
      PhysicalObject = physicalObject;
      // The inherited Execute calls DoExecute, which reads PhysicalObject, so the property has to
      // be set first.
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
      StringBuilder messageText = CreateMessage();

      // Default behaviour is to delete the object
      MessageBoxResult result = MessageBoxResult.Yes;

      // The message box is only shown if the message is not empty
      // otherwise precautionary messages will be shown also for toolbases witout references
      if (!string.IsNullOrEmpty(messageText.ToString()))
      {
        result = LandaliaMessageBox.Show(messageText.ToString(), Resources.DeleteOwnerWithReferencesHeader,
          MessageBoxButton.YesNo, MessageBoxImage.Question);
      }

      if (result == MessageBoxResult.Yes)
      {
        // The removal is delegated to the command provider's remove command; this class only asks
        // for confirmation.
        ObjectStore.GetService<ICommandProvider>().GetCommand<BelneVel.AtomsServices.Commands.IRemovePhysicalObjectCommand>().Execute(PhysicalObject);
        WasDeleted = true;
      }
    }

    #endregion Protected Methods

    #region Private Methods

    private StringBuilder CreateMessage()
    {
      StringBuilder messageText = new StringBuilder();

      // References to the object's TCPs and to its geometric frames are collected separately, then
      // grouped together by owner below.
      var tcpReferences = FindTcpReferences(); // TCP, Loads
      var frameReferences = FindFrameReferences(); // Base, Measuring frame

      if (tcpReferences.Any() || frameReferences.Any())
      {
        // If the object is used add a message
        messageText.AppendFormat(Resources.DeleteOwnerWithReferencesQuestion, PhysicalObject.DefaultName());
        messageText.AppendLine();
        messageText.AppendLine();

        // Owners are keyed by DefaultName, so two owners sharing a name are listed as one entry
        // with their dependencies merged.
        Dictionary<string, List<IFrameTcpBaseReference>> ownersToDeps = new Dictionary<string, List<IFrameTcpBaseReference>>();

        foreach (var tcpRef in tcpReferences)
        {
          IPhysicalObject owner = ToolBaseManagement.GetOwner(tcpRef);
          // References without an owner are not listed. If every reference lacks one, the message
          // keeps the header but gets no closing question.
          if (owner != null)
          {
            if (ownersToDeps.ContainsKey(owner.DefaultName()))
            {
              ownersToDeps[owner.DefaultName()].Add(tcpRef);
            }
            else
            {
              ownersToDeps.Add(owner.DefaultName(), new List<IFrameTcpBaseReference> { tcpRef});
            }
          }
        }

        foreach (var frameRef in frameReferences)
        {
          IPhysicalObject owner = ToolBaseManagement.GetOwner(frameRef);
          if (owner != null)
          {
            if (ownersToDeps.ContainsKey(owner.DefaultName()))
            {
              ownersToDeps[owner.DefaultName()].Add(frameRef);
            }
            else
            {
              ownersToDeps.Add(owner.DefaultName(), new List<IFrameTcpBaseReference> { frameRef});
            }
          }
        }

        foreach (KeyValuePair<string, List<IFrameTcpBaseReference>> ownerToDeps in ownersToDeps)
        {
          messageText.AppendFormat("  - {0}", ownerToDeps.Key);
          messageText.AppendLine();
          int count = 0;
          foreach (var dependency in ownerToDeps.Value)
          {
            string displayName = dependency.DisplayName;
            if (string.IsNullOrEmpty(displayName))
            {
              displayName = Resources.NoName;
            }

            messageText.AppendFormat("      - {0}", displayName);
            count++;

            // A line break goes only between dependencies, so the last one under an owner ends
            // without one. For example, with 2 dependencies, the break follows only the first.
            if (ownerToDeps.Value.Count > count)
            {
              messageText.AppendLine();
            }
          }
        }

        // Only add last line if the physical object is really used (the dictionary is not empty)
        if (ownersToDeps.Count > 0)
        {
          messageText.AppendLine();
          messageText.AppendLine();
          messageText.Append(Resources.ReallyDeleteQuestion);
        }
      }

      return messageText;
    }


    private IEnumerable<IFrameTcpBaseReference> FindFrameReferences()
    {
      List<IFrameTcpBaseReference> references = new List<IFrameTcpBaseReference>();
      foreach (IGeometricFrame gFrame in PhysicalObject.GeometricFrames)
      {
        references.AddRange(BelneVel.AtomsServices.Commands.Implementation.DeleteGeometricFrameCommand.FindFrameReferences(gFrame));
      }

      return references;
    }


    private IEnumerable<IFrameTcpBaseReference> FindTcpReferences()
    {
      List<IFrameTcpBaseReference> references = new List<IFrameTcpBaseReference>();
      foreach (var tcp in PhysicalObject.ToolsTcp)
      {
        references.AddRange(BelneVel.AtomsServices.Commands.Implementation.DeleteGeometricTcpCommand.FindTcpReferences(tcp));
      }
      return references;
    }

    #endregion Private Methods
  }
}
