/*
 * Builds menu CommandInfo entries from configured ExternalTool objects. CreateCommands chooses a
 * builder by comparing the requested command type T exactly against six known types. It keeps only
 * tools that are active, have an extension and match the file name's extension. Each builder wraps
 * a new command with the tool's display name, the command's OriginalName and an icon read from the
 * tool's executable. For the two merge types and a .dat file, the application's own merge command
 * is placed before the tool entries. The three constructor dependencies are shared by all
 * builders.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Krl2;
using BelneVel.Diff.MergeTools.ViewModels.Commands.CompareToolCommands;
using BelneVel.Diff.MergeTools.ViewModels.Commands.MergeToolCommands;
using BelneVel.Diff.MergeTools.ViewModels.Commands.OpenWithToolCommands;

namespace BelneVel.Diff.MergeTools.ViewModels.Commands
{
    /// <summary>
    /// Factory class for <see cref="ExternalToolCommand" />.
    /// Used in the <see cref="TextEditorToolConfiguration" />,
    /// <see cref="ContextMenuToolConfiguration" /> and <see cref="CompareToolConfiguration" />.
    /// </summary>
    public class ExternalToolCommandFactory
    {
        /// <summary>
        /// Passed only to the external-file command variants; the FileInfo variants do not receive
        /// it.
        /// </summary>
        private readonly IObjectStore objectStore;

        /// <summary>
        /// Used only to look up the built-in merge command by name.
        /// </summary>
        private readonly ISyritiaCommandManager commandManager;

        /// <summary>
        /// Handed to every command created here.
        /// </summary>
        private readonly IUIFramework2 uiFramework;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalToolCommandFactory" /> class.
        /// </summary>
        /// <param name="uiFramework">
        /// The <see cref="IUIFramework2" />.
        /// </param>
        /// <param name="objectStore">
        /// The <see cref="IObjectStore" />.
        /// </param>
        /// <param name="commandManager">
        /// The <see cref="ISyritiaCommandManager" />.
        /// </param>
        public ExternalToolCommandFactory([NotNull] IUIFramework2 uiFramework, [NotNull] IObjectStore objectStore, [NotNull] ISyritiaCommandManager commandManager)
        {
            // All three dependencies are required, and each is checked before any field is
            // assigned.
            if (uiFramework == null) throw new ArgumentNullException("uiFramework");
            if (objectStore == null) throw new ArgumentNullException("objectStore");
            if (commandManager == null) throw new ArgumentNullException("commandManager");

            this.uiFramework = uiFramework;
            this.objectStore = objectStore;
            this.commandManager = commandManager;
        }

        /// <summary>
        /// Creates an <see cref="IEnumerable{T}"/> of <see cref="CommandInfo"/> from a given list of
        /// tools. For being able to create a <see cref="CommandInfo"/> of a tool there needs to be
        /// a corresponding generic type that inherits from <see cref="ExternalToolCommand"/>.
        /// </summary>
        /// <typeparam name="T">
        /// The generic type of the <see cref="ExternalToolCommand"/>, afterwards used by the <see cref="MenuTool"/>.
        /// </typeparam>
        /// <param name="externalTools">
        /// The list of <see cref="ExternalTool"/>.
        /// </param>
        /// <param name="fileName">
        /// The file name e.g: Example.dat.
        /// </param>
        /// <returns>
        /// The list of <see cref="CommandInfo"/> for the given tools.
        /// </returns>
        public List<CommandInfo> CreateCommands<T>(IEnumerable<ExternalTool> externalTools, string fileName) where T : ExternalToolCommand
        {
            // Returned empty when T matches none of the six types below. For example,
            // OpenDefaultToolCommand yields no entries.
            var cmdInfos = new List<CommandInfo>();

            // This is an exact type comparison, not an assignability check, so a subclass of any
            // of these command types matches no branch.
            if (typeof(T) == typeof(CompareExternalFileWithToolCommand))
            {
                // GetCompatibleTools is lazy and is enumerated once here, producing one entry per
                // matching tool in input order.
                foreach (var tool in GetCompatibleTools(externalTools, fileName))
                {
                    var cmdInfo = CreateCompareExternalFileWithToolCommand(tool);
                    cmdInfos.Add(cmdInfo);
                }

                return cmdInfos;
            }

            if (typeof(T) == typeof(CompareFileInfoWithToolCommand))
            {
                foreach (var tool in GetCompatibleTools(externalTools, fileName))
                {
                    var cmdInfo = CreateCompareFileInfoWithToolCommand(tool);
                    cmdInfos.Add(cmdInfo);
                }

                return cmdInfos;
            }

            if (typeof(T) == typeof(OpenExternalFileWithToolCommand))
            {
                foreach (var tool in GetCompatibleTools(externalTools, fileName))
                {
                    var cmdInfo = CreateOpenExternalFileWithToolCommand(tool);
                    cmdInfos.Add(cmdInfo);
                }

                return cmdInfos;
            }

            if (typeof(T) == typeof(OpenFileInfoWithToolCommand))
            {
                foreach (var tool in GetCompatibleTools(externalTools, fileName))
                {
                    var cmdInfo = CreateOpenFileInfoWithToolCommand(tool);
                    cmdInfos.Add(cmdInfo);
                }

                return cmdInfos;
            }

            if (typeof(T) == typeof(MergeExternalFileWithToolCommand))
            {
                // For .dat files the built-in merge command comes first in the returned list,
                // before the external tool entries.
                if (fileName.IsDatFile())
                {
                    var mergeEditorCommand = CreateMergeFileWithCurrentApplicationCommand();
                    // It is null when the command manager has no "Edit.MergeKrlFile" command, in
                    // which case only external tools are listed.
                    if (mergeEditorCommand != null)
                    {
                        cmdInfos.Add(mergeEditorCommand);
                    }
                }

                foreach (var tool in GetCompatibleTools(externalTools, fileName))
                {
                    cmdInfos.Add(CreateMergeExternalFileWithToolCommand(tool));
                }
                return cmdInfos;
            }

            // Identical to the MergeExternalFileWithToolCommand branch except for the per-tool
            // builder.
            if (typeof(T) == typeof(MergeFileInfoWithToolCommand))
            {
                if (fileName.IsDatFile())
                {
                    var mergeEditorCommand = CreateMergeFileWithCurrentApplicationCommand();
                    if (mergeEditorCommand != null)
                    {
                        cmdInfos.Add(mergeEditorCommand);
                    }
                }

                foreach (var tool in GetCompatibleTools(externalTools, fileName))
                {
                    cmdInfos.Add(CreateMergeFileInfoWithToolCommand(tool));
                }
                return cmdInfos;
            }

            // Reached only for a T that none of the branches above handles.
            return cmdInfos;
        }

        /// <summary>
        /// Checks a given file path for existence.
        /// </summary>
        /// <param name="filePath">
        /// the file path.
        /// </param>
        /// <returns>
        /// True: if file exists, else: false.
        /// </returns>
        public bool ExternalToolExists(string filePath)
        {
            // A null path returns false instead of reaching ExpandEnvironmentVariables, which
            // throws on null.
            if (filePath == null)
            {
                return false;
            }

            // Variables such as %ProgramFiles% in a configured path are expanded before the
            // existence check.
            var expanded = Environment.ExpandEnvironmentVariables(filePath);
            return File.Exists(expanded);
        }

        /// <summary>
        /// Returns a list of <see cref="ExternalTool"/>s which are compatible for the given file.
        /// If tool extension is the same as the file extension.
        /// </summary>
        /// <param name="textEditorTools">
        /// The list of <see cref="ExternalTool"/>.
        /// </param>
        /// <param name="fileName">
        /// The file name e.g: Example.dat.
        /// </param>
        /// <returns>
        /// The list of compatible <see cref="ExternalTool"/>s
        /// </returns>
        private static IEnumerable<ExternalTool> GetCompatibleTools(IEnumerable<ExternalTool> textEditorTools, string fileName)
        {
            // Path.GetExtension("Example.dat") yields ".dat", which is matched against the tool's
            // extension list. Inactive tools and tools without an extension are dropped before
            // that comparison.
            return textEditorTools.Where(x =>
                                            !string.IsNullOrEmpty(x.Extension) &&
                                            x.IsActive &&
                                            ExternalToolHelper.ContainsExtension(x.Extension, Path.GetExtension(fileName)));
        }

        private static Icon GetExternalToolIcon(string filePath)
        {
            try
            {
                // The tool's command path may contain environment variables, so it is expanded
                // before the icon is loaded.
                return IconHandler.IconFromFile(Environment.ExpandEnvironmentVariables(filePath), IconSize.Large);
            }
            catch (ApplicationException)
            {
                // When the icon cannot be read (ApplicationException), the entry is still created
                // without an icon. Other exception types propagate to CreateCommands.
                return null;
            }
        }

        #region Create CommandInfo

        private CommandInfo CreateCompareExternalFileWithToolCommand(ExternalTool tool)
        {
            // SystemName and OriginalName both come from the command's OriginalName, so the menu
            // entry and the command carry the same identity.
            var command = new CompareExternalFileWithToolCommand(tool, uiFramework, objectStore);
            return new CommandInfo
            {
                DisplayName = tool.DisplayName,
                SystemName = command.OriginalName,
                OriginalName = command.OriginalName,
                Command = command,
                Icon = GetExternalToolIcon(tool.Command)
            };
        }

        private CommandInfo CreateCompareFileInfoWithToolCommand(ExternalTool tool)
        {
            // This FileInfo variant takes no object store.
            var command = new CompareFileInfoWithToolCommand(tool, uiFramework);
            return new CommandInfo
            {
                DisplayName = tool.DisplayName,
                SystemName = command.OriginalName,
                OriginalName = command.OriginalName,
                Command = command,
                Icon = GetExternalToolIcon(tool.Command)
            };
        }

        private CommandInfo CreateMergeExternalFileWithToolCommand(ExternalTool tool)
        {
            // Same as the compare builder but creates a merge command, and it also receives the
            // object store.
            var command = new MergeExternalFileWithToolCommand(tool, uiFramework, objectStore);
            return new CommandInfo
            {
                DisplayName = tool.DisplayName,
                SystemName = command.OriginalName,
                OriginalName = command.OriginalName,
                Command = command,
                Icon = GetExternalToolIcon(tool.Command)
            };
        }

        private CommandInfo CreateMergeFileInfoWithToolCommand(ExternalTool tool)
        {
            // This FileInfo variant takes no object store.
            var command = new MergeFileInfoWithToolCommand(tool, uiFramework);
            return new CommandInfo
            {
                DisplayName = tool.DisplayName,
                SystemName = command.OriginalName,
                OriginalName = command.OriginalName,
                Command = command,
                Icon = GetExternalToolIcon(tool.Command)
            };
        }

        private CommandInfo CreateMergeFileWithCurrentApplicationCommand()
        {
            // Returns null when no command with this name is registered, which the caller uses to
            // omit the entry.
            var cmd = commandManager.GetCommandInfo("Edit.MergeKrlFile");
            if (cmd == null)
            {
                return null;
            }

            // A fresh Guid is appended to both names, for example "Name.<guid>". This keeps the
            // entry's names distinct from the registered command while it reuses the same Command
            // object.
            var guid = Guid.NewGuid();

            // When the entry assembly is unknown, the icon path falls back to the startup folder
            // plus the product name and ".exe".
            var applicationPath = Assembly.GetEntryAssembly()?.Location
                                  ?? Path.Combine(TheApplication.ApplicationStartupPath, TheApplication.ProductName + ".exe");

            return new CommandInfo
                   {
                       Command = cmd.Command,
                       OriginalName = string.Format("{0}.{1}", cmd.OriginalName, guid),
                       SystemName = string.Format("{0}.{1}", cmd.SystemName, guid),
                       DisplayName = TheApplication.ProductName,
                       Icon = GetExternalToolIcon(applicationPath)
                   };
        }

        private CommandInfo CreateOpenExternalFileWithToolCommand(ExternalTool textEditorTool)
        {
            // Used for project-tree files; the object store is passed in because that command
            // looks up project monitoring when it runs.
            var command = new OpenExternalFileWithToolCommand(textEditorTool, uiFramework, objectStore);
            return new CommandInfo
                   {
                       DisplayName = textEditorTool.DisplayName,
                       SystemName = command.OriginalName,
                       OriginalName = command.OriginalName,
                       Command = command,
                       Icon = GetExternalToolIcon(textEditorTool.Command)
                   };
        }

        private CommandInfo CreateOpenFileInfoWithToolCommand(ExternalTool textEditorTool)
        {
            // This command's constructor adds a new Guid to its OriginalName, so every
            // CreateCommands call produces unique names.
            var command = new OpenFileInfoWithToolCommand(textEditorTool, uiFramework);
            return new CommandInfo
            {
                DisplayName = textEditorTool.DisplayName,
                SystemName = command.OriginalName,
                OriginalName = command.OriginalName,
                Command = command,
                Icon = GetExternalToolIcon(textEditorTool.Command)
            };
        }

        #endregion
    }
}
