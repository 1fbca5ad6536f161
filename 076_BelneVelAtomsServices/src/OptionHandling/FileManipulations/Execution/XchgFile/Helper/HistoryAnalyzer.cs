/*
 * Classifies the stored history of one action on a target file as Legacy, Missing, WellFormed or
 * Defect. GetHistoryState tests these in order: legacy values first, then an absent or empty
 * change entry, then a consistency check chosen by action type. The Insert and Replace checks
 * deserialize the stored value into history containers. The InsertSection check compares the first
 * INI section name of the stored value with that of the action content through IActionUtilities.
 * The Cut, CutSection and ChangeValue checks accept without looking at the context. Any other
 * action type counts as Defect.
 */
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Enums;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.CoreUtil.IO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper
{
    public class HistoryAnalyzer : IHistoryAnalyzer
    {
        private readonly IActionUtilities actionUtilities;

        public HistoryAnalyzer(IActionUtilities actionUtilities)
        {
            this.actionUtilities = actionUtilities;
        }

        public HistoryState GetHistoryState(IActionExecutionDataContext context,
            TargetFileChanges targetFileChanges, Version historySchemaVersion, bool historyExists)
        {
            // Legacy is only possible when no history exists. Then any changed value whose schema
            // version is empty or lower than historySchemaVersion makes it legacy. For example,
            // against 2.0, a value with "1.5" or "" gives Legacy, while "2.0" does not. A
            // malformed version string makes new Version throw. An empty ChangedValues gives
            // false.
            bool legacyHistory = !historyExists && targetFileChanges.ChangedValues.Any(x =>
                                     string.IsNullOrEmpty(x.HistorySchemaVersion) ||
                                     new Version(x.HistorySchemaVersion) < historySchemaVersion);
            if (legacyHistory)
            {
                return HistoryState.Legacy;
            }

            // Reaching this point guarantees that FileManipulationValue is non-empty for the
            // consistency checks below.
            if (context.TargetFileChange == null || string.IsNullOrEmpty(context.TargetFileChange.FileManipulationValue))
            {
                return HistoryState.Missing;
            }

            // The action marker is passed along, but only the Replace case receives it.
            bool isConsistent = CheckConsistency(context.Action.Type, context, context.ActionMarker);
            
            return isConsistent ? HistoryState.WellFormed : HistoryState.Defect;
        }

        private static List<BaseHistoryContainer> GetInsertHistoryValues(ChangedValuePair history)
        {
            // An empty value yields an empty list rather than null. A deserialization error is not
            // caught here and propagates to the caller.
            if (string.IsNullOrEmpty(history.FileManipulationValue))
                return new List<BaseHistoryContainer>();

            return DataContractSerializerHelper.DeserializeFromString<List<BaseHistoryContainer>>(history.FileManipulationValue);
        }

        private bool CheckConsistency(XchgInputActionType actionType, IActionExecutionDataContext context, ActionMarker actionMarker)
        {
            var isConsistent = false;

            // Action types without a case here (for example Save, Extract or None) leave
            // isConsistent false, which GetHistoryState reports as Defect.
            switch (actionType)
            {
                case XchgInputActionType.Cut:
                    isConsistent = CheckCutConsistency(context);
                    break;

                case XchgInputActionType.CutSection:
                    isConsistent = CheckCutSectionConsistency(context);
                    break;

                case XchgInputActionType.Insert:
                    isConsistent = CheckInsertConsistency(context);
                    break;

                case XchgInputActionType.InsertSection:
                    isConsistent = CheckInsertSectionConsistency(context);
                    break;

                case XchgInputActionType.Replace:
                    isConsistent = CheckReplaceConsistency(context, actionMarker);
                    break;

                case XchgInputActionType.ChangeValue:
                    isConsistent = CheckChangeValConsistency(context);
                    break;
            }

            return isConsistent;
        }

        /// <summary>
        /// This check, like those for CutSection and ChangeValue, reports consistent without
        /// examining the context.
        /// </summary>
        private bool CheckCutConsistency(IActionExecutionDataContext context)
        {
            return true;
        }

        private bool CheckCutSectionConsistency(IActionExecutionDataContext context)
        {
            return true;
        }

        private bool CheckInsertConsistency(IActionExecutionDataContext context)
        {
            var commentLinesHistoryItems = GetInsertHistoryValues(context.TargetFileChange);

            // Only a null result from the deserializer fails this check. An empty list passes.
            if (commentLinesHistoryItems == null)
                return false;

            return true;
        }

        private bool CheckInsertSectionConsistency(IActionExecutionDataContext context)
        {
            IniFileXchgFileInputAction iniFileXchgFileInputAction = context.Action as IniFileXchgFileInputAction;

            // An InsertSection action that is not an INI action is reported as inconsistent.
            if (iniFileXchgFileInputAction == null)
                return false;

            // Only the first section name on each side is compared, without regard to case, so
            // "Main" and "MAIN" match. An empty or missing target section name fails.
            string targetSectionName = actionUtilities.GetIniSectionNames(context.TargetFileChange.FileManipulationValue).FirstOrDefault();
            string actionSectionName = actionUtilities.GetIniSectionNames(iniFileXchgFileInputAction.WhatFileContent).FirstOrDefault();

            return !string.IsNullOrEmpty(targetSectionName) && targetSectionName.Equals(actionSectionName, StringComparison.InvariantCultureIgnoreCase);
        }

        private bool CheckReplaceConsistency(IActionExecutionDataContext context, ActionMarker actionMarker)
        {
            // Uses the same test as Insert: the stored value must deserialize to a non-null list.
            var commentLinesHistoryItems = GetInsertHistoryValues(context.TargetFileChange);

            if (commentLinesHistoryItems == null)
                return false;

            return true;
        }

        private bool CheckChangeValConsistency(IActionExecutionDataContext context)
        {
            return true;
        }
    }
}
