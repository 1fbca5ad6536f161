/*
 * Starts one TCI tool or entry point from a DTM menu item and keeps its project data in step with
 * the storage. CreateTciMenu builds a submenu with one item per tool, or one per entry point when
 * a tool has any, each bound to its own TciStarter. Execute prepares a temporary working
 * directory, filled from storage when there is one. It collects Profibus and Profinet subsystems
 * from the communication channels and passes them to the start method together with an exit
 * callback. When the tool exits, Exited zips the directory back into storage, signals the change
 * and deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Jigfdt.Fdt100;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Base.HelperClasses;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Tci.Tpf;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    [CLSCompliant(false)]
    public class TciStarter
    {
        private readonly Action<TciToolStartInfo, Subsystem[]> StartMethod;
        private readonly ITciStorage Storage;
        private readonly string WorkingDirectory;
        private readonly TciTool Tool;
        private readonly CultureInfo Language;
        private readonly IDtmChannel ChannelProvider;
        private readonly IFdtContainer Container;

        private TciStarter()
        {
        }

        public TciStarter(IFdtContainer container, Action<TciToolStartInfo, Subsystem[]> startMethod, ITciStorage storage, TciTool tool, CultureInfo language, IDtmChannel channelProvider)
        {

            if (startMethod == null)
            {
                throw new ArgumentNullException(nameof(startMethod));
            }
            if (tool == null)
            {
                throw new ArgumentNullException(nameof(tool));
            }
            if (language == null)
            {
                throw new ArgumentNullException(nameof(language));
            }
            if (channelProvider == null)
            {
                throw new ArgumentNullException(nameof(channelProvider));
            }
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }
            this.StartMethod = startMethod;
            this.Storage = storage;
            this.Tool = tool;
            this.Language = language;
            this.Container = container;
            this.ChannelProvider = channelProvider;
            // GetTempFileName creates a file with a unique name; deleting it frees the name so
            // Execute can create a directory under it.
            WorkingDirectory = Path.GetTempFileName();
            File.Delete(WorkingDirectory);
        }

        public bool Execute()
        {
            // Storage is optional: with it, the stored project is unpacked into the working
            // directory; without it, an empty directory is made.
            if (this.Storage != null)
            {
                this.Storage.ExportTciProject(Tool, WorkingDirectory);
            }
            else
            {
                Directory.CreateDirectory(WorkingDirectory);
            }
            var info = new TciToolStartInfo
            {
                Exited = Exited,
                Language = Language,
                WorkingDirectory = WorkingDirectory
            };
            var list = new List<Subsystem>();
            // Only channels that are IFdtCommunication count. A channel supporting both a Profibus
            // protocol and Profinet contributes two subsystems.
            foreach (IFdtChannel channel in ChannelProvider.GetChannels())
            {
                var communicationChannel = channel as IFdtCommunication;
                if (communicationChannel != null)
                {
                    if (communicationChannel.Supports(BusProtocols.ProfibusDP) || communicationChannel.Supports(BusProtocols.ProfibusCBA))
                    {
                        list.Add(this.Container.CreateProfibusSubsystem(channel));
                    }
                    if (communicationChannel.Supports(BusProtocols.Profinet))
                    {
                        list.Add(this.Container.CreateProfinetSubsystem(channel));
                    }
                }
            }
            this.StartMethod(info, list.ToArray());
            return true;
        }

        private void Exited()
        {
            // Storage is written back before the directory is deleted, because the archive is
            // built from the directory's files.
            this.Storage?.UpdateTciProject(Tool, WorkingDirectory);
            this.Storage?.TciDataChanged();
            Directory.Delete(WorkingDirectory, true);
        }

        public static void CreateTciMenu(ITciDevice device, ITciStorage storage, IDtmChannel channelProvider)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            // Without storage, GetTools returns only conformance class 1 tools.
            var tools = TciTool.GetTools(device, storage != null);
            if (tools.Count == 0)
            {
                // With no applicable tool the TCI menu is removed.
                device.TciFunction = null;
                return;
            }
            if (device.TciFunction == null)
            {
                device.TciFunction = BelneVel.Dtms.Base.Description.UserFunction.CreateSubmenu(device.Dtm, "Base_TCI", "Base_TCI");
            }

            // Existing items are cleared so that repeated calls rebuild the menu instead of adding
            // to it.
            device.TciFunction.Subfunctions.Clear();
            foreach (var tool in tools)
            {
                if (tool.EntryPoints.Count == 0)
                {
                    // A tool without entry points gets a single item that starts the whole tool;
                    // the starter's Execute becomes the item's action.
                    var starter = new TciStarter(device.Dtm.Container, tool.Start, storage, tool, device.Dtm.CurrentCulture, channelProvider);

                    device.TciFunction.Subfunctions.Add(new UserFunction(device.Dtm, true, UserLevels.AdvancedDiagnoser, OperationPhases.All, DtmStates.All, false, starter.Execute, tool.Name, tool.Description));
                }
                else
                {
                    UserFunction.CreateSubmenu(device.Dtm, tool.Name, tool.Description);
                    foreach (var entryPoint in tool.EntryPoints)
                    {
                        // Every entry point gets its own starter and item, named and described
                        // from the entry point's localized texts.
                        var starter = new TciStarter(device.Dtm.Container, entryPoint.Start, storage, tool, device.Dtm.CurrentCulture, channelProvider);
                        device.TciFunction.Subfunctions.Add(new UserFunction(device.Dtm, true, UserLevels.AdvancedDiagnoser, OperationPhases.All, DtmStates.All, false, starter.Execute, entryPoint.Name, entryPoint.Description));
                    }
                }
            }
        }
    }
}
