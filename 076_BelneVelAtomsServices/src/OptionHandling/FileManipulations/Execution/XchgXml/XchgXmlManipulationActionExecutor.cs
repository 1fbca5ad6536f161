/*
 * Applies one file manipulation action to an XML target file: its content is deserialized into
 * input actions, and each is run through an external tool while the values it replaces are
 * recorded so a later undo can restore them. ExecuteManipulationAction drives the loop, and the
 * steps for each input action run in order. It reads the current file value, rewrites the action
 * for install or undo using stored history, serializes it into the action's control file, and
 * invokes the tool. Inserted nodes are wrapped in Begin/End marker comments carrying a tag of
 * option, manipulation, action and index, which lets undo find and remove exactly those nodes.
 * Removed nodes go into history as a serialized RemoveNodeHistoryEntry with their sibling
 * position, so undo can put them back in the same place. The first tool failure stops the loop and
 * returns an error result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileManipulationHistory;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    /// <summary>
    /// Holds only its injected collaborators; every value that lasts for one call lives inside
    /// ExecuteManipulationAction.
    /// </summary>
    public class XchgXmlManipulationActionExecutor
    {
        private readonly IFileManipulationActionFileWriter fileManipulationActionFileWriter;
        private readonly FileManipulationDataContext fileManipulationDataContext;
        private readonly IFileManipulationHistoryReader fileManipulationHistoryManager;

        private readonly IXchgXmlInputActionSerializer inputActionSerializer;
        private readonly IXmlFileValueReader xmlFileValueReader;

        /// <summary>
        /// Matches an opening or closing InsertNodeDummy tag plus trailing whitespace, so stripping
        /// it after the tool runs leaves the marker comments and the inserted node behind as
        /// siblings.
        /// </summary>
        private const string InsertNodeDummyReplacePattern = @"</?" + XmlHelper.InsertNodeDummy + @">\s*";
        /// <summary>
        /// Format for a regex matching a Begin or End marker comment and its trailing whitespace;
        /// the tag put into {0} must already be regex-escaped, as
        /// RemoveInsertNodeCommentsFromTargetFile does.
        /// </summary>
        private const string InsertNodeCommentPatternFormat = @"<!--(Begin|End)\s{0}-->\s*";

        /// <summary>
        /// Tag text for marker comments, e.g. option 'Opt', manipulation 'M', action 'A' and index
        /// 2 give 'InsertNode Opt M A Index 2'. Install and undo must compute the same index for
        /// the same input action, or undo will not match the markers.
        /// </summary>
        internal const string CommentFormat = "InsertNode {0} {1} {2} Index {3}";

        /// <summary>
        /// XPath predicate selecting an element that has a preceding sibling comment 'Begin tag'
        /// and a following sibling comment 'End tag'; it becomes the Identifier of the remove
        /// action that undoes an insert.
        /// </summary>
        internal const string InsertNodeIdentifierFormat =
            @"[preceding-sibling::comment()=""" + XmlHelper.StartCommentTag + @" {0}"" and following-sibling::comment()=""" + XmlHelper.EndCommentTag + @" {0}""]";

        public XchgXmlManipulationActionExecutor(IFileManipulationHistoryReader fileManipulationHistoryManager,
            IXchgXmlInputActionSerializer inputActionSerializer, IXmlFileValueReader xmlFileValueReader,
            FileManipulationDataContext fileManipulationDataContext,
            IFileManipulationActionFileWriter fileManipulationActionFileWriter)
        {
            this.fileManipulationHistoryManager = fileManipulationHistoryManager;
            this.inputActionSerializer = inputActionSerializer;
            this.xmlFileValueReader = xmlFileValueReader;
            this.fileManipulationDataContext = fileManipulationDataContext;
            this.fileManipulationActionFileWriter = fileManipulationActionFileWriter;
        }

        /// <summary>
        /// Returns a result whose FileManipulationHistory holds one TargetFileChanges listing, for
        /// each input action in original order, the value the file held before it ran.
        /// action.Content is overwritten for each input action, so after the call it holds the last
        /// serialized input action rather than the original list.
        /// </summary>
        public FileManipulationActionExecutionResult ExecuteManipulationAction(string logFilePath, FileManipulationAction action,
            string targetFile, IXchgExecutor<FileManipulationAction> xchgToolExecutor, string actionDirectory)
        {
            var result = new FileManipulationActionExecutionResult();
            var changedValues = new List<ChangedValuePair>();

            // Modes other than Installation and UndoFromHistory skip both rewrite branches, record
            // a null value and run each action as deserialized.
            var manipulateMode = fileManipulationDataContext.FileManipulationSettings.ManipulateMode;
            var fileManipulationHistory = fileManipulationHistoryManager.GetFileManipulationHistory(
                fileManipulationDataContext.DeviceController, fileManipulationDataContext.SourceOption.Identifier,
                fileManipulationDataContext.SourceOption.MinVersion, action);

            // Only the first recorded target file entry is used; when there is none,
            // valueFromHistory stays null for every input action.
            var actionHistory = fileManipulationHistory.FileDependentChanges.FirstOrDefault();

            // Deserialized once before the loop because action.Content is overwritten inside it.
            var inputActionsFromFiles = inputActionSerializer.Deserialize(action.Content).ToArray();
            var optionIdentifier = fileManipulationDataContext.SourceOption.Identifier;

            // With three input actions, undo visits indices 2, 1, 0 and install visits 0, 1, 2;
            // changedValues is reversed after the loop so it lines up with the original indices.
            for (var k = 0; k < inputActionsFromFiles.Length; k++)
            {
                // Use reversed indices to determine the value to set for undo actions.
                // Necessary because defect execution of other formerly manipulated options is possible.
                var index = manipulateMode == ManipulateMode.UndoFromHistory
                    ? inputActionsFromFiles.Length - k - 1
                    : k;

                var xchgXmlInputAction = inputActionsFromFiles[index];

                string valueFromHistory = null;

                // History entries are matched to input actions by index, and a shorter history
                // list leaves the later actions without a history value.
                if (actionHistory != null && index < actionHistory.ChangedValues.Count)
                {
                    valueFromHistory = actionHistory.ChangedValues[index].ReplacedValue;
                }

                // Built from the original index, so an insert during install and its undo produce
                // the same tag.
                var insertNodeIdentifierComment =
                    string.Format(CommentFormat, optionIdentifier, action.FileManipulation.Name, action.Name, index);

                string currentValueFromFile = null;

                if (manipulateMode == ManipulateMode.UndoFromHistory)
                {
                    // Under undo, a non-insert action with no recorded value has nothing to
                    // restore, so an empty pair keeps the history aligned and the tool is not run;
                    // inserts go on because they are undone by removing their marked node.
                    if (valueFromHistory == null && !IsXchgXmlInsertNodeInputAction(xchgXmlInputAction))
                    {
                        changedValues.Add(new ChangedValuePair());
                        continue;
                    }

                    // Turns the action into its inverse before the file is read, so the recorded
                    // current value comes from the location the inverse action touches: a remove
                    // becomes an insert, an insert becomes a remove of the marked node, and a
                    // change may get a rewritten Identifier.
                    xchgXmlInputAction = CreateActionForUndoFromHistory(xchgXmlInputAction,
                        insertNodeIdentifierComment, valueFromHistory);

                    currentValueFromFile = GetCurrentValueFromFile(targetFile, xchgXmlInputAction);

                    SetInputActionValueToWriteForUndo(xchgXmlInputAction, valueFromHistory, currentValueFromFile,
                        targetFile);
                }

                if (manipulateMode == ManipulateMode.Installation)
                {
                    // Read before the action is rewritten, so history keeps what the file held
                    // before installation; for a remove this is the serialized node with its
                    // position.
                    currentValueFromFile = GetCurrentValueFromFile(targetFile, xchgXmlInputAction);

                    SetInputActionValueToWriteForInstall(xchgXmlInputAction, valueFromHistory,
                        insertNodeIdentifierComment, targetFile);
                }

                // Under undo this stores the value present before the undo, which becomes the
                // history for a later reinstall.
                var changedValuePair = new ChangedValuePair {ReplacedValue = currentValueFromFile};

                changedValues.Add(changedValuePair);

                // The control file is rewritten before the skip check, so even a skipped insert
                // leaves its serialized content in actionDirectory.
                action.Content = inputActionSerializer.Serialize(xchgXmlInputAction);
                fileManipulationActionFileWriter.WriteActionContentToControlFile(action, actionDirectory);

                // True for an insert with an empty Node, which undo of a remove produces when its
                // history entry holds no node; the already recorded pair stays.
                if (SkipUndoOfRemoveNodeAction(xchgXmlInputAction))
                    continue;

                // After a successful run the InsertNodeDummy tags are stripped by regex; under
                // undo the marker comments for this index are stripped as well.
                if (xchgToolExecutor.Execute(actionDirectory, action, logFilePath, null, XchgExecution.Automatic))
                {
                    fileManipulationActionFileWriter.MoveDummyInsertNodeInFrontOfMarkerComments(targetFile);
                    fileManipulationActionFileWriter.RemoveContentFromManipulatedFile(targetFile,
                        InsertNodeDummyReplacePattern);

                    if (manipulateMode == ManipulateMode.UndoFromHistory)
                    {
                        RemoveInsertNodeCommentsFromTargetFile(action, targetFile, optionIdentifier, index);
                    }
                }
                else
                {
                    // The first failing input action ends the call; input actions applied before
                    // it stay in the file, and the result gets no history from this call.
                    var message = string.Format(Resources.FileManipulationTargetFileModificationError,
                        action.FileManipulation.TargetFile);

                    result.FileManipulationErrors.AddActionErrorMessage(
                        FileManipulationErrorType.TargetFileModificationError, action.FileManipulation.TargetFile,
                        action.Name, string.Empty, message);
                    return result;
                }
            }

            // Undo filled changedValues from the last index to the first, and reversing restores
            // index order so the saved history matches the input actions.
            if (manipulateMode == ManipulateMode.UndoFromHistory)
            {
                changedValues.Reverse();
            }

            var targetFileChanges = new TargetFileChanges
            {
                ChangedValues = changedValues,
                TargetFilePath = action.FileManipulation.TargetFile
            };

            // Replaces all FileDependentChanges with this single target file entry.
            fileManipulationHistory.FileDependentChanges = new List<TargetFileChanges> {targetFileChanges};
            result.FileManipulationHistory = fileManipulationHistory;

            return result;
        }

        private bool IsXchgXmlInsertNodeInputAction(XchgXmlInputAction xchgXmlInputAction)
        {
            return xchgXmlInputAction is XchgXmlInsertNodeInputAction;
        }

        /// <summary>
        /// True for an insert action whose Node is null or empty.
        /// </summary>
        private static bool SkipUndoOfRemoveNodeAction(XchgXmlInputAction xchgXmlInputAction)
        {
            var insertNodeInputAction = xchgXmlInputAction as XchgXmlInsertNodeInputAction;
            return insertNodeInputAction != null && string.IsNullOrEmpty(insertNodeInputAction.Node);
        }

        /// <summary>
        /// Serializes the removed node's outer XML and its 1-based sibling position as the history
        /// value, e.g. the third child element gives NodeIndex 3.
        /// </summary>
        private static string CreateRemoveNodeHistoryValue(string currentValue, int index)
        {
            var entryToSerialize = new RemoveNodeHistoryEntry()
            {
                Node = currentValue,
                NodeIndex = index
            };

            var serializer = new XmlSerializer(typeof(RemoveNodeHistoryEntry));

            using (var sw = new StringWriter(new StringBuilder()))
            {
                serializer.Serialize(sw, entryToSerialize);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Null, empty or non-XML history text gives an empty entry whose Node is null; other
        /// deserialization errors are rethrown.
        /// </summary>
        private static RemoveNodeHistoryEntry GetRemoveNodeHistoryEntry(string historyValue)
        {
            if (string.IsNullOrEmpty(historyValue))
                return new RemoveNodeHistoryEntry();

            var serializer = new XmlSerializer(typeof(RemoveNodeHistoryEntry));

            try
            {
                using (var sw = new StringReader(historyValue))
                {
                    return serializer.Deserialize(sw) as RemoveNodeHistoryEntry;
                }
            }
            catch (InvalidOperationException e)
            {
                if (e.InnerException is XmlException)
                {
                    return new RemoveNodeHistoryEntry();
                }

                throw;
            }
        }

        private static bool ChangedValueIsIdentifier(string historyValue,
            XchgXmlChangeValueInputAction changeValueAction)
        {
            return changeValueAction.Identifier != null &&
                   changeValueAction.Identifier.Contains(changeValueAction.Location) // that would indicate a "multi-identifier"
                   && !changeValueAction.Identifier.Equals(changeValueAction.Location) // here only use identifiers
                   && !string.IsNullOrEmpty(historyValue)
                   && changeValueAction.Identifier.Contains(historyValue);
        }

        /// <summary>
        /// Builds the inverse of an input action for undo. A remove becomes an insert into the
        /// removed node's parent, placed Before, and its Node and Identifier are filled later from
        /// history. An insert becomes a remove of the element named like the inserted node under
        /// the same path, limited by the marker predicate for this tag. A change may get its
        /// Identifier rewritten in place, and every other kind comes back as the same instance.
        /// </summary>
        private static XchgXmlInputAction CreateActionForUndoFromHistory(
            XchgXmlInputAction xchgXmlInputAction, string insertNodeIdentifierComment,
            string historyValue)
        {
            if (xchgXmlInputAction is XchgXmlRemoveNodeInputAction removeNodeAction)
            {
                var undoInsertNodeAction = new XchgXmlInsertNodeInputAction();

                var xPathToCurrent = XmlHelper.GetXPathToValue(removeNodeAction, false);
                // Identifier is left out, e.g. Path '/root/items/item' gives '/root/items' as the
                // place to reinsert the node.
                undoInsertNodeAction.Path = XmlHelper.GetXPathToParent(xPathToCurrent);
                undoInsertNodeAction.PosType = XmlInsertNodeActionPosType.Before;

                return undoInsertNodeAction;
            }

            if (xchgXmlInputAction is XchgXmlInsertNodeInputAction insertNodeAction)
            {
                var emptyXpathToRemove = new XchgXmlRemoveNodeInputAction();

                var xPathToCurrent = XmlHelper.GetXPathToValue(insertNodeAction, false);
                var nodeName = XmlHelper.GetNodeName(insertNodeAction.Node);
                // E.g. path '/root/items' and node '<item a="1"/>' give '/root/items/item', which
                // the marker predicate then narrows to the node inserted with this tag.
                xPathToCurrent = xPathToCurrent + "/" + nodeName;
                emptyXpathToRemove.Path = xPathToCurrent;

                emptyXpathToRemove.Identifier = string.Format(InsertNodeIdentifierFormat, insertNodeIdentifierComment);

                return emptyXpathToRemove;
            }

            if (xchgXmlInputAction is XchgXmlChangeValueInputAction changeValueAction)
            {
                // Install changed the value the Identifier selects on, so every occurrence of the
                // old value is replaced with the installed Value; otherwise the undo would not
                // find the element.
                if (ChangedValueIsIdentifier(historyValue, changeValueAction))
                {
                    xchgXmlInputAction.Identifier =
                        xchgXmlInputAction.Identifier.Replace(historyValue, changeValueAction.Value);
                }

                return changeValueAction;
            }

            return xchgXmlInputAction;
        }

        /// <summary>
        /// Rebuilds the same tag that ExecuteManipulationAction used and escapes it, because names
        /// inside it may hold regex metacharacters, then removes both marker comments and their
        /// trailing whitespace.
        /// </summary>
        private void RemoveInsertNodeCommentsFromTargetFile(FileManipulationAction action, string targetFile,
            string optionIdentifier, int actionIndex)
        {
            var insertNodeIdentifierComment =
                string.Format(CommentFormat, optionIdentifier, action.FileManipulation.Name, action.Name, actionIndex);

            insertNodeIdentifierComment = Regex.Escape(insertNodeIdentifierComment);
            var insertNodeCommentPattern = string.Format(InsertNodeCommentPatternFormat, insertNodeIdentifierComment);

            fileManipulationActionFileWriter.RemoveContentFromManipulatedFile(targetFile, insertNodeCommentPattern);
        }

        /// <summary>
        /// A remove's outer XML is wrapped with its position so it can be reinserted in place; if
        /// the node is missing, Node is null and the position evaluates to 1. Other kinds return
        /// the raw value, which is null when nothing matches.
        /// </summary>
        private string GetCurrentValueFromFile(string targetFile, XchgXmlInputAction xchgXmlInputAction)
        {
            var currentValueFromFile = xmlFileValueReader.GetValueToManipulateFromFile(xchgXmlInputAction, targetFile);

            if (xchgXmlInputAction is XchgXmlRemoveNodeInputAction removeNodeAction)
            {
                var nodeIndex = xmlFileValueReader.GetPositionOfNodeToRemoveFromFile(removeNodeAction, targetFile);

                return CreateRemoveNodeHistoryValue(currentValueFromFile, nodeIndex);
            }

            return currentValueFromFile;
        }

        /// <summary>
        /// Under install, a recorded history value replaces a change's Value. Inserts are always
        /// wrapped in marker comments for this tag, and when history holds a removed-node entry, as
        /// undo of an insert records, that node is inserted instead of the input's Node.
        /// </summary>
        private void SetInputActionValueToWriteForInstall(XchgXmlInputAction action, string historyValue,
            string insertNodeIdentifierComment, string targetFile)
        {
            if (action is XchgXmlChangeValueInputAction changeValueAction && historyValue != null)
            {
                changeValueAction.Value = historyValue;
            }

            if (action is XchgXmlInsertNodeInputAction insertNodeAction)
            {
                if (!string.IsNullOrEmpty(historyValue))
                {
                    var historyEntry = GetRemoveNodeHistoryEntry(historyValue);

                    if (string.IsNullOrEmpty(historyEntry.Node))
                    {
                        insertNodeAction.Node = XmlHelper.GetMarkedNodeToInsert(insertNodeAction.Node,
                            insertNodeIdentifierComment);
                    }
                    else
                    {
                        insertNodeAction.Node =
                            XmlHelper.GetMarkedNodeToInsert(historyEntry.Node, insertNodeIdentifierComment);

                        var identifier = GetInsertNodeActionIdentifierForUndo(action.Path, historyValue, targetFile);

                        insertNodeAction.Identifier = identifier;
                        // An identifier means the recorded position still exists, so the node goes
                        // Before the node now there; otherwise After is used with no identifier.
                        insertNodeAction.PosType = string.IsNullOrEmpty(identifier)
                            ? XmlInsertNodeActionPosType.After
                            : XmlInsertNodeActionPosType.Before;
                    }
                }
                else
                {
                    insertNodeAction.Node =
                        XmlHelper.GetMarkedNodeToInsert(insertNodeAction.Node, insertNodeIdentifierComment);
                }
            }
        }

        /// <summary>
        /// A change writes the history value back only when the file still holds this action's
        /// Value; otherwise the file's current value is kept. E.g. history 'old' and Value 'new': a
        /// file holding 'new' gets 'old', and a file holding 'other' keeps 'other'. An insert takes
        /// its node from the history entry, and its Node stays null when there is none, so the
        /// executor skips it.
        /// </summary>
        private void SetInputActionValueToWriteForUndo(XchgXmlInputAction action, string historyValue,
            string currentValue, string targetFile)
        {
            if (action is XchgXmlChangeValueInputAction changeValueAction)
            {
                if (historyValue != null && currentValue == changeValueAction.Value)
                {
                    changeValueAction.Value = historyValue;
                }
                else
                {
                    changeValueAction.Value = currentValue;
                }
            }

            if (action is XchgXmlInsertNodeInputAction insertNodeAction)
            {
                var historyEntry = GetRemoveNodeHistoryEntry(historyValue);
                insertNodeAction.Node = historyEntry.Node;

                if (!string.IsNullOrEmpty(historyValue))
                {
                    var identifier = GetInsertNodeActionIdentifierForUndo(action.Path, historyValue, targetFile);

                    insertNodeAction.Identifier = identifier;

                    insertNodeAction.PosType = string.IsNullOrEmpty(identifier)
                        ? XmlInsertNodeActionPosType.After
                        : XmlInsertNodeActionPosType.Before;
                }
            }
        }

        private string GetInsertNodeActionIdentifierForUndo(string actionPath, string historyValue, string targetFile)
        {
            var historyEntry = GetRemoveNodeHistoryEntry(historyValue);

            var xpathToPositionNode =
                $"{actionPath}/*[position()={historyEntry.NodeIndex}]";

            var node = xmlFileValueReader.GetNodeFromFile(targetFile, xpathToPositionNode);
            if (node == null)
            {
                //target node doesn't exist anymore. Use InsertAfter...
                return null;
            }

            return $"/*[position()={historyEntry.NodeIndex}]";
        }
    }
}
