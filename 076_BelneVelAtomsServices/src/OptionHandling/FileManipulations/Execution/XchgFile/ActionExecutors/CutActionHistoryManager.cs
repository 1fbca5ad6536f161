/*
 * Turns Cut actions into Replace actions and back, keeping the cut text in the history so that an
 * undo can restore it. On installation, the action itself becomes a Replace whose new content is
 * the removed marker, and every block found between its Starts and Ends is serialized, with its
 * marker, into FileManipulationValue. On undo, that value is deserialized, and each entry whose
 * marker is still in the file yields a new Replace action that writes the stored text back at the
 * marker. Missing bounds, no match, and empty or unreadable history are logged and set
 * DoNotExecute.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.ActionExecutors
{
   /// <summary>
   /// CutActionManager handles the installation and undo of Cut-Actions
   /// </summary>
   public class CutActionHistoryManager : IXchgFileActionHistoryManager
   {
      private readonly IActionUtilities actionUtilities;
      /// <summary>
      /// Supplies indexed markers when a cut finds more than one block.
      /// </summary>
      private readonly IActionMarkerCreator actionMarkerCreator;
      private readonly ILogger logger;

      /// <summary>
      /// Initializes a new instance of the <see cref="CutActionHistoryManager"/> class.
      /// </summary>
      /// <param name="actionUtilities">ActionUtilities</param>
      /// <param name="actionMarkerCreator">ActionMarkerCreator</param>
      /// <param name="logger">Logger</param>
      public CutActionHistoryManager(IActionUtilities actionUtilities, IActionMarkerCreator actionMarkerCreator, [NotNull] ILogger logger)
      {
         // Only the logger is null-checked; the other dependencies are stored as given.
         if (logger == null)
         {
            throw new System.ArgumentNullException(nameof(logger));
         }

         this.actionUtilities = actionUtilities;
         this.actionMarkerCreator = actionMarkerCreator;
         this.logger = logger;
      }

      /// <summary>
      /// Determines whether this instance can handle the specified type.
      /// </summary>
      /// <param name="type">Type</param>
      /// <returns>CanHandleActionType</returns>
      public bool CanHandleActionType(XchgFileInputActionData.XchgInputActionType type)
      {
         // Unlike the ChangeVal handler, Cut is not gated by a feature flag.
         return type == XchgFileInputActionData.XchgInputActionType.Cut;
      }

      /// <summary>
      /// Handles the action.
      /// </summary>
      /// <param name="dataContext">DataContext</param>
      /// <returns>ManipulatedActions and TargetFileChange</returns>
      public ActionExecutionResult HandleAction(IActionExecutionDataContext dataContext)
      {
         ActionExecutionResult result = new ActionExecutionResult();
         result.TargetFileChange = dataContext.TargetFileChange;
         // An as cast: an action of another type gives null here.
         IniFileXchgFileInputAction action = dataContext.Action as IniFileXchgFileInputAction;

         if (dataContext.ManipulateMode == ManipulateMode.Installation)
         {
            result = InstallAction(dataContext, action, result);
         }
         else if (dataContext.ManipulateMode == ManipulateMode.UndoFromHistory)
         {
            result = UndoAction(dataContext, action, result);
         }
         // Other modes return the result with only TargetFileChange set.
         return result;
      }

      private ActionExecutionResult InstallAction(IActionExecutionDataContext dataContext, IniFileXchgFileInputAction action, ActionExecutionResult result)
      {
         // Create the new Replace-Action based on the Cut-Action
         action.Type = XchgFileInputActionData.XchgInputActionType.Replace;
         // The context's action object is modified in place rather than cloned, and that same
         // object is added to the result.
         action.WhatFileContent = dataContext.ActionMarker.RemovedMarker;
         action.What = System.Guid.NewGuid().ToString();

         // Blocks between the start and end patterns in the current file; they are fetched before
         // the bounds check below.
         List<string> matches = actionUtilities.GetMultipleMatches(dataContext.TargetFileContent, action.Starts, action.Ends).ToList();

         // Missing Starts or Ends is a severe error recorded in FileManipulationErrors, while
         // finding no match is only logged at Error level.
         if (!action.Starts.Any() || !action.Ends.Any())
         {
            actionUtilities.TryLog(logger, MessageSeverity.Severe, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationStartEndNotFound.FormatInvariant(action.ActionName));
            result.DoNotExecute = true;
         }
         else if (matches.Count == 0)
         {
            actionUtilities.TryLog(logger, MessageSeverity.Error, "Found nothing to cut for action {0} in target file.", action.ActionName);
            result.DoNotExecute = true;
         }
         else
         {
            // The serialized list lets the undo restore each block at its own marker.
            result.TargetFileChange.FileManipulationValue = GetCutHistoryValues(matches, dataContext.ActionMarker);
            result.ManipulatedActions.Add(action);
         }

         return result;
      }

      private ActionExecutionResult UndoAction(IActionExecutionDataContext dataContext, IniFileXchgFileInputAction action, ActionExecutionResult result)
      {
         string fileManipulationValue = dataContext.TargetFileChange.FileManipulationValue;
         // An empty history means there is nothing cut to restore.
         if (string.IsNullOrEmpty(fileManipulationValue))
         {
            actionUtilities.TryLog(logger, MessageSeverity.Error, "Found nothing to restore for {0} in history", action.ActionName);
            result.DoNotExecute = true;
            return result;
         }

         List<CutHistoryValue> manipulatedValues = null;
         try
         {
            // A parse failure is logged and leaves the list null, which the next check then also
            // reports as corrupted.
            manipulatedValues = DataContractSerializerHelper.DeserializeFromString<List<CutHistoryValue>>(fileManipulationValue);
         }
         catch (System.Exception e)
         {
            actionUtilities.TryLog(logger, MessageSeverity.Severe, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationHistoryDeserializeError.FormatInvariant(action.ActionName, e.Message));
         }

         if (manipulatedValues == null)
         {
            actionUtilities.TryLog(logger, MessageSeverity.Severe, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationBlockToRecoverCorrupted);
            result.DoNotExecute = true;
            return result;
         }

         // Counts only restored entries, so action names stay 1, 2, 3 even when entries are
         // skipped.
         int manipulatedActionsIndex = 1;
         foreach (CutHistoryValue manipulatedValue in manipulatedValues)
         {
            List<string> marker = new List<string> { manipulatedValue.Marker };
            // The marker serves as both the start and the end pattern. If it is no longer in the
            // file, the entry is skipped with a warning and DoNotExecute stays unset.
            if (!actionUtilities.GetMultipleMatches(dataContext.TargetFileContent, marker, marker).Any())
            {
               actionUtilities.TryLog(logger, MessageSeverity.Warning, result.FileManipulationErrors, dataContext.TargetFilePath, dataContext.FileManipulationIdentifier, Resources.FileManipulationBlockToRecoverCorrupted);
               continue;
            }

            // Each restore gets its own Replace action, named after the parent action plus the
            // index, e.g. "CutX1".
            IniFileXchgFileInputAction insertAction = new IniFileXchgFileInputAction()
            {
               Type = XchgFileInputActionData.XchgInputActionType.Replace,
               ActionName = $"{dataContext.Action.ActionName}{manipulatedActionsIndex}"
            };

            insertAction.Starts.Add(manipulatedValue.Marker);
            insertAction.Ends.Add(manipulatedValue.Marker);
            // The stored cut text replaces the marker.
            insertAction.WhatFileContent = manipulatedValue.RemovedValue;

            // Prevent the replaced Value from being replace by a previously executed manipulation by making it a unique replace
            insertAction.What = System.Guid.NewGuid().ToString();
            result.ManipulatedActions.Add(insertAction);
            manipulatedActionsIndex++;
         }

         return result;
      }

      /// <summary>
      /// Builds one entry per match, holding the removed text and its marker, and serializes the
      /// list with DataContractSerializerHelper. A single match uses the plain RemovedMarker;
      /// several matches get markers from CreateIndexedActionMarker indexed from 1, so three
      /// matches use indexes 1, 2 and 3.
      /// </summary>
      private string GetCutHistoryValues(List<string> matches, ActionMarker actionMarker)
      {
         List<CutHistoryValue> historyValues = new List<CutHistoryValue>();
         int currentIndex = 1;
         bool addIndex = matches.Count > 1;
         foreach (string removedValue in matches)
         {
            CutHistoryValue manipulatedValue = new CutHistoryValue();
            manipulatedValue.RemovedValue = removedValue;
            ActionMarker marker = addIndex ? this.actionMarkerCreator.CreateIndexedActionMarker(actionMarker, currentIndex) : actionMarker;
            manipulatedValue.Marker = marker.RemovedMarker;
            historyValues.Add(manipulatedValue);
            currentIndex++;
         }

         return DataContractSerializerHelper.SerializeToString(historyValues);
      }
   }
}
