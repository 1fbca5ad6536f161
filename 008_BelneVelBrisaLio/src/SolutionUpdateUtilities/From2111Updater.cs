/*
 * Renames the FDT output signals that carry PROFINET diagnostic bits when a solution is updated.
 * For each PROFINET IO communication DTM, UpdateFdtProject reads the bus-error,
 * maintenance-request and maintenance-demand indices through reflection, adds one to each and
 * writes them back. For every enabled bit it also records an old/new name pair in fdtSignals.
 * ProcessSignals then reads that list in two places: inside a transaction it rewrites the
 * "OriginalSignal" property of matching signals under the "@FDT" group, and it rewrites the
 * exported connection XML. The pairs take effect only if UpdateFdtProject has filled the list
 * before ProcessSignals runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Syritia.Fdt.Container;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.ProConOsEditor;

namespace BelneVel.BrisaLio.SolutionUpdateUtilities
{
   public class From2111Updater : SolutionUpdaterBase
   {
      #region Private Types

      /// <summary>
      /// One rename for a single diagnostic output. Both full names use the form "channel/name",
      /// which is how signal system names are matched in the store and in the XML.
      /// </summary>
      private class FdtSignal
      {
         #region Public Properties

         public string ChannelPath { get; set; }

         public string NewSignalFullName => string.Format("{0}/{1}", ChannelPath, NewSignalName);
         public string NewSignalName { get; set; }

         public string OldSignalFullName => string.Format("{0}/{1}", ChannelPath, OldSignalName);
         public string OldSignalName { get; set; }

         #endregion
      }

      #endregion

      #region Private Fields

      /// <summary>
      /// Names of the diagnostic bits that NewSignalName adds to the signal's display name, in this
      /// order.
      /// </summary>
      private const string diagnosticBusErrorBitName = "ErrorBit";
      private const string diagnosticMaintenanceDemandBitName = "Maint_Demand";
      private const string diagnosticMaintenanceRequestBitName = "Maint_Request";
      private const string enableBusErrorBitPropertyName = "EnableBusErrorBit";
      private const string enableMaintenanceDemandBitPropertyName = "EnableMaintenanceDemandBit";
      private const string enableMaintenanceRequestBitPropertyName = "EnableMaintenanceRequestBit";
      /// <summary>
      /// Only connection ends whose SignalProviderSystemName equals this value (ignoring case) are
      /// renamed by ReplaceSignal.
      /// </summary>
      private const string fdtSignalAdapterName = "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";
      /// <summary>
      /// Names of the DTM object properties that are read and written through reflection in
      /// UpgradeProfinetDiagnosticBits.
      /// </summary>
      private const string indexBusErrorPropertyName = "IndexBusError";
      private const string indexMaintenanceDemandPropertyName = "IndexMaintenanceDemand";
      private const string indexMaintenanceRequestPropertyName = "IndexMaintenanceRequest";

      /// <summary>
      /// Filled by UpgradeProfinetDiagnosticBits, which adds up to three entries per DTM, and read
      /// by ProcessSignals and ReplaceSignal.
      /// </summary>
      private List<FdtSignal> fdtSignals = new List<FdtSignal>();

      #endregion

      #region Protected Methods

      protected override void ProcessSignals(IDeviceController oldController, IDeviceController newController, XElement oldConnections, XElement newConnections, XElement oldGroups, XElement newGroups, XElement oldSplits, XElement newSplits)
      {
         // Without an "@FDT" group the method returns here, so UpdateConnections is skipped as
         // well and the connection XML is left unchanged.
         if (!((IDomainObjectList)newController.SignalGroups).Contains("@FDT"))
            return;

         // The returned flag shows whether this call opened the transaction. It is passed to both
         // commit and rollback.
         var transactionWasCreated = HelperStore.CurrentTransactionDomain.StartTransactionIf("UpdateSignals");
         try
         {
            var tmp = newController.SignalGroups["@FDT"];
            foreach (var fdtSignal in fdtSignals)
            {
               // A pair whose channel has no matching group is skipped without error.
               var signalsGroup = FindSignalsGroupBySystemTag(tmp, fdtSignal.ChannelPath);
               if (signalsGroup != null)
               {
                  var oldKey = fdtSignal.OldSignalFullName.ToLowerInvariant();
                  foreach (var signal in signalsGroup.Signals)
                  {
                     // The comparison is case-insensitive because both sides are lowercased with
                     // the invariant culture. Only the first matching signal in the group is
                     // rewritten for each pair.
                     if (AtomsServices.GetPropertyValue<string>(signal, "OriginalSignal").ToLowerInvariant().Equals(oldKey))
                     {
                        AtomsServices.CreateProperty(signal, "OriginalSignal", fdtSignal.NewSignalFullName);
                        break;
                     }
                  }
               }
            }

            HelperStore.CurrentTransactionDomain.CommitTransaction(transactionWasCreated);
         }
         catch (Exception)
         {
            // The transaction is rolled back and the exception is rethrown, so UpdateConnections
            // does not run after a failure.
            HelperStore.CurrentTransactionDomain.RollbackTransaction(transactionWasCreated);
            throw;
         }

         // Runs after the commit and outside the transaction, because it only edits XML elements.
         UpdateConnections(oldConnections, newConnections);
      }

      /// <summary>
      /// Runs the base update first, then lets the ProConOS editor view model update its project
      /// for the resulting controller. The view model is disposed straight afterwards.
      /// </summary>
      protected override IDeviceController UpdateDeviceController(IDeviceController deviceController)
      {
         var result = base.UpdateDeviceController(deviceController);
         using (var viewModel = new ProConOsEditorViewModel(HelperStore, result))
         {
            viewModel.UpdateProject();
         }

         return result;
      }

      protected override void UpdateFdtProject(IProject fdtProject, IDeviceController newController)
      {
         // Only DTMs that have a single communication channel of type "PROFINET IO" are processed.
         var dtmProxies = fdtProject.GetDtmsWithSingleCommunicationChannel("PROFINET IO", true);
         foreach (var communicationDtm in dtmProxies)
         {
            UpgradeProfinetDiagnosticBits(communicationDtm);
         }
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// Searches depth-first through the child groups, ignoring case, and returns the first group
      /// whose "SystemTag" equals systemTag. The group passed in is never tested itself. Returns
      /// null if nothing matches.
      /// </summary>
      private ISignalsGroup FindSignalsGroupBySystemTag(ISignalsGroup signalsGroup, string systemTag)
      {
         foreach (var group in signalsGroup.SignalGroups)
         {
            var systemTagValue = AtomsServices.GetPropertyValue<string>(group, "SystemTag");
            if (systemTag.Equals(systemTagValue, StringComparison.OrdinalIgnoreCase))
            {
               return group;
            }
            else
            {
               var result = FindSignalsGroupBySystemTag(group, systemTag);
               if (result != null)
                  return result;
            }
         }
         return null;
      }

      /// <summary>
      /// Reads a public property by name through reflection. Any exception thrown inside the try is
      /// logged, and the method then returns null.
      /// </summary>
      private object GetProperty(object instance, string name)
      {
         var propertyInfo = instance.GetType().GetProperty(name);
         try
         {
            return propertyInfo.GetValue(instance, null);
         }
         catch (Exception exception)
         {
            Logger.WriteException(exception);
         }
         return null;
      }

      /// <summary>
      /// Builds the new display name for the output at index. Each enabled bit whose index equals
      /// index adds its name. For example, with index 4, bus error at 4 and maintenance request at
      /// 4, the result is "02:01:0004 Output (ErrorBit, Maint_Request)". With no matching bit it is
      /// "02:01:0004 Output".
      /// </summary>
      private string NewSignalName(ushort index, bool enableBusErrorBit, ushort indexBusError, bool enableMaintenanceRequestBit, ushort indexMaintenanceRequest, bool enableMaintenanceDemandBit, ushort indexMaintenanceDemand)
      {
         var extensions = string.Empty;
         if (enableBusErrorBit && (indexBusError == index))
            extensions += string.Format("{0}, ", diagnosticBusErrorBitName);
         if (enableMaintenanceRequestBit && (indexMaintenanceRequest == index))
            extensions += string.Format("{0}, ", diagnosticMaintenanceRequestBitName);
         if (enableMaintenanceDemandBit && (indexMaintenanceDemand == index))
            extensions += string.Format("{0}, ", diagnosticMaintenanceDemandBitName);

         // Removes the trailing ", " left by the last appended name and wraps the list in
         // parentheses after a leading space.
         if (extensions != string.Empty)
            extensions = string.Format(" ({0})", extensions.Substring(0, extensions.Length - 2));

         // The index is zero-padded to four digits, so 12 becomes "0012".
         return string.Format("02:01:{0:0000} Output{1}", index, extensions);
      }

      /// <summary>
      /// Gives the same name as NewSignalName without the suffix, so the old name is the prefix of
      /// the new one.
      /// </summary>
      private string OldSignalName(ushort index)
      {
         return string.Format("02:01:{0:0000} Output", index);
      }

      /// <summary>
      /// Renames a single connection end in place. The end's system name must equal a pair's old
      /// full name, ignoring case. Only the first matching pair is applied.
      /// </summary>
      private void ReplaceSignal(List<FdtSignal> fdtSignals, XElement signal)
      {
         var providerName = signal.Attribute("SignalProviderSystemName").Value;
         if (string.Compare(fdtSignalAdapterName, providerName, true) != 0)
            return;

         var signalName = signal.Attribute("SignalSystemName");
         var key = signalName.Value.ToLowerInvariant();

         foreach (var fdtSignal in fdtSignals)
         {
            if (fdtSignal.OldSignalFullName.ToLowerInvariant().Equals(key))
            {
               signalName.Value = fdtSignal.NewSignalFullName;

               var displayName = signal.Attribute("DisplayName");
               var oldName = displayName.Value;
               displayName.Value = fdtSignal.NewSignalName;

               var displayPath = signal.Attribute("DisplayPath");
               var path = displayPath.Value;
               // Assumes DisplayPath ends with the old display name and replaces that tail. For
               // example, "A/B/02:01:0004 Output" becomes "A/B/02:01:0004 Output (ErrorBit)".
               path = string.Format("{0}{1}", path.Substring(0, path.Length - oldName.Length), fdtSignal.NewSignalName);

               displayPath.Value = path;
               break;
            }
         }
      }

      /// <summary>
      /// Writes a public property by name through reflection. Exceptions are logged and not
      /// rethrown, so the update goes on.
      /// </summary>
      private void SetProperty(object instance, string name, object value)
      {
         var propertyInfo = instance.GetType().GetProperty(name);
         try
         {
            propertyInfo.SetValue(instance, value, null);
         }
         catch (Exception exception)
         {
            Logger.WriteException(exception);
         }
      }

      private void UpdateConnections(XElement oldConnections, XElement newConnections)
      {
         foreach (var connection in newConnections.Elements("Connection"))
         {
            // Both ends of every connection are checked, because either end can be an FDT signal.
            ReplaceSignal(fdtSignals, connection.Element("Signal1"));
            ReplaceSignal(fdtSignals, connection.Element("Signal2"));
         }

         // Clears all child nodes and attributes of the old connections element once the new
         // connections have been renamed.
         oldConnections.RemoveAll();
      }

      /// <summary>
      /// Shifts this DTM's three diagnostic indices up by one and records the signal renames that
      /// follow from them. If initialization fails or there is no instance, it logs an error and
      /// records nothing.
      /// </summary>
      private void UpgradeProfinetDiagnosticBits(IDtmProxy communicationDtm)
      {
         var isInitialized = FdtContainer.EnsureIsInitialized(communicationDtm);
         if (!isInitialized)
         {
            Logger.WriteError("Failed to initializie " + communicationDtm.OriginalName);
            return;
         }

         var communicationDtmInstance = communicationDtm.EncapsulatedObject;
         if (communicationDtmInstance == null)
         {
            Logger.WriteError("No instance for " + communicationDtm.Name);
            return;
         }

         var indexBusError = (ushort)GetProperty(communicationDtmInstance, indexBusErrorPropertyName);
         // The pre-increment stores the raised value in the local as well. The old and new names
         // built below therefore both use the new index; for example, 3 becomes 4 and gives
         // "02:01:0004 Output" and "02:01:0004 Output (ErrorBit)".
         SetProperty(communicationDtmInstance, indexBusErrorPropertyName, ++indexBusError);

         var indexMaintenanceRequest = (ushort)GetProperty(communicationDtmInstance, indexMaintenanceRequestPropertyName);
         SetProperty(communicationDtmInstance, indexMaintenanceRequestPropertyName, ++indexMaintenanceRequest);

         var indexMaintenanceDemand = (ushort)GetProperty(communicationDtmInstance, indexMaintenanceDemandPropertyName);
         SetProperty(communicationDtmInstance, indexMaintenanceDemandPropertyName, ++indexMaintenanceDemand);

         // The enable flags are read after all three indices are updated. NewSignalName gets the
         // full set, so outputs that share an index list every enabled bit on them.
         var enableBusErrorBit = (bool)GetProperty(communicationDtmInstance, enableBusErrorBitPropertyName);
         var enableMaintenanceRequestBit = (bool)GetProperty(communicationDtmInstance, enableMaintenanceRequestBitPropertyName);
         var enableMaintenanceDemandBit = (bool)GetProperty(communicationDtmInstance, enableMaintenanceDemandBitPropertyName);

         var channellPath = communicationDtm.SystemTag;
         // One entry is added for each enabled bit. If two enabled bits share an index, two
         // entries with the same names are added.
         if (enableBusErrorBit)
         {
            fdtSignals.Add(
               new FdtSignal
               {
                  ChannelPath = channellPath,
                  OldSignalName = OldSignalName(indexBusError),
                  NewSignalName = NewSignalName(indexBusError, enableBusErrorBit, indexBusError, enableMaintenanceRequestBit, indexMaintenanceRequest, enableMaintenanceDemandBit, indexMaintenanceDemand)
               });
         }
         if (enableMaintenanceRequestBit)
         {
            fdtSignals.Add(
               new FdtSignal
               {
                  ChannelPath = channellPath,
                  OldSignalName = OldSignalName(indexMaintenanceRequest),
                  NewSignalName = NewSignalName(indexMaintenanceRequest, enableBusErrorBit, indexBusError, enableMaintenanceRequestBit, indexMaintenanceRequest, enableMaintenanceDemandBit, indexMaintenanceDemand)
               });
         }
         if (enableMaintenanceDemandBit)
         {
            fdtSignals.Add(
               new FdtSignal
               {
                  ChannelPath = channellPath,
                  OldSignalName = OldSignalName(indexMaintenanceDemand),
                  NewSignalName = NewSignalName(indexMaintenanceDemand, enableBusErrorBit, indexBusError, enableMaintenanceRequestBit, indexMaintenanceRequest, enableMaintenanceDemandBit, indexMaintenanceDemand)
               });
         }
      }

      #endregion
   }
}
