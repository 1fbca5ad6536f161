/*
 * Implements the tree view's Edit.Delete command, which removes whatever the UI framework reports
 * as selected. GetSelectedObjects splits the selection into domain objects and association roles.
 * DoExecute then pulls out physical objects, TCP and frame references, and geometric TCPs and
 * frames, and hands each group to a specialised command fetched from the site's
 * IUICommandProvider. The remaining objects and all associations go to the nested AtomsDelete,
 * which checks dependencies per object type before removing it. The clearTransactions field is
 * shared by the command, the node fallback and AtomsDelete, and OnExecute reads it afterwards to
 * clear the transaction history and save the solution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using static Syritia.ObjectStoreUI.Commands.EditDeleteCommand;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Commands;
using BelneVel.Atoms;
using BelneVel.Atoms.Actions;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Path;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.TreeViews.Nodes;
using BelneVel.WorkVisualCommonUI.Dialogs.Options.Behavior;
using BelneVel.WorkVisualCommonUI.UICommands.Commands;
using IDeleteGeometricFrameCommand = BelneVel.WorkVisualCommonUI.UICommands.Commands.IDeleteGeometricFrameCommand;

namespace BelneVel.TreeViews.EditCommands
{
  internal class AtomsDeleteUICommand : EditBaseCommand
  {
    /// <summary>
    /// Placeholder selection that is assigned to the framework after a successful delete, so no
    /// removed object stays selected.
    /// </summary>
    internal static readonly SelectionObject EmptySelection = new SelectionObject("EMPTY");

    public AtomsDeleteUICommand(System.ComponentModel.ISite site) : base(site, "Edit.Delete")
    {
    }

    #region Private bool clearTransactions

    /// <summary>
    /// Set during one execution when a deletion cannot be undone through the transaction history: a
    /// controller with external data, a removable external file, a tree node that asks for it, or a
    /// successful option delete. OnExecute resets it and acts on it.
    /// </summary>
    private bool clearTransactions;

    #endregion


    // 
    // ============= Public Overrides ==============
    // 

    #region Public Overrides GetCommandState()

    public override CommandStates GetCommandState(object context, params object[] parameters)
    {
      // The state depends only on the selected tree node, not on the context or the parameters. A
      // deletable node enables the command; otherwise it is hidden.
      return GetCommandStateFromNode();
    }

    #endregion


    // 
    // ============= Protected Overrides ==============
    // 

    #region Protected Overrides DoExecute()

    protected override void DoExecute(object context, params object[] parameters)
    {
      try
      {
        // Each GetObjetcsOfType call below removes its matches from this list. Every later step
        // therefore sees only what the earlier steps did not claim, and AtomsDelete receives only
        // the leftovers.
        var objects = new List<IObject>();
        var associations = new List<IAssociationRoleObject>();
        GetSelectedObjects(objects, associations);

        // With no domain object or association selected, the selected tree node is asked to delete
        // itself instead.
        if (0 == objects.Count + associations.Count)
        {
          DeleteSelectedNode();
          return;
        }

        // Each typed delete that runs overwrites this flag, so the last group processed decides
        // the outcome. For example, if physical objects fail but a later frame delete succeeds,
        // the flag ends up true.
        bool deleted = true;

        List<IPhysicalObject> physicalObjects = GetObjetcsOfType<IPhysicalObject>(objects).ToList();
        if (physicalObjects.Any())
        {
          // Kinematic machines go through their own command, whose outcome does not feed the flag.
          // The other physical objects use the generic physical-object command.
          List<IKinematicMachine> machines = physicalObjects.Where(o => o is IKinematicMachine).Cast<IKinematicMachine>().ToList();
          DeleteKinematicMachines(machines);

          List<IPhysicalObject> otherObjects = physicalObjects.Where(o => !(o is IKinematicMachine)).ToList();
          if (otherObjects.Any())
          {
            deleted = DeletePhysicalObjects(otherObjects);
          }
        }

        List<ITcpReference> tcpReferences = GetObjetcsOfType<ITcpReference>(objects).ToList();
        if (tcpReferences.Any())
        {
          deleted = DeleteTcpReferences(tcpReferences);
        }

        List<IGeometricTcp> geometricTcps = GetObjetcsOfType<IGeometricTcp>(objects).ToList();
        if (geometricTcps.Any())
        {
          deleted = DeleteGeometricTcps(geometricTcps);
        }

        List<IFrameReference> frameReferences = GetObjetcsOfType<IFrameReference>(objects).ToList();
        if (frameReferences.Any())
        {
          deleted = DeleteFrameReferences(frameReferences);
        }

        List<IGeometricFrame> geometricFrames = GetObjetcsOfType<IGeometricFrame>(objects).ToList();
        if (geometricFrames.Any())
        {
          deleted = DeleteGeometricFrames(geometricFrames);
        }

        // Only controllers and external files are left in this loop. It runs after the typed
        // deletes above, so answering No here stops the remaining deletion but leaves those
        // earlier deletes in place.
        foreach (IObject obj in objects)
        {
          if (obj is IDeviceController controller)
          {
            // Only a controller that has controller data in the archive folder triggers the
            // confirmation. Agreeing marks the run for clearing the transactions.
            if (GetRepositoryForToolCommand.ExistsControllerData(ObjectStore as IArchiveFolder, controller))
            {
              DialogResult answer = MessageBox.Show(
                TheApplication.MainUIParent,
                string.Format(Resources.AskToDeleteControllerWithExternalData1, controller.DisplayName),
                Application.ProductName,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

              if (DialogResult.No == answer)
              {
                return;
              }

              clearTransactions = true;
            }
          }
          else if (obj is IExternalFile externalFile)
          {
            CanRemoveExternalFileOrFolderResult mayRemove = RemoveExternalFileCommand.CanRemoveExternalFile(externalFile);
            // A removable external file also needs the transactions cleared. The |= keeps any
            // earlier true value set in this loop.
            clearTransactions |= mayRemove.CanRemove;
          }
        }

        var delete = new AtomsDelete(ObjectStore, UIFramework2, this.AtomsServices, Progress, this)
        {
          Objects = objects.ToArray(),
          Associations = associations.ToArray()
        };
        delete.Execute();

        // ObjectsDeleted is set only by AtomsDelete's option removal, so the selection is cleared
        // only when such a removal completed and the flag from the typed deletes is still true.
        if (deleted && delete.ObjectsDeleted)
        {
          UIFramework2.SelectedObject = EmptySelection;
        }
      }
      catch (Exception ex)
      {
        // Logged and rethrown, so the caller still sees the failure.
        DebugLogger.WriteError(ex);
        throw;
      }
    }

    #endregion

    #region Protected Overrides OnExecute()

    protected override void OnExecute(object context, params object[] parameters)
    {
      // Reset before the base call, so only flags raised during this execution can trigger the
      // clearing below.
      clearTransactions = false;
      base.OnExecute(context, parameters);

      if (clearTransactions)
      {
        // Clearing the history means undo cannot cross this delete. Saving the solution then
        // persists the state.
        ObjectStore.CurrentTransactionDomain.ClearTransactions();
        ObjectStore.Solution.Save();
      }
    }

    #endregion


    // 
    // ============= Private Methods ==============
    // 

    #region Private Methods

    private void DeleteKinematicMachines(List<IKinematicMachine> kinematicMachines)
    {
      // Returns early on an empty list, so no command is fetched from the provider.
      if (!kinematicMachines.Any())
      {
        return;
      }

      // Without an IUICommandProvider service nothing is deleted, and the machines stay in place
      // silently.
      if (Site.GetService(typeof(IUICommandProvider)) is IUICommandProvider commandProvider)
      {
        IDeleteKinematicMachineCommand command = commandProvider.GetCommand<IDeleteKinematicMachineCommand>();
        foreach (IKinematicMachine machine in kinematicMachines)
        {
          command.Execute(machine);
        }
      }
    }

    /// <summary>
    /// Returns the result of the last reference processed. It is false when the list is empty or no
    /// command provider is available.
    /// </summary>
    private bool DeleteFrameReferences(IEnumerable<IFrameReference> frameReferences)
    {
      bool result = false;

      if (Site.GetService(typeof(IUICommandProvider)) is IUICommandProvider commandProvider)
      {
        IDeleteFrameReferenceCommand deleteReference = commandProvider.GetCommand<IDeleteFrameReferenceCommand>();
        IDeleteGeometricFrameCommand deleteFrame = commandProvider.GetCommand<IDeleteGeometricFrameCommand>();

        foreach (IFrameReference frameReference in frameReferences)
        {
          // When a reference points to a frame owned by the same physical object as the reference,
          // the frame itself is deleted. Otherwise only the reference is removed and the frame
          // stays.
          if (null != frameReference.GeometricFrame && frameReference.PhysicalObject == frameReference.GeometricFrame.PhysicalObject)
          {
            result = deleteFrame.Execute(frameReference.GeometricFrame);
          }
          else
          {
            result = deleteReference.Execute(frameReference);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Like the other typed helpers, this returns the outcome of the last Execute call, or false if
    /// nothing ran.
    /// </summary>
    private bool DeleteGeometricFrames(IEnumerable<IGeometricFrame> geometricFrames)
    {
      bool result = false;

      if (Site.GetService(typeof(IUICommandProvider)) is IUICommandProvider commandProvider)
      {
        IDeleteGeometricFrameCommand command = commandProvider.GetCommand<IDeleteGeometricFrameCommand>();
        foreach (IGeometricFrame geometricFrame in geometricFrames)
        {
          result = command.Execute(geometricFrame);
        }
      }

      return result;
    }

    /// <summary>
    /// Geometric TCPs are deleted with the generic TCP command. The returned value is the last
    /// call's result.
    /// </summary>
    private bool DeleteGeometricTcps(IEnumerable<IGeometricTcp> geometricTcps)
    {
      bool result = false;

      if (Site.GetService(typeof(IUICommandProvider)) is IUICommandProvider commandProvider)
      {
        IDeleteTcpCommand command = commandProvider.GetCommand<IDeleteTcpCommand>();
        foreach (IGeometricTcp geometricTcp in geometricTcps)
        {
          result = command.Execute(geometricTcp);
        }
      }

      return result;
    }

    /// <summary>
    /// Runs the physical-object command per item. Kinematic machines are filtered out before this
    /// is called.
    /// </summary>
    private bool DeletePhysicalObjects(IEnumerable<IPhysicalObject> physicalObjects)
    {
      bool result = false;

      if (Site.GetService(typeof(IUICommandProvider)) is IUICommandProvider commandProvider)
      {
        IDeletePhysicalObjectCommand command = commandProvider.GetCommand<IDeletePhysicalObjectCommand>();
        foreach (IPhysicalObject physicalObject in physicalObjects)
        {
          result = command.Execute(physicalObject);
        }
      }

      return result;
    }

    /// <summary>
    /// Fallback for selections that hold no domain object or association. The node decides itself
    /// whether its delete must clear the transactions.
    /// </summary>
    private void DeleteSelectedNode()
    {
      LandaliaTreeBaseNode node = GetSelectedLandaliaTreeBaseNode();
      if (null == node)
      {
        return;
      }

      node.Delete();
      // Combined with |= so that a flag already set in this run is not lost.
      clearTransactions |= node.ClearTransactions;
    }

    /// <summary>
    /// Returns the result of the last deleted TCP reference, or false when none ran.
    /// </summary>
    private bool DeleteTcpReferences(IEnumerable<ITcpReference> tcpReferences)
    {
      bool result = false;

      if (Site.GetService(typeof(IUICommandProvider)) is IUICommandProvider commandProvider)
      {
        IDeleteTcpReferenceCommand command = commandProvider.GetCommand<IDeleteTcpReferenceCommand>();
        foreach (ITcpReference tcpReference in tcpReferences)
        {
          result = command.Execute(tcpReference);
        }
      }

      return result;
    }

    private CommandStates GetCommandStateFromNode()
    {
      LandaliaTreeBaseNode node = GetSelectedLandaliaTreeBaseNode();
      if (null == node || !node.CanDelete())
      {
        return CommandStates.None;
      }

      return CommandStates.Enabled;
    }

    /// <summary>
    /// Walks backwards, so RemoveAt does not shift indices that are still to be visited. As a
    /// result, matches come out in reverse order: for [A, B, C] where A and C match, the result is
    /// [C, A] and objects becomes [B].
    /// </summary>
    private IEnumerable<T> GetObjetcsOfType<T>(IList<IObject> objects) where T : class
    {
      var result = new List<T>();

      for (int i = objects.Count - 1; i >= 0; i--)
      {
        if (objects[i] is T item)
        {
          result.Add(item);
          objects.RemoveAt(i);
        }
      }

      return result;
    }

    /// <summary>
    /// A single SelectedObject takes precedence over the SelectedObjects collection. Entries that
    /// are neither IObject nor IAssociationRoleObject are ignored.
    /// </summary>
    private void GetSelectedObjects(ICollection<IObject> objects, ICollection<IAssociationRoleObject> associations)
    {
      if (UIFramework2.SelectedObject is ISelectedObject selection)
      {
        if (null != selection.SelectedObject)
        {
          object selected = selection.SelectedObject;
          if (selected is IObject obj)
          {
            objects.Add(obj);
            return;
          }

          if (selected is IAssociationRoleObject association)
          {
            associations.Add(association);
          }

          // A single selection that matches neither type adds nothing, and the collection is not
          // consulted.
          return;
        }

        foreach (object selected in selection.SelectedObjects)
        {
          if (selected is IObject obj)
          {
            objects.Add(obj);
          }
          else if (selected is IAssociationRoleObject association)
          {
            associations.Add(association);
          }
        }

        return;
      }

      // The framework's selection is not an ISelectedObject wrapper, so the raw value is
      // classified directly.
      object single = UIFramework2.SelectedObject;
      if (single is IObject singleObject)
      {
        objects.Add(singleObject);
        return;
      }

      if (single is IAssociationRoleObject singleAssociation)
      {
        associations.Add(singleAssociation);
      }
    }

    #endregion


    // 
    // ============= Public Internal Classes ==============
    // 

    #region Public Internal Class AtomsDelete

    internal class AtomsDelete : Delete
    {
      /// <summary>
      /// Shared logger that collects user-facing info and warning messages by resource key.
      /// </summary>
      private static readonly MessageLogger MessageLog = new MessageLogger("General", "BelneVel.AtomsServices.Resources");
      private readonly IAtomsServices atomsServices;
      /// <summary>
      /// Null when created through the first constructor. In that case an option delete cannot
      /// raise the parent command's clearTransactions flag.
      /// </summary>
      private readonly AtomsDeleteUICommand parentClass;
      private readonly IProgress progress;
      private readonly IUIFramework2 uiFramework2;
      private IOptionFileManipulationService optionFileManipulationService;
      private IOptionFileDeleteService optionFileDeleteService;

      public AtomsDelete(IObjectStore objectStore, IUIFramework2 uiFramework2, IAtomsServices atomsServices, IProgress progress) : base(objectStore)
      {
        this.uiFramework2 = uiFramework2;
        this.atomsServices = atomsServices;
        this.progress = progress;
      }


      public AtomsDelete(IObjectStore objectStore, IUIFramework2 uiFramework2, IAtomsServices atomsServices, IProgress progress, AtomsDeleteUICommand parent) : base(objectStore)
      {
        this.uiFramework2 = uiFramework2;
        this.atomsServices = atomsServices;
        this.progress = progress;
        this.parentClass = parent;
      }

      #region Public ObjectsDeleted

      /// <summary>
      /// Written only by RemoveOptionDescription: false while the option delete runs, true once it
      /// completes.
      /// </summary>
      public bool ObjectsDeleted { get; set; }

      #endregion

      #region Private Properties


      /// <summary>
      /// Null when the object store is not an archive folder. It is passed to the controller delete
      /// as is.
      /// </summary>
      private IArchiveFolder ArchiveFolder => ObjectStore as IArchiveFolder;

      private IOptionFileManipulationService OptionFileManipulationService
      {
        get
        {
          // Fetched lazily and cached. It stays null, and is retried on each access, while the
          // store is null or returns no service.
          if (null != ObjectStore && null == optionFileManipulationService)
          {
            optionFileManipulationService = ObjectStore.GetService<IOptionFileManipulationService>();
          }

          return optionFileManipulationService;
        }
      }

      private IOptionFileDeleteService OptionFileDeleteService
      {
        get
        {
          if (null != ObjectStore && null == optionFileDeleteService)
          {
            optionFileDeleteService = ObjectStore.GetService<IOptionFileDeleteService>();
          }

          return optionFileDeleteService;
        }
      }

      #endregion

      /// <summary>
      /// Each object goes to the first matching type branch. The order matters where an object
      /// implements several interfaces; for example, a kinematic machine is checked before the
      /// general physical-object branch.
      /// </summary>
      protected override void DoExecute()
      {
        if (null != Objects)
        {
          if (progress != null)
          {
            int total = Objects.Length;
            // The progress total is the object count. ReportProgress passes the zero-based index
            // of each step.
            progress.Begin(string.Format("Delete {0} object(s)", total), total);
          }

          for (int i = 0, n = Objects.Length; i < n; i++)
          {
            IObject obj = Objects[i];
            ReportProgress(obj, i);

            if (obj is IPath path)
            {
              RemovePath(path);
              continue;
            }

            if (obj is IMotionNode node)
            {
              RemoveMotionNode(node);
              continue;
            }

            if (obj is IDeviceController controller)
            {
              RemoveDeviceController(controller);
              continue;
            }

            if (obj is IFrameTcpBaseReference reference)
            {
              RemoveFrameTcpReference(reference);
              continue;
            }

            if (obj is IKinematicMachine landaliaRobot)
            {
              RemoveKinematicMachine(landaliaRobot);
              continue;
            }

            if (obj is IPhysicalObject po)
            {
              RemovePhysicalObject(po);
              continue;
            }

            if (obj is IJob job)
            {
              RemoveJob(job);
              continue;
            }

            if (obj is IExternalFile file)
            {
              RemoveExternalFile(file);
              continue;
            }

            if (obj is IOptionDescription description)
            {
              RemoveOptionDescription(description);
              continue;
            }

            if (obj is IControllerComponent controllerComponent)
            {
              RemoveControllerComponent(controllerComponent);
              continue;
            }

            if (obj is IRobotsNetwork network)
            {
              RemoveRobotsNetwork(network);
              continue;
            }

            // Objects of any other type are removed directly, after asking their parent composite
            // for permission.
            IComposite composite = obj.Parent;
            if (null != composite)
            {
              var res = new CanResult();
              if (!composite.CanRemove(obj, res))
              {
                // A refusal stops the whole loop. The remaining objects, progress.End and the
                // association removal are all skipped.
                return;
              }
            }

            try
            {
              obj.Remove();
            }
            catch (InvalidOperationException ex)
            {
              // An InvalidOperationException from Remove is reported to the user under this
              // message key and logged. The loop then continues.
              WriteInfo("CannotDeleteLastObjectOfType");
              DebugLogger.WriteError(ex);
            }
          } // for ...

          if (progress != null)
          {
            // end the progress indicator
            progress.End();
          }
        } // if Objects != null

        // Associations are removed after all objects. This block also runs when Objects is null.
        if (null != Associations)
        {
          // remove the other ObjectStore roots
          foreach (IAssociationRoleObject association in Associations)
          {
            association.Remove();
          }
        } // if Associations != null
      }

      /// <summary>
      /// Returns true only when nothing still uses the object. The checks are: for a machine, no
      /// PTP path driven by it; no path using a frame or TCP reference of any of its geometric
      /// states; and no motion node using a position of any of its geometric frames. Each refusal
      /// logs a matching message.
      /// </summary>
      static bool CheckDependency(object checkObject)
      {
        IDomainObjectList<IGeometricState> geometricStates = null;
        IDomainObjectList<IGeometricFrame> geometricFrames = null;

        if (checkObject is IKinematicMachine robot)
        {
          geometricStates = robot.GeometricStates;
          geometricFrames = robot.GeometricFrames;

          IAtomsServices atomsServices = robot.GetService<IAtomsServices>();
          // The whole cell is scanned; the first PTP path driven by this machine blocks the
          // delete.
          foreach (IPath path in atomsServices.TheCell.Paths)
          {
            if (path.PathType == PathType.PTP)
            {
              IKinematicMachine machine = path.GetMachinePathIsDrivenBy();
              if (machine == checkObject)
              {
                WriteInfo("CannotDeleteObjectPTPUsedByRobot");
                return false;
              }
            }
          }
        }
        else
        {
          if (checkObject is IPhysicalObject o)
          {
            geometricStates = o.GeometricStates;
            geometricFrames = o.GeometricFrames;
          }
        }

        // An object that is neither a machine nor a physical object, or one lacking either list,
        // is treated as not deletable.
        if (null == geometricStates || null == geometricFrames)
        {
          return false;
        }

        foreach (IGeometricState state in geometricStates)
        {
          foreach (IFrameReference frameReference in state.FrameReferences)
          {
            if (0 < frameReference.GetCustomers(typeof(IPath)).Count)
            {
              WriteInfo("CannotDeleteObjectBasesAreUsed");
              return false;
            }
          }

          foreach (ITcpReference tcpReference in state.TcpReferences)
          {
            if (0 < tcpReference.GetCustomers(typeof(IPath)).Count)
            {
              WriteInfo("CannotDeleteObjectToolsAreUsed");
              return false;
            }
          }
        }

        foreach (IGeometricFrame geometricFrame in geometricFrames)
        {
          foreach (IGeometricPosition geometricPosition in geometricFrame.GeometricPositions)
          {
            if (0 < geometricPosition.GetCustomers(typeof(IMotionNode)).Count)
            {
              WriteInfo("CannotDeleteObjectPositionsAreUsed");
              return false;
            }
          }
        }

        return true;
      }

      private static void RemoveFrameTcpReference(INamedDomainObject frameTcpBaseReference)
      {
        // Any path that uses the reference blocks its removal, and the user is told why.
        if (0 < frameTcpBaseReference.GetCustomers(typeof(IPath)).Count)
        {
          WriteInfo("CannotDeleteObjectPathsAreUsingIt");
          return;
        }

        frameTcpBaseReference.Remove();
      }

      private static void RemoveJob(IJob job)
      {
        // A job still bound to an execution resource is kept, and an info message is written.
        if (job.ExecutionResource != null)
        {
          WriteInfo("CannotDeleteJobResourceAssociated");
          return;
        }

        job.Remove();
      }

      private static void RemovePhysicalObject(IPhysicalObject po)
      {
        // The physical object is only removed once CheckDependency finds no users. Otherwise it
        // stays, and the reason is already logged.
        if (CheckDependency(po))
        {
          po.Remove();
        }
      }

      private static void WriteInfo(string messageKey, params object[] parameters)
      {
        MessageLog.AddInfo(messageKey, parameters);
      }

      private void RemoveRobotsNetwork(IRobotsNetwork network)
      {
        var command = new RemoveRobotsNetworkCommand(ObjectStore)
        {
          RobotsNetwork = network
        };

        command.Execute();
      }

      private void RemoveControllerComponent(IControllerComponent controllerComponent)
      {
        var command = new DeleteControllerComponentCommand(ObjectStore)
        {
          ControllerComponent = controllerComponent
        };

        command.Execute();
      }

      private void RemoveDeviceController(IDeviceController deviceController)
      {
        // A controller that belongs to a team is not deleted. It is only flagged as out of date.
        if (deviceController.Team != null)
        {
          deviceController.IsOutOfDate = true;
          return;
        }

        var command = new DeleteDeviceControllerCommand(ObjectStore)
        {
          ArchiveFolder = ArchiveFolder,
          DeviceController = deviceController
        };
        command.Execute();
      }

      private void RemoveExternalFile(IExternalFile externalFile)
      {
        CanRemoveExternalFileOrFolderResult mayRemove = RemoveExternalFileCommand.CanRemoveExternalFile(externalFile);
        // The same check decides the parent's clearTransactions flag. When the check fails, a
        // warning names the option that holds the file, if that is the cause.
        if (mayRemove.CanRemove)
        {
          var command = new RemoveExternalFileCommand(ObjectStore)
          {
            ExternalFile = externalFile
          };
          command.Execute();
        }
        else
        {
          if (mayRemove.IsWithOptionConnected)
          {
            MessageLog.AddWarning("CannotDeleteExternalFileIsWithOptionConnected", externalFile.DisplayName, mayRemove.OptionName);
          }
          else
          {
            // Another reason, should not happen or is intended
            MessageLog.AddWarning("CannotDeleteExternalFileOtherReason", externalFile.DisplayName);
          }
        }
      }

      private void RemoveKinematicMachine(IKinematicMachine machine)
      {
        // The machine is deleted only once CheckDependency passes, which includes the PTP path
        // check specific to machines.
        if (CheckDependency(machine))
        {
          var command = new DeleteKinematicMachineCommand(ObjectStore)
          {
            AtomsServices = atomsServices,
            Machine = machine
          };
          command.Execute();
        }
      }

      private void RemoveMotionNode(IMotionNode motionNode)
      {
        var command = new DeleteMotionNodeCommand(ObjectStore)
        {
          MotionNode = motionNode
        };
        command.Execute();
      }

      private void RemoveOptionDescription(IOptionDescription optionDescription)
      {
        // The context goes to "start" before the option is deleted and is set to "done" in the
        // finally block, so it is reset even when the delete throws.
        IContext optionPackageChangedContext = uiFramework2.GetContext("BelneVel.OptionPackageChanged");
        optionPackageChangedContext.Value = "start";
        ObjectsDeleted = false;

        // Take the 'ImportToolsBasesFromConfigFile' before we delete the option!
        IDeviceController deviceController = OptionCommandHelper.GetOptionDeviceController(optionDescription);
        // The controller is resolved before the delete, because afterwards the option description
        // may no longer lead to it. It is used afterwards to reimport tools and bases.
        IToolBaseManagement toolBaseManagement = atomsServices.GetService<IToolBaseManagement>();

        var deleteOptionCommand = new DeleteOptionCommand(ObjectStore);
        try
        {
          deleteOptionCommand.Execute(optionDescription, OptionFileManipulationService, OptionFileDeleteService, new DeleteOptionCommandDialogBehavior(true, true, true, progress));
        }
        finally
        {
          optionPackageChangedContext.Value = "done";
        }

        // Update ToolBase tree.
        deviceController.ImportToolsBasesFromConfigFile(toolBaseManagement, false);

        // Only a successful option delete, run with a parent command, asks for the transactions to
        // be cleared.
        if (null != parentClass && deleteOptionCommand.Successful)
        {
          parentClass.clearTransactions = true;
        }
        ObjectsDeleted = true;
      }

      private void RemovePath(IPath path)
      {
        // A path that any execute-path statement still refers to is kept, and an info message is
        // written.
        if (0 < path.GetCustomers(typeof(IExecutePathStatement)).Count)
        {
          WriteInfo("CannotDeletePathJobsAreUsingIt");
          return;
        }

        var command = new DeletePathCommand(ObjectStore)
        {
          Path = path
        };
        command.Execute();
      }

      private void ReportProgress(IObject obj, int step)
      {
        if (null == progress)
        {
          return;
        }

        // Domain objects are shown by their default name, while other objects use Name.
        progress.Progress(step, "Deleting object - " + (obj is IDomainObject ? ((IDomainObject)obj).DefaultName() : obj.Name));

        // Pumps the Windows message queue on steps 0, 10, 20 and so on, so the UI stays responsive
        // during long deletes.
        if (0 == (step % 10))
        {
          Application.DoEvents();
        }
      }
    }
    #endregion
  }
}
