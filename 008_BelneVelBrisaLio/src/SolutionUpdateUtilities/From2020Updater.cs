/*
 * Migrates a loaded solution from version 2.0 to 2.1 as a fixed sequence of steps, reporting
 * progress before each. Most steps go through UpdateEveryWhere, which runs one action on every
 * object of a given type in the helper store's working project and then in its working catalog.
 * The steps fold reference frames into offsets, rebuild joint positions as kinematic node
 * positions, copy motion-node and synchronized positions into axes positions, and flatten job task
 * lists into Tasks. Finally the cell's device controllers are replaced through the base class, and
 * each is given a positive safety id.
 */
namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using BelneVel.AtomsServices;
  using BelneVel.AtomsServices.Interfaces;

  public class From2020Updater : SolutionUpdaterBase
  {
    /// <summary>
    /// Step order carries data: step 6 reads the Position2 written in step 4 and the Positions
    /// filled in step 5, and step 7 reads those Positions too. No step's result is checked, so
    /// Successful is returned whenever no exception escapes.
    /// </summary>
    protected override UpdateResult UpdateCell(Atoms.ICell cell)
    {
      this.ReportProgress(progressPercentage: 0, description: "Updating from version 2.0 to 2.1. Step 1");
      UpdateModelFramesOfGeometricFrames();

      this.ReportProgress(progressPercentage: 11, description: "Updating from version 2.0 to 2.1. Step 2");
      this.UpdateModelFramesOfGeometricStates();

      this.ReportProgress(progressPercentage: 11, description: "Updating from version 2.0 to 2.1. Step 3");
      this.UpdateModelFramesOfGeometricTcps();

      this.ReportProgress(progressPercentage: 11, description: "Updating from version 2.0 to 2.1. Step 4");
      this.UpdateModelFramesOfGeometricPosition();    

      this.ReportProgress(progressPercentage: 11, description: "Updating from version 2.0 to 2.1. Step 5");
      this.UpdateKinematicNodePositions();

      this.ReportProgress(progressPercentage: 11, description: "Updating from version 2.0 to 2.1. Step 6");
      this.UpdateMotionNodes();

      this.ReportProgress(progressPercentage: 11, description: "Updating from version 2.0 to 2.1. Step 7");
      this.UpdateSynchronizations();

      this.ReportProgress(progressPercentage: 11, description: "Updating from version 2.0 to 2.1. Step 8");
      this.UpdateExecuteRoutines();

      this.ReportProgress(progressPercentage: 5, description: "Updating from version 2.0 to 2.1. Step 9");
      this.UpdateControllersOfCell(cell);

      this.ReportProgress(progressPercentage: 100, description: "Updating from version 2.0 to 2.1. Ready.");

      return UpdateResult.Successful;
    }

    /// <summary>
    /// A null cell leaves every controller unchanged.
    /// </summary>
    private void UpdateControllersOfCell(Atoms.ICell cell)
    {
      if (null == cell)
      {
        return;
      }

      // Collect safety ids
      var deviceControllerList = new List<Atoms.Device.IDeviceController>(cell.DeviceControllers);
      // The loop walks a copied list, so removing old controllers doesn't change what is
      // enumerated. Ids are gathered from all controllers before any renumbering, so a new id
      // can't clash with one that a later controller still holds.
      var safetyIdList = deviceControllerList.Select(x => x.SafetyDescription.SafetyId).ToList();
      foreach (var deviceController in deviceControllerList)
      {
        var info = "Update controller " + deviceController.GetObjectLogName();
        Logger.WriteInfo(info);
        this.ReportProgress(progressPercentage: 1, description: info);

        // The base update may return the same controller or a new one. Only for a new one are the
        // name and active devices copied and the old controller removed, and the copying has to
        // come before Remove because it reads from the old object.
        var updatedDeviceController = this.UpdateDeviceController(deviceController);
        if (updatedDeviceController != deviceController)
        {
          // Copy name and active devices
          DefaultNameAttribute.SetValue(updatedDeviceController, DefaultNameAttribute.GetValue(deviceController));
          foreach (var activeDevice in deviceController.ActiveDevices)
          {
            updatedDeviceController.ActiveDevices.Add(activeDevice);
          }

          // Remove old controller
          this.ReportProgress(progressPercentage: 1, description: "Remove old controller.");
          deviceController.Remove();
        }

        // An id of zero or less gets the smallest positive number not yet in the list, and that
        // number is then reserved. With ids 1, 2, 0 and 4, the controller holding 0 gets 3, and a
        // further such controller would get 5.
        if (updatedDeviceController.SafetyDescription.SafetyId <= 0)
        {
          // Renumber safety id
          var number = 1;
          while (safetyIdList.Contains(number))
          {
            number++;
          }

          updatedDeviceController.SafetyDescription.SafetyId = number;
          safetyIdList.Add(number);
        }

        this.ReportProgress(progressPercentage: 0, description: "Update controller " + deviceController.GetObjectLogName() + " done.");
      }
    }

    /// <summary>
    /// A null controller raises ArgumentNullException; any other controller is handed to the base
    /// class unchanged.
    /// </summary>
    protected override Atoms.Device.IDeviceController UpdateDeviceController(Atoms.Device.IDeviceController deviceController)
    {
      if (null == deviceController)
      {
        throw new ArgumentNullException("deviceController");
      }

      return base.UpdateDeviceController(deviceController);
    }

    /// <summary>
    /// Runs the action on each T that Select finds in the working project, then on each T in the
    /// working catalog. A null container is skipped.
    /// </summary>
    private void UpdateEveryWhere<T>(Action<T> action)
    {
      if (null != HelperStore.Solution.WorkingProject)
      {
        foreach (var ancestor in HelperStore.Solution.WorkingProject.Select<T>())
        {
          action.Invoke(ancestor);
        }
      }

      if (null != HelperStore.Solution.WorkingCatalog)
      {
        foreach (var ancestor in HelperStore.Solution.WorkingCatalog.Select<T>())
        {
          action.Invoke(ancestor);
        }
      }
    }

    /// <summary>
    /// Execute-subroutine statements become new execute-command statements that point at the same
    /// subroutine, while all other statements are moved as they are, so Tasks keeps the original
    /// order.
    /// </summary>
    private void UpdateExecuteRoutines()
    {
      this.UpdateEveryWhere<Atoms.Product.IJob>(
        (job) =>
        {
          // ToList takes a snapshot because Move acts on the collection being walked. The final
          // Clear discards whatever is left, which includes the subroutine statements, since they
          // are never moved.
          foreach (var statement in job.TaskList.Statements.ToList())
          {
            // convert statements of subroutines into commands
            if (statement is Atoms.Actions.IExecuteSubroutineStatement)
            {
              // change to execute command
              var executeSubroutine = statement as Atoms.Actions.IExecuteSubroutineStatement;
              var newExecuteCommand = HelperStore.CreateDomainObject<Atoms.Actions.IExecuteCommandStatement>();
              newExecuteCommand.Command = executeSubroutine.Subroutine;

              job.Tasks.Add(newExecuteCommand);
            }
            else
            {
              // move command to task list
              job.TaskList.Statements.Move(statement, job.Tasks);
            }
          }

          // now, clear the old list
          job.TaskList.Statements.Clear();
        });
    }

    /// <summary>
    /// For each synchronized group, the first motion node on this same path becomes the common
    /// position. Every other node that has a joints position copies its joint values into the
    /// common position's AxesPositions as new objects created under the path's root. A group with
    /// no node on this path is left alone.
    /// </summary>
    private void UpdateSynchronizations()
    {
      this.UpdateEveryWhere<Atoms.Path.IPath>(
        (path) =>
        {
          foreach (var group in path.SynchronizedMotions)
          {
            // fetch common pos
            Atoms.Path.IMotionNode commonPos = null;
            foreach (var node in group.Motions)
            {
              if (node.Path == path)
              {
                commonPos = node;
                break;
              }
            }

            if (null != commonPos)
            {
              // set all joint values from original path
              foreach (var node in group.Motions)
              {
                // this is a joints path, set all joint values from joints position
                if (node.Path != path)
                {
                  var origPos = node.Position as Atoms.Kinematic.IJointsPosition;
                  if (null != origPos)
                  {
                    foreach (var origNode in origPos.Positions)
                    {
                      var commonNode = HelperStore.DomainObjectManager.CreateDomainObject(
                        typeof(Atoms.Kinematic.IKinematicNodePosition), path.GetRoot()) as Atoms.Kinematic.IKinematicNodePosition;
                      commonNode.KinematicNode = origNode.KinematicNode;
                      commonNode.Value = origNode.Value;
                      commonPos.AxesPositions.Add(commonNode);
                    }
                  }
                }
              }
            }
          }
        });
    }

    /// <summary>
    /// Nodes without a position are skipped. A geometric position becomes CartesianPosition;
    /// anything else is read as a joints position whose entries are copied into AxesPositions.
    /// </summary>
    private void UpdateMotionNodes()
    {
      this.UpdateEveryWhere<Atoms.Path.IMotionNode>(
        (motionNode) =>
        {
          if (null == motionNode.Position)
          {
            return;
          }

          if (motionNode.Position is Atoms.Kinematic.IGeometricPosition)
          {
            var geoPos = motionNode.Position as Atoms.Kinematic.IGeometricPosition;
            motionNode.CartesianPosition = geoPos.Position2;
            motionNode.IsCartesian = true;
          }
          else
          {
            foreach (var kinematicNodePosition in (motionNode.Position as Atoms.Kinematic.IJointsPosition).Positions)
            {
              var commonNodePosition = HelperStore.DomainObjectManager.CreateDomainObject(
                typeof(Atoms.Kinematic.IKinematicNodePosition), motionNode.GetRoot()) as Atoms.Kinematic.IKinematicNodePosition;
              commonNodePosition.KinematicNode = kinematicNodePosition.KinematicNode;
              commonNodePosition.Value = kinematicNodePosition.Value;
              motionNode.AxesPositions.Add(commonNodePosition);
            }

            motionNode.IsCartesian = false;
          }
        });
    }

    private void UpdateKinematicNodePositions()
    {
      this.UpdateEveryWhere<Atoms.Kinematic.IJointsPosition>(
        (kinematicPosition) =>
        {
          var nodes = kinematicPosition.KinematicMachine.KinematicNodes;
          // Without a subject, entries come from JointsPositions, whose JointIndex counts from 1,
          // so index 1 maps to nodes[0]. An index past the end is dropped: 7 on a six-node machine
          // gives idx 6, which is not less than Count 6. A null JointsPositions adds nothing.
          var subject = HelperStore.DomainObjectManager.GetSubject(kinematicPosition) as Atoms.Kinematic.IJointsPosition;
          if (null == subject)
          {
            if (kinematicPosition.JointsPositions == null)
            {
              return;
            }

            foreach (var jointPos in kinematicPosition.JointsPositions)
            {
              var newNode = HelperStore.DomainObjectManager.CreateDomainObject(
                typeof(Atoms.Kinematic.IKinematicNodePosition), kinematicPosition.GetRoot()) as Atoms.Kinematic.IKinematicNodePosition;
              newNode.Value = jointPos.JointValue;
              var idx = jointPos.JointIndex - 1;
              if (nodes.Count > idx)
              {
                newNode.KinematicNode = nodes[idx];
                kinematicPosition.Positions.Add(newNode);
              }
            }

            return;
          }

          // With a subject, each of the subject's positions is added here. Its place in this list
          // picks the node, and its value comes from the joint entry whose JointIndex is that
          // place plus one, so the third position added gets nodes[2] and the value of JointIndex
          // 3. If no entry matches, Value is not set here.
          foreach (var pos in subject.Positions)
          {
            var newPos = kinematicPosition.Positions.Add(pos);
            var idx = kinematicPosition.Positions.IndexOf(newPos);
            newPos.KinematicNode = nodes[idx];
            foreach (var jointPos in kinematicPosition.JointsPositions)
            {
              if (jointPos.JointIndex == (idx + 1))
              {
                newPos.Value = jointPos.JointValue;
                break;
              }
            }
          }
        });
    }

    /// <summary>
    /// Each frame step multiplies a reference's Position by its Offset, in that order, and stores
    /// the product on the target in place of the target's own Offset.
    /// </summary>
    private void UpdateModelFramesOfGeometricFrames()
    {
      this.UpdateEveryWhere<Atoms.Kinematic.IGeometricFrame>(
        (target) =>
        {
          target.Offset = target.FrameOfReference.Position.Multiply(target.FrameOfReference.Offset);
        });
    }

    private void UpdateModelFramesOfGeometricStates()
    {
      this.UpdateEveryWhere<Atoms.PhysicalObject.IGeometricState>(
        (target) =>
        {
          target.Offset = target.Origin.Position.Multiply(target.Origin.Offset);
        });
    }

    private void UpdateModelFramesOfGeometricTcps()
    {
      this.UpdateEveryWhere<Atoms.Kinematic.IGeometricTcp>(
        (target) =>
        {
          target.Offset = target.Tcp.Position.Multiply(target.Tcp.Offset);
        });
    }

    private void UpdateModelFramesOfGeometricPosition()
    {
      this.UpdateEveryWhere<Atoms.Kinematic.IGeometricPosition>(
        (target) =>
        {
          // Unlike the other three frame steps, this one writes Position2, which step 6 copies
          // into a motion node's CartesianPosition.
          target.Position2 = target.Position.Position.Multiply(target.Position.Offset);
        });
    }
  }
}
