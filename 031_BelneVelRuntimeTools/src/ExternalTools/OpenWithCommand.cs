/*
 * Builds the "Open with" submenu for the current selection. Only a single selected external file
 * yields entries: one per registered tool that can open its extension, each wrapping a fresh
 * ExternalToolOpenCommand bound to that tool and file. The list is rebuilt on every read, so it
 * follows the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.Atoms.Device;
using BelneVel.AFApplicationCore;
namespace BelneVel.RuntimeTools.ExternalTools
{
	public class OpenWithCommand : ExternalToolCommand
	{
		public override IList SubCommandInfos
		{
			get
			{
				List<CommandInfo> commandInfos = new List<CommandInfo>();
				SelectionObject selectionObject = UIFramework2.SelectedObject as SelectionObject;
				if (selectionObject == null)
				{
					return commandInfos;
				}
				IExternalFile externalFile = selectionObject.GetSingleSelectedObject() as IExternalFile;
				if (externalFile == null)
				{
					return commandInfos;
				}
				// The extension keeps its dot, e.g. "Config/setup.xml" gives ".xml", and that is
				// the value SupportsExtension is asked about.
				string extension = Path.GetExtension(externalFile.ArchiveFolderPath);
				foreach (ExternalFileTool externalTool in ExternalToolCommand.ExternalTools)
				{
					if (externalTool.CanOpen && externalTool.SupportsExtension(extension))
					{
						ExternalToolOpenCommand externalToolOpenCommand = new ExternalToolOpenCommand(externalTool, base.ObjectStore, externalFile);
						CommandInfo commandInfo = new CommandInfo();
						commandInfo.SystemName = (base.OriginalName = externalToolOpenCommand.OriginalName);
						commandInfo.Command = externalToolOpenCommand;
						commandInfo.DisplayName = externalTool.DisplayName;
						commandInfos.Add(commandInfo);
						if (externalTool is DefaultTool)
						{
							// An entry whose display name is "-" serves as a separator after the
							// default tool's entry.
							commandInfos.Add(new CommandInfo
							{
								DisplayName = "-"
							});
						}
					}
				}
				return commandInfos;
			}
		}
		public OpenWithCommand(IObjectStore objectStore, IUIFramework2 uiFramework2, ISyritiaConfigurationService configurationService)
			: base(objectStore, uiFramework2, configurationService)
		{
			base.OriginalName = "RuntimeTools.OpenWithCommand";
		}
	}
}
