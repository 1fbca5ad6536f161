/*
 * Chooses how legacy history entries are turned into a history container, based on the manipulate
 * mode and the action type. In Installation mode, Cut gets a new empty LegacyHistoryContainer,
 * while Insert/Replace, InsertSection and ChangeValue are built by the injected provider. In
 * UndoFromHistory mode, Cut, Insert, Replace, InsertSection and ChangeValue each map to a provider
 * method. Listed types that have no upgrade, and every other mode, end in an
 * InvalidOperationException that names the action type. An action type not named in a switch
 * throws ArgumentOutOfRangeException.
 */
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using System;
using System.Collections.Generic;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper
{
    public class LegacyHistoryHandler : ILegacyHistoryHandler
    {
        public LegacyHistoryHandler(ILegacyHistoryContainerProvider legacyHistoryContainerProvider)
        {
            this.legacyHistoryContainerProvider = legacyHistoryContainerProvider;
        }

        public ILegacyHistoryContainer GetLegacyHistoryContainer(IActionExecutionDataContext actionExecutionDataContext,
            FileManipulationActionExecutionResult result, IList<ChangedValuePair> legacyHistoryEntries)
        {
            // Switching on the boolean splits Installation from all other modes. The false branch
            // then checks for UndoFromHistory itself.
            switch (actionExecutionDataContext.ManipulateMode == ManipulateMode.Installation)
            {
                case true:
                    switch (actionExecutionDataContext.Action.Type)
                    {
                        case XchgInputActionType.None:
                        case XchgInputActionType.Save:
                        case XchgInputActionType.Extract:
                        case XchgInputActionType.CutSection:
                        case XchgInputActionType.ChangeLine:
                        case XchgInputActionType.ReplaceWord:
                            // These types leave the inner switch. The break after it leads to the
                            // InvalidOperationException at the end of the method.
                            break;
                        case XchgInputActionType.Cut:
                            // At installation, a Cut gets a fresh container directly. Neither the
                            // provider nor the legacy entries are used.
                            return new LegacyHistoryContainer();

                        case XchgInputActionType.Insert:
                        case XchgInputActionType.Replace:
                            // Insert and Replace share one installation builder, which is the only
                            // installation builder that also receives the execution result.
                            return legacyHistoryContainerProvider.GetInsertReplaceInstallationContainer(actionExecutionDataContext, result, legacyHistoryEntries);

                        case XchgInputActionType.InsertSection:
                            // InsertSection uses the same provider method at installation and at
                            // undo.
                            return legacyHistoryContainerProvider.GetInsertSectionContainer(actionExecutionDataContext, legacyHistoryEntries);

                        case XchgInputActionType.ChangeValue:
                            return legacyHistoryContainerProvider.GetChangeValueContainer(legacyHistoryEntries);

                        default:
                            // Catches enum values that are not named in this switch, as opposed to
                            // the named types without an upgrade, which reach the message below.
                            throw new ArgumentOutOfRangeException();
                    }
                    break;

                case false:
                    // Modes other than Installation and UndoFromHistory skip straight to the
                    // InvalidOperationException.
                    if (actionExecutionDataContext.ManipulateMode == ManipulateMode.UndoFromHistory)
                    {
                        switch (actionExecutionDataContext.Action.Type)
                        {
                            case XchgInputActionType.None:
                            case XchgInputActionType.Save:
                            case XchgInputActionType.Extract:
                            case XchgInputActionType.CutSection:
                            case XchgInputActionType.ChangeLine:
                            case XchgInputActionType.ReplaceWord:
                                break;

                            case XchgInputActionType.Cut:
                                // At undo, each type needs different inputs. Cut uses only the
                                // legacy entries, Insert only the context, and Replace the
                                // context, the result and the entries.
                                return legacyHistoryContainerProvider.GetCutUndoContainer(legacyHistoryEntries);
                            case XchgInputActionType.Insert:
                                return legacyHistoryContainerProvider.GetInsertUndoContainer(actionExecutionDataContext);

                            case XchgInputActionType.Replace:
                                return legacyHistoryContainerProvider.GetReplaceUndoContainer(actionExecutionDataContext, result, legacyHistoryEntries);

                            case XchgInputActionType.InsertSection:
                                return legacyHistoryContainerProvider.GetInsertSectionContainer(actionExecutionDataContext, legacyHistoryEntries);

                            case XchgInputActionType.ChangeValue:
                                return legacyHistoryContainerProvider.GetChangeValueContainer(legacyHistoryEntries);

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    break;
            }
            // Example message: "Can not upgrade history for action type Save".
            throw new InvalidOperationException("Can not upgrade history for action type " + actionExecutionDataContext.Action.Type);
        }

        private readonly ILegacyHistoryContainerProvider legacyHistoryContainerProvider;
    }
}
