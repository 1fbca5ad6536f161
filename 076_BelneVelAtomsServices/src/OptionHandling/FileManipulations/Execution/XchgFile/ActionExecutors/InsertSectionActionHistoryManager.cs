/*
 * Handles InsertSection actions, which add whole ini-style sections found by a [HEADER] line or by
 * a Property=Value identifier. On installation it checks the What content, warns about a missing
 * header or a section already present, and puts stored history text in place of the What content
 * when there is any. On undo it locates the section in the target file, stores its current text as
 * history, and replaces the context's action with a CutSection action for it. HandleAction adds
 * context.Action after the mode handler runs, so after a completed undo the queued action is that
 * CutSection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.ActionExecutors
{
    /// <summary>
    /// Diese Section-Variante wurde für .ini-Dateien erstellt, da FrameSwitch.ini keine .fold- oder .endfold-Kommentare aufweist. Der verwendete Ansatz ist aber generisch und funktioniert auch für .inf- und .src-Dateien. Die Maßgabe für das Finden von .ini-Sektionen erfolgt
    /// anhand von dem [HEADER] und dem Identifier, welcher separat in der Action hinterlegt ist.
    /// </summary>
    public class InsertSectionActionHistoryManager : IXchgFileActionHistoryManager
    {
        private readonly IActionUtilities actionUtilities;
        private readonly ILogger logger;

        public InsertSectionActionHistoryManager([NotNull] IActionUtilities actionUtilities, [NotNull] ILogger logger)
        {
            if (actionUtilities == null)
                throw new ArgumentNullException("actionUtilities");
            if (logger == null)
                throw new ArgumentNullException("logger");

            this.actionUtilities = actionUtilities;
            this.logger = logger;
        }

        public bool CanHandleActionType(XchgInputActionType type)
        {
            return type == XchgInputActionType.InsertSection;
        }

        /// <summary>
        /// The action is added in every mode, including the default case and after an error return
        /// in Install or Uninstall.
        /// </summary>
        public ActionExecutionResult HandleAction(IActionExecutionDataContext dataContext)
        {
            var result = new ActionExecutionResult();
            result.TargetFileChange = dataContext.TargetFileChange;

            switch (dataContext.ManipulateMode)
            {
                case ManipulateMode.Installation:
                    this.Install(dataContext, result);
                    break;
                case ManipulateMode.UndoFromHistory:
                    this.Uninstall(dataContext, result);
                    break;
                default:
                    break;
            }

            result.ManipulatedActions.Add(dataContext.Action);

            return result;
        }

        /// <summary>
        /// A null Section is matched as empty and fails, which sends Uninstall down the header
        /// path. For example, "Name=Foo" gives prop "Name" and value "Foo", because prop cannot
        /// contain '=' and value runs to the end of the line; "[Paths]" does not match.
        /// </summary>
        private static Match GetSectionIdentifierMatch(string content)
        {
            return Regex.Match((content ?? string.Empty), @"(?<prop>[^=]*)=(?<value>.*)");
        }

        /// <summary>
        /// The CutSection action carries only the section name or identifier, with no What content.
        /// </summary>
        private static IniFileXchgFileInputAction InvertInsertToCut(string actionName, string sectionHeader)
        {
            var inverseCut = new IniFileXchgFileInputAction
            {
                ActionName = actionName,
                Type = XchgInputActionType.CutSection,
                Section = sectionHeader,
            };

            return inverseCut;
        }

        /// <summary>
        /// Without Multiline, ^ anchors at the start of the text; \s* allows leading blank lines,
        /// and the brackets must sit on one line.
        /// </summary>
        private static bool WhatFileStartsWithHeader(string content)
        {
            return Regex.IsMatch(content, @"^\s*\[.*\]");
        }

        private void Install(IActionExecutionDataContext context, IActionExecutionResult result)
        {
            var action = context.Action as IniFileXchgFileInputAction;
            if (action == null)
                return;

            // Empty What content is logged and nothing else happens here, yet HandleAction still
            // queues the action as it is.
            if (string.IsNullOrEmpty(action.WhatFileContent))
            {
                var severity = !context.Action.ErrorsAsWarnings.HasValue || !context.Action.ErrorsAsWarnings.Value ? MessageSeverity.Error : MessageSeverity.Warning;
                this.actionUtilities.TryLog(this.logger, severity, result.FileManipulationErrors, context.TargetFilePath, context.FileManipulationIdentifier, Resources.FileManipulationWhatFileEmpty.FormatInvariant(action.What, context.Action.ActionName));
                return;
            }

            // A missing header is only a warning; installation continues.
            if (!WhatFileStartsWithHeader(action.WhatFileContent))
            {
                this.actionUtilities.TryLog(this.logger, MessageSeverity.Warning, Resources.FileManipulationInsertSectionNoValidHeader, action.What);
            }

            if (this.actionUtilities.IniFileContainsSection(context))
            {
                // An empty Section means the duplicate was found by header, otherwise by
                // identifier, and the warning text is chosen to match.
                var message = string.IsNullOrEmpty(action.Section) ? Resources.FileManipulationInsertSectionDoubleHeader : Resources.FileManipulationInsertSectionDoubleIdentifier;
                this.actionUtilities.TryLog(this.logger, MessageSeverity.Warning, message, Path.GetFileName(action.What), context.TargetFilePath, context.FileManipulationIdentifier);
            }

            var historyValues = context.TargetFileChange;
            // With no stored history the action keeps its own What content; otherwise the stored
            // text replaces it and What becomes a new GUID.
            if (historyValues.FileManipulationValue == null)
                return;

            action.What = Guid.NewGuid().ToString();
            action.WhatFileContent = historyValues.FileManipulationValue;
        }

        private void Uninstall(IActionExecutionDataContext context, IActionExecutionResult result)
        {
            var action = context.Action as IniFileXchgFileInputAction;
            if (action == null)
                return;

            // Lines are joined into one string for the section lookup helpers, while the counts
            // below scan the line list.
            var fileContent = string.Join(Environment.NewLine, context.TargetFileContent.ToArray());

            string historyValue = null, sectionName = null;
            // A Section in Property=Value form selects the identifier path; any other value
            // selects the header path.
            var match = GetSectionIdentifierMatch(action.Section);
            if (match.Success)
            {
                // Undo bei Insert in Section (Identifier des Containers in Property=Value String)
                var identifier = match.Groups["prop"].Value + "=" + match.Groups["value"].Value;
                // Lines are compared trimmed and case-insensitively under the current culture, so
                // "Name=Foo" also counts "  name=foo ".
                var foundIdentifierCount = context.TargetFileContent.Count(line => line.Trim().Equals(identifier.Trim(), StringComparison.CurrentCultureIgnoreCase));
                if (foundIdentifierCount == 0)
                {
                    actionUtilities.TryLog(logger, MessageSeverity.Warning, Resources.FileManipulationInsertSectionUndoImpossibleIdentifierNotFound, context.FileManipulationIdentifier, context.TargetFilePath);
                    // Damit wird im Aktionscontainer die Section auf den Identifier gesetzt, dann kann man hier im DropDown den 'What' aus dem TargetPath auswählen
                    sectionName = identifier;
                }
                else if (foundIdentifierCount > 1)
                {
                    // Several matches stop the undo before history or the action is changed, so
                    // HandleAction queues the original action.
                    this.actionUtilities.TryLog(this.logger, MessageSeverity.Error, result.FileManipulationErrors, context.TargetFilePath, context.FileManipulationIdentifier, Resources.FileManipulationInsertSectionUndoImpossibleMultipleIdentifier, context.FileManipulationIdentifier, context.TargetFilePath);
                    return;
                }
                else
                {
                    // With exactly one match, the section holding that property and value becomes
                    // history, and its first section name becomes the Cut target.
                    historyValue = this.actionUtilities.GetIniSectionByValue(fileContent, match.Groups["prop"].Value, match.Groups["value"].Value);
                    sectionName = this.actionUtilities.GetIniSectionNames(historyValue).FirstOrDefault();
                }
            }
            else
            {
                // Undo bei Insert in Section in bestehender Section (Section bereits vorhanden)
                sectionName = this.actionUtilities.GetIniSectionNames(action.WhatFileContent).FirstOrDefault();
                // With no header in the What content, historyValue stays null, so the next check
                // also warns and the section name is empty.
                if (string.IsNullOrEmpty(sectionName))
                {
                    this.actionUtilities.TryLog(this.logger, MessageSeverity.Warning, Resources.FileManipulationWhatFileEmpty, action.What, context.Action.ActionName);
                }
                else
                {
                    historyValue = this.actionUtilities.GetIniSectionByHeader(fileContent, sectionName);
                }

                if (string.IsNullOrEmpty(historyValue))
                {
                    this.actionUtilities.TryLog(this.logger, MessageSeverity.Warning, Resources.FileManipulationInsertSectionUndoImpossibleNoSectionUnderHeader, context.FileManipulationIdentifier, context.TargetFilePath, sectionName);
                }
                else
                {
                    // Counts lines equal to "[name]" after trimming, ignoring case; for example,
                    // sectionName "Paths" matches " [paths] ".
                    var foundSectionCount = context.TargetFileContent.Count(line => line.Trim().Equals(string.Format("[{0}]", sectionName.Trim()), StringComparison.CurrentCultureIgnoreCase));
                    // No header found is only a warning and the undo proceeds; more than one stops
                    // it before anything is changed.
                    if (foundSectionCount == 0)
                    {
                        this.actionUtilities.TryLog(this.logger, MessageSeverity.Warning, Resources.FileManipulationInsertSectionUndoImpossibleSectionHeaderNotFound, context.FileManipulationIdentifier, context.TargetFilePath);
                    }
                    if (foundSectionCount > 1)
                    {
                        this.actionUtilities.TryLog(this.logger, MessageSeverity.Error, result.FileManipulationErrors, context.TargetFilePath, context.FileManipulationIdentifier, Resources.FileManipulationInsertSectionUndoImpossibleMutlipleSectionHeader, context.FileManipulationIdentifier, context.TargetFilePath);
                        return;
                    }
                }
            }

            // History is overwritten even when null, for example when the identifier was not found
            // in the file.
            context.TargetFileChange.FileManipulationValue = historyValue;
            context.Action = InvertInsertToCut(context.Action.ActionName, sectionName);
        }
    }
}
