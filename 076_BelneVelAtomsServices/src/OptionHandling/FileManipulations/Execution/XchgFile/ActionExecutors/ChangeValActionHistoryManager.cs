/*
 * Records and reverses ChangeVal actions on a target file, so that a later undo can put back the
 * values they overwrote. HandleAction casts the action and routes it by ManipulateMode to install
 * or undo. Each of those takes an INI path when the target has an .ini extension and the action
 * names a section, and a plain text path otherwise. Both paths pass action content and file
 * content to the context's ChangeValueHistoryCreator and keep only the changed lines in
 * TargetFileChange.ReplacedValue. The text install path also stores the keys it newly inserts in
 * FileManipulationValue, and each path adds one cloned action to the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.FeatureFlags.FeatureFlagManagerComponent;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.ActionExecutors
{
   /// <summary>
   /// ChangeValueManager handles the installation and undo of ChangeVal-Actions
   /// </summary>
   public class ChangeValActionHistoryManager : IXchgFileActionHistoryManager
   {
      /// <summary>
      /// Decides, line by line, whether a value differs from the action's lines; GetChangedValues
      /// relies on it.
      /// </summary>
      private readonly IActionUtilities actionUtilities;

      /// <summary>
      /// Initializes a new instance of the <see cref="ChangeValActionHistoryManager"/> class.
      /// </summary>
      /// <param name="actionUtilities">ActionUtilities</param>
      public ChangeValActionHistoryManager(IActionUtilities actionUtilities)
      {
         this.actionUtilities = actionUtilities;
      }

      /// <summary>
      /// Determines whether this instance can handle the specified type.
      /// </summary>
      /// <param name="type">Type</param>
      /// <returns>CanHandleActionType</returns>
      public bool CanHandleActionType(XchgFileInputActionData.XchgInputActionType type)
      {
         // True only when the feature flag is on and the type is ChangeValue; with the flag off,
         // this handler accepts no action type.
         return FeatureFlagManager.IsFeatureActive(FeatureFlags.CRDB00067735_ChangeVal_FM) && type == XchgFileInputActionData.XchgInputActionType.ChangeValue;
      }

      /// <summary>
      /// Handles the action.
      /// </summary>
      /// <param name="dataContext">DataContext</param>
      /// <returns>ManipulatedActions and TargetFileChange</returns>
      public ActionExecutionResult HandleAction(IActionExecutionDataContext dataContext)
      {
         ActionExecutionResult result = new ActionExecutionResult { TargetFileChange = dataContext.TargetFileChange };
         // A direct cast, so an action of any other type throws InvalidCastException here.
         ChangeValXchgFileInputAction action = (ChangeValXchgFileInputAction)dataContext.Action;

         if (dataContext.ManipulateMode == ManipulateMode.Installation)
         {
            result = InstallAction(dataContext, action, result);
         }
         else if (dataContext.ManipulateMode == ManipulateMode.UndoFromHistory)
         {
            result = UndoAction(dataContext, action, result);
         }

         // Modes other than Installation and UndoFromHistory return a result that has only
         // TargetFileChange set.
         return result;
      }

      /// <summary>
      /// Reduces every non-empty line of both texts to its key, the trimmed text before the first
      /// '=' (or the whole line if it has none). It returns the keys present after execution but
      /// not before, joined with newlines; Except also drops duplicates. Example: before "a=1",
      /// "b=2" and after "a=5", "b=2", "c=3" gives "c", because a changed value keeps its key.
      /// </summary>
      private static string GetInsertedValues(string targetFileContent, ChangeValueExecutionResults changeValueExecutionResults)
      {
         IEnumerable<string> targetFileLines = targetFileContent.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(line => string.Join(string.Empty, line.ToCharArray().ToList().TakeWhile(c => c != '=')).Trim());
         IEnumerable<string> newTargetFileLines = changeValueExecutionResults.TargetFileContent.Where(line => !string.IsNullOrEmpty(line)).Select(line => string.Join(string.Empty, line.ToCharArray().ToList().TakeWhile(c => c != '=')).Trim());
         return string.Join(Environment.NewLine, newTargetFileLines.Except(targetFileLines));
      }

      /// <summary>
      /// Keeps the undo-content lines that HasValueChanged reports as changed against the action
      /// text, split into non-empty lines, and joins them with Environment.NewLine. An empty string
      /// means nothing changed.
      /// </summary>
      private string GetChangedValues(string actionToGetChangesFrom, ChangeValueExecutionResults changeValueExecutionResults)
      {
         List<string> undoFileLines = changeValueExecutionResults.UndoFileContent;
         List<string> actionFileLines = actionToGetChangesFrom.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
         IEnumerable<string> changedLines = undoFileLines.Where(line => actionUtilities.HasValueChanged(line, actionFileLines));

         return string.Join(Environment.NewLine, changedLines);
      }

      private ActionExecutionResult InstallAction(IActionExecutionDataContext dataContext, ChangeValXchgFileInputAction action, ActionExecutionResult result)
      {
         // The extension match is case-insensitive, so "X.INI" counts. An INI file without a
         // SectionName still takes the text path.
         bool isIniFile = string.Equals(System.IO.Path.GetExtension(dataContext.TargetFilePath).ToLowerInvariant(), ".ini", StringComparison.InvariantCultureIgnoreCase);
         bool hasSection = !string.IsNullOrEmpty(action.SectionName);
         if (isIniFile && hasSection)
         {
            result = InstallIniChangeValue(dataContext, action, result);
         }
         else
         {
            result = InstallTextChangeValue(dataContext, action, result);
         }
         return result;
      }

      private ActionExecutionResult InstallIniChangeValue(IActionExecutionDataContext dataContext, ChangeValXchgFileInputAction action, ActionExecutionResult result)
      {
         ChangeValXchgFileInputAction clonedAction = action.Clone<ChangeValXchgFileInputAction>();
         string oldHistoryValue = dataContext.TargetFileChange.ReplacedValue;
         string targetFileContent = string.Join(Environment.NewLine, dataContext.TargetFileContent);
         clonedAction.Content = action.Content;

         // Adjust ReplacedValues if a History Entry exists, because this says what has been replaced by the previous Execution of the same Action
         if (!string.IsNullOrEmpty(oldHistoryValue))
         {
            // The old history is applied with the action content as its target, and the resulting
            // TargetFileContent replaces the clone's content.
            ChangeValueExecutionResults oldHistoryChangeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(oldHistoryValue, clonedAction.Content, false);
            clonedAction.Content = string.Join(Environment.NewLine, oldHistoryChangeValueExecutionResults.TargetFileContent);
         }

         // The flag is true here and in both INI undo calls, but false throughout the text path.
         ChangeValueExecutionResults changeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(clonedAction.Content, targetFileContent, true);
         // Changes are measured against the caller's original action.Content, not against the
         // adjusted clone content.
         string changedValues = GetChangedValues(action.Content, changeValueExecutionResults);
         // Prefixes the section header: section "Main" with change "x=1" gives "[Main]", then
         // "x=1" on the next line. The header is written even when changedValues is empty.
         dataContext.TargetFileChange.ReplacedValue = $"[{clonedAction.SectionName}]{Environment.NewLine}{changedValues}";
         result.ManipulatedActions.Add(clonedAction);
         return result;
      }

      private ActionExecutionResult InstallTextChangeValue(IActionExecutionDataContext dataContext, ChangeValXchgFileInputAction action, ActionExecutionResult result)
      {
         ChangeValXchgFileInputAction clonedAction = action.Clone<ChangeValXchgFileInputAction>();
         string oldHistoryValue = dataContext.TargetFileChange.ReplacedValue;
         string targetFileContent = string.Join(Environment.NewLine, dataContext.TargetFileContent);
         clonedAction.Content = action.Content;

         // Adjust ReplacedValues if a History Entry exists, because this says what has been replaced by the previous Execution of the same Action
         if (!string.IsNullOrEmpty(oldHistoryValue))
         {
            ChangeValueExecutionResults oldHistoryChangeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(oldHistoryValue, clonedAction.Content, false);
            clonedAction.Content = string.Join(Environment.NewLine, oldHistoryChangeValueExecutionResults.TargetFileContent);
         }

         // Works like the INI install, but with the flag false and no section header.
         ChangeValueExecutionResults changeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(clonedAction.Content, targetFileContent, false);
         string changedValues = GetChangedValues(action.Content, changeValueExecutionResults);
         dataContext.TargetFileChange.ReplacedValue = changedValues;

         // Save the inserted Values in the targetFileChange
         string insertedValues = GetInsertedValues(targetFileContent, changeValueExecutionResults);
         // Holds bare keys, not key=value lines; the text undo matches on these keys to strip
         // them.
         dataContext.TargetFileChange.FileManipulationValue = insertedValues;

         result.ManipulatedActions.Add(clonedAction);
         return result;
      }

      /// <summary>
      /// Drops each history line whose key, the trimmed text before its first '=', is listed in
      /// fileManipulationValue, and returns the remaining lines unchanged. Bare LF in the list is
      /// first turned into CRLF, so it splits on Environment.NewLine where that is CRLF. Example:
      /// history "a=1", "c=3" with list "c" gives "a=1".
      /// </summary>
      private string RemoveInsertedValues(string newHistoryValue, string fileManipulationValue)
      {
         List<string> newHistoryValueLines = newHistoryValue.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
         List<string> insertedValues = Regex.Replace(fileManipulationValue, "(?<!\r)\n", "\r\n").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList();
         IEnumerable<Tuple<string, string>> lines = newHistoryValueLines
            .Select(line => new Tuple<string, string>(line, string.Join(string.Empty, line.ToCharArray().ToList().TakeWhile(c => c != '=')).Trim()))
            .Where(line => !insertedValues.Contains(line.Item2));

         return string.Join(Environment.NewLine, lines.Select(v => v.Item1));
      }

      private string RemoveInsertedValues(string newHistoryValue, IEnumerable<string> fileManipulationValue)
      {
         // Joins the keys with Environment.NewLine and reuses the string overload.
         return RemoveInsertedValues(newHistoryValue, string.Join(Environment.NewLine, fileManipulationValue));
      }

      private ActionExecutionResult UndoAction(IActionExecutionDataContext dataContext, ChangeValXchgFileInputAction action, ActionExecutionResult result)
      {
         // Uses the same INI-or-text routing as installation, so undo mirrors the path that
         // install took.
         bool isIniFile = string.Equals(System.IO.Path.GetExtension(dataContext.TargetFilePath).ToLowerInvariant(), ".ini", StringComparison.InvariantCultureIgnoreCase);
         bool hasSection = !string.IsNullOrEmpty(action.SectionName);
         if (isIniFile && hasSection)
         {
            result = UndoIniChangeValue(dataContext, action, result);
         }
         else
         {
            result = UndoTextChangeValue(dataContext, action, result);
         }
         return result;
      }

      private ActionExecutionResult UndoIniChangeValue(IActionExecutionDataContext dataContext, ChangeValXchgFileInputAction action, ActionExecutionResult result)
      {
         ChangeValXchgFileInputAction clonedAction = action.Clone<ChangeValXchgFileInputAction>();
         string oldHistory = dataContext.TargetFileChange.ReplacedValue;
         // Turns bare LF into CRLF so the later split on Environment.NewLine finds every line
         // where that is CRLF. Regex.Replace throws ArgumentNullException if ReplacedValue is
         // null.
         oldHistory = Regex.Replace(oldHistory, "(?<!\r)\n", "\r\n");
         string targetFileContent = string.Join(Environment.NewLine, dataContext.TargetFileContent);

         // 1. Check what changes have been made by the manipulation with the ChangeValueHistoryCreator
         // 2. Reverse the changes made
         ChangeValueExecutionResults newHistoryChangeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(action.Content, targetFileContent, true);
         // Empty when applying the action to the current file would change nothing.
         string newHistoryValue = GetChangedValues(action.Content, newHistoryChangeValueExecutionResults);
         if (!string.IsNullOrEmpty(newHistoryValue))
         {
            // Uses the stored history as the target of the current changes; the result becomes the
            // clone's content.
            ChangeValueExecutionResults oldHistoryChangeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(newHistoryValue, oldHistory, false);
            clonedAction.Content = string.Join(Environment.NewLine, oldHistoryChangeValueExecutionResults.TargetFileContent);

            // History lines ending in "=-" are reduced to their key, so "k=-" becomes "k". Replace
            // removes every "=-" in the line, not only the last one.
            List<string> removedValues = oldHistory.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList().Where(x => x.EndsWith("=-")).Select(x => x.Replace("=-", string.Empty)).ToList();
            // Each such key is first removed from the content, and the loop below then appends one
            // "key=-" line per such history line.
            clonedAction.Content = RemoveInsertedValues(clonedAction.Content, removedValues);

            // Check if any entries have been inserted which have not been in the original file. Those need to be added to the actioncontext
            foreach (string removedValue in removedValues)
            {
               clonedAction.Content = clonedAction.Content + Environment.NewLine + removedValue + "=-";
            }
         }
         else
         {
            // Nothing would change now, so the stored history itself is used as the content.
            clonedAction.Content = oldHistory;
         }

         // Computes what the clone would change in the current file; those changed lines become
         // the next history.
         ChangeValueExecutionResults changeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(clonedAction.Content, targetFileContent, true);
         string changedValues = GetChangedValues(action.Content, changeValueExecutionResults);
         if (!string.IsNullOrEmpty(changedValues))
         {
            dataContext.TargetFileChange.ReplacedValue = $"[{clonedAction.SectionName}]{Environment.NewLine}{changedValues}";
         }
         else
         {
            // An empty change set stores an empty string with no header, unlike the INI install.
            dataContext.TargetFileChange.ReplacedValue = string.Empty;
         }
         result.ManipulatedActions.Add(clonedAction);
         return result;
      }

      private ActionExecutionResult UndoTextChangeValue(IActionExecutionDataContext dataContext, ChangeValXchgFileInputAction action, ActionExecutionResult result)
      {
         ChangeValXchgFileInputAction clonedAction = action.Clone<ChangeValXchgFileInputAction>();
         string oldHistory = dataContext.TargetFileChange.ReplacedValue;
         string targetFileContent = string.Join(Environment.NewLine, dataContext.TargetFileContent);

         // 1. Check what changes have been made by the manipulation with the ChangeValueHistoryCreator
         // 2. Reverse the changes made
         ChangeValueExecutionResults newHistoryChangeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(action.Content, targetFileContent, false);
         string newHistoryValue = GetChangedValues(action.Content, newHistoryChangeValueExecutionResults);
         if (!string.IsNullOrEmpty(newHistoryValue))
         {
            // Uses the stored history as the target of the current changes, as the INI undo does,
            // but without the "=-" handling.
            ChangeValueExecutionResults oldHistoryChangeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(newHistoryValue, oldHistory, false);
            clonedAction.Content = string.Join(Environment.NewLine, oldHistoryChangeValueExecutionResults.TargetFileContent);
         }
         else
         {
            // Nothing would change now, so the stored history is used as is.
            clonedAction.Content = oldHistory;
         }

         ChangeValueExecutionResults changeValueExecutionResults = dataContext.ChangeValueHistoryCreator.GetChangeValueExecutionResults(clonedAction.Content, targetFileContent, false);
         string changedValues = GetChangedValues(action.Content, changeValueExecutionResults);

         // Remove the Values which have been inserted by the manipulation
         if (!string.IsNullOrEmpty(dataContext.TargetFileChange.FileManipulationValue))
         {
            // Keys that the install inserted are dropped, so the undo does not record them as
            // values to restore.
            changedValues = RemoveInsertedValues(changedValues, dataContext.TargetFileChange.FileManipulationValue);
         }

         // May be empty when every change was an inserted key.
         dataContext.TargetFileChange.ReplacedValue = changedValues;
         result.ManipulatedActions.Add(clonedAction);
         return result;
      }
   }
}
