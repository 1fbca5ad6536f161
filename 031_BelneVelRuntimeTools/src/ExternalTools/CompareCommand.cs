/*
 * Builds the compare submenu for the selected external file. Each read of SubCommandInfos takes
 * the single selected object. For every tool in the static ExternalTools list that can compare and
 * whose executable exists, it creates an ExternalToolCompareCommand bound to that tool and file.
 * The base constructor fills that list the first time any ExternalToolCommand is built.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;

namespace BelneVel.RuntimeTools.ExternalTools
{
    public class CompareCommand : ExternalToolCommand
    {
        public CompareCommand(IObjectStore objectStore, IUIFramework2 uiFramework2, ISyritiaConfigurationService configurationService)
            : base(objectStore, uiFramework2, configurationService)
        {
            OriginalName = "RuntimeTools.CompareCommand";
        }

        public override IList SubCommandInfos
        {
            get
            {
                List<CommandInfo> subCommands = new List<CommandInfo>();
                var selectionObject = UIFramework2.SelectedObject as SelectionObject;
                // Without a SelectionObject the getter returns an empty list, never null, so the
                // menu simply shows no entries.
                if (selectionObject == null)
                {
                    return subCommands;
                }
                // A selected object that is not an IExternalFile becomes null through the cast and
                // also gives an empty list.
                var externalFile = selectionObject.GetSingleSelectedObject() as IExternalFile;
                if (externalFile == null)
                {
                    return subCommands;
                }
                foreach (ExternalFileTool externalTool in ExternalTools)
                {
                    // The list is rebuilt on every read, so a tool whose executable appears on
                    // disk later shows up the next time the menu is built.
                    if (!externalTool.CanCompare || !File.Exists(externalTool.ToolPath))
                    {
                        continue;
                    }
                    var compareCommand = new ExternalToolCompareCommand(externalTool, ObjectStore, externalFile);
                    CommandInfo item = new CommandInfo
                    {
                        SystemName = (OriginalName = compareCommand.OriginalName),
                        Command = compareCommand,
                        DisplayName = externalTool.DisplayName
                    };
                    subCommands.Add(item);
                }
                return subCommands;
            }
        }
    }
}
