/*
 * Finds usages of KRL symbols. Without parameters, the search starts from the current editor's
 * text area. When the first parameter is an IFrameTcpBaseReference, the command instead waits for
 * the controller's KRL model to load. It then finds the $config module and the TOOL_NAME or
 * BASE_NAME entry whose array index equals the reference's Index. Finally it builds a KrlContext
 * at that entry and hands it to KrlEditorCommands.DoFindUsages, which reports errors through the
 * environment's message box.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Editors;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Events;
using BelneVel.Editors.Krl;
using BelneVel.Editors.Krl.Commands;
using BelneVel.Krl2.Contracts;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.Commands
{
    public class FindUsagesCommand : TextEditorCommand
    {
        private readonly IFileAccess fileAccess;
        private readonly IEditorEnvironment environment;

        public FindUsagesCommand(IUIFramework2 uiFramework2, IFileAccess fileAccess, IEditorEnvironment environment) : base(uiFramework2)
        {
            this.fileAccess = fileAccess;
            this.environment = environment;
            this.OriginalName = "KrlEditor.FindUsages";
        }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Enablement is delegated to KrlEditorCommands.CanFindUsages. With no current editor,
            // the null-conditional passes null as the text area.
            if (KrlEditorCommands.CanFindUsages(CurrentEditor?.TextArea))
            {
                return CommandStates.Executable;
            }

            return CommandStates.Disabled;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // The parameterless path uses CurrentEditor.TextArea directly, so it assumes an editor
            // is current.
            if (parameters == null || parameters.Length == 0)
            {
                KrlEditorCommands.FindUsagesExecute(CurrentEditor.TextArea, null);
            }
            else
            {
                // A first parameter of any other type, or null, falls through and nothing happens.
                var frameReference = parameters[0] as IFrameTcpBaseReference;
                if (frameReference != null)
                {
                    var krlModelManager = frameReference.GetService<IKrlModelManager>();
                    var xxxLazyModel = krlModelManager.GetModel(frameReference.Controller.AbsolutePath());
                    // Blocks the calling thread, polling every 100 ms, until the lazy model
                    // reports that it is loaded. The loop has no time limit.
                    while (!xxxLazyModel.IsLoaded)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                    // Takes the first module whose path ends with R1\System\$config. If there is
                    // none, the command ends silently.
                    var configModule = xxxLazyModel.Model.Modules.FirstOrDefault(m => m.Path.EndsWith(@"R1\System\$config"));
                    if (configModule != null)
                    {
                        var datFile = configModule.DatFile;
                        // Tool references (ITcpReference) are looked up in TOOL_NAME, and every
                        // other frame reference in BASE_NAME.
                        string varName = frameReference is ITcpReference ? "TOOL_NAME" : "BASE_NAME";
                        if (datFile != null && datFile.DeclarationList.SymbolTable.TryGetSymbol(varName, out var configFrames))
                        {
                            foreach (var cf in configFrames.References)
                            {
                                // Only references whose grandparent is an array initialization are
                                // considered. The initialization's first index is compared with
                                // the reference's Index, so TOOL_NAME[3] matches a reference with
                                // Index 3.
                                if (cf.Parent.Parent is IKrlArrayInitialization x)
                                {
                                    int? index = x.IdentifierReference.GetIndex(0);
                                    if (index.HasValue &&
                                            index.Value == frameReference.Index)
                                    {
                                        // The context points at the initialization's line and the
                                        // column of its constant in the $config data file,
                                        // labelled with the reference's display name.
                                        var target = new KrlContext(configModule, null, x.Line, x.Constant.Column, configModule.DatPath, frameReference.DisplayName);
                                        KrlEditorCommands.DoFindUsages(target,
                                            krlModelManager, fileAccess, EditorEvents.Aggregator,
                                            new Action<string>((m) => environment.GetMessageBox().Show(m, MessageType.Error)));
                                        return;
                                    }
                                }
                            }

                            // Reached when the symbol exists but no initialization has a matching
                            // index. The command then ends without searching.
                            return;
                        }
                    }
                }
            }
        }
    }
}
