/*
 * Cleans up the tool and base references of device controllers. Repair on a cell passes each of
 * its controllers to Repair on a controller, which first checks whether repair applies, then
 * deletes orphaned index-0 flange frame and TCP references, and finally gives a remaining default
 * flange base reference a geometric frame. Deletion runs before the default repair, so the lookup
 * in RepairDefaultFrameReferences only sees references that survived cleanup.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.CoreUtil.Configuration;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.ViewModel;

// ReSharper disable once CheckNamespace
namespace BelneVel.ToolBaseManagement
{
   public class ToolBaseRepairShop
   {
      private readonly IOutputWindow logger;
      private readonly IToolBaseManagement toolBaseManagement;
      /// <summary>
      /// Resolved once in the constructor and used only to create the missing flange base frame.
      /// </summary>
      private readonly IAddGeometricFrameCommand addFrameCommand;

      public ToolBaseRepairShop([NotNull] IToolBaseManagement toolBaseManagement, [NotNull] IOutputWindow logger, [NotNull] ICommandProvider commandProvider)
      {
         this.toolBaseManagement = toolBaseManagement ?? throw new ArgumentNullException(nameof(toolBaseManagement));
         this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
         if (commandProvider == null)
         {
            throw new ArgumentNullException(nameof(commandProvider));
         }

         this.addFrameCommand = commandProvider.GetCommand<IAddGeometricFrameCommand>();
      }

      public void Repair([NotNull] ICell cell)
      {
         if (cell == null)
         {
            throw new ArgumentNullException(nameof(cell));
         }

         // Controllers are repaired one after another; an exception from one stops the remaining
         // ones.
         foreach (var deviceController in cell.DeviceControllers)
         {
            Repair(deviceController);
         }
      }

      public void Repair([NotNull] IDeviceController deviceController)
      {
         if (deviceController == null)
         {
            throw new ArgumentNullException(nameof(deviceController));
         }

         // Returns early without touching references when any gate in IsRepairRequired fails.
         if (!this.IsRepairRequired(deviceController))
         {
            return;
         }

         this.RemoveOrphanedFrameReferences(deviceController);
         this.RemoveOrphanedTcpReferences(deviceController);

         this.RepairDefaultFrameReferences(deviceController);
      }

      /// <summary>
      /// Checks the gates in order and returns false at the first that fails, logging the reason.
      /// Returns true only when the controller is current, import is not suppressed, and the
      /// version gate passes.
      /// </summary>
      private bool IsRepairRequired(IDeviceController deviceController)
      {
         if (deviceController.IsOutOfDate)
         {
            this.logger.Warning("Skipped tool base repair for controller {0} because it is OutOfDate", deviceController.DisplayName);
            return false;
         }

         if (AppSettings.Flag("SuppressToolBaseImport"))
         {
            this.logger.Info("Skipped tool base repair because import is suppressed.");
            return false;
         }

         // The version gate applies only when UseToolCodegeneration is off and a firmware version
         // is set. For example, with the flag off, firmware below 8.3.0 is skipped, while an empty
         // firmware string passes this gate.
         if (!AppSettings.Flag("UseToolCodegeneration")
             && !string.IsNullOrEmpty(deviceController.FirmwareVersion)
             && !ElementVersionCheck.HasAMinimalVersionOf(deviceController, "8.3.0", false))
         {
            this.logger.Info("Skipped tool base repair for controller {0} because controller has a version smaller then 8.3", deviceController.DisplayName);
            return false;
         }

         return true;
      }

      private void RemoveOrphanedFrameReferences(IDeviceController deviceController)
      {
         // A reference counts as orphaned only if all four filters hold: index 0, a name starting
         // with the prefix ignoring case, a zero frame and no customers. ToList collects the
         // matches before any Delete call, so deletions work on a fixed list.
         var orphanedReferences = this.toolBaseManagement.GetAllFrameReferences(deviceController)
                                      .Where(reference => reference.Index == 0)
                                      .Where(reference => reference.DisplayName.StartsWith("Flange Base Reference", StringComparison.InvariantCultureIgnoreCase))
                                      .Where(reference => reference.Frame == Frame.Zero)
                                      .Where(refernce => !refernce.GetCustomers().Any())
                                      .ToList();

         foreach (var reference in orphanedReferences)
         {
            this.toolBaseManagement.Delete(reference);

            this.logger.Info("Removed frame reference {0}, (ID {1})", reference.DisplayName, reference.Name);
         }
      }

      private void RemoveOrphanedTcpReferences(IDeviceController deviceController)
      {
         // Uses the same four filters as the frame cleanup, but with the "Flange Tcp" prefix on
         // TCP references.
         var orphanedReferences = this.toolBaseManagement.GetAllTcpReferences(deviceController)
                                      .Where(reference => reference.Index == 0)
                                      .Where(reference => reference.DisplayName.StartsWith("Flange Tcp", StringComparison.InvariantCultureIgnoreCase))
                                      .Where(reference => reference.Frame == Frame.Zero)
                                      .Where(refernce => !refernce.GetCustomers().Any())
                                      .ToList();

         foreach (var reference in orphanedReferences)
         {
            this.toolBaseManagement.Delete(reference);

            this.logger.Info("Removed TCP reference {0}, (ID {1})", reference.DisplayName, reference.Name);
         }
      }

      private void RepairDefaultFrameReferences(IDeviceController deviceController)
      {
         // Finds the index-0 flange base reference that has no geometric frame. SingleOrDefault
         // yields null when there is no match and throws when more than one reference matches.
         var defaultReference = this.toolBaseManagement.GetAllFrameReferences(deviceController)
                                    .Where(reference => reference.Index == 0)
                                    .Where(reference => reference.DisplayName.StartsWith("Flange Base Reference", StringComparison.InvariantCultureIgnoreCase))
                                    .Where(reference => reference.GeometricFrame == null)
                                    .ToList()
                                    .SingleOrDefault();

         if (defaultReference != null)
         {
            // Creates a "Flange Base" frame on the reference's physical object, with zero offsets
            // and 180 as its only nonzero component, and links it to the reference.
            defaultReference.GeometricFrame = this.addFrameCommand.Execute(defaultReference.PhysicalObject, "Flange Base", new Frame(0, 0, 0, 0f, 180f, 0));
         }
      }
   }
}
