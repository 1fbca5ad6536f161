using System.Collections;

using Syritia.Components;

namespace BelneVel.VisualConfig.Mediator
{
    /// <summary>
    /// The commands of the I/O mapping window ("ConnectionTool.*"), which its toolbar buttons and menus run through the
    /// command manager: each runs the mediator's handler of that name on the open connection view, with its state.
    /// </summary>
    public partial class VisualConfigMediator
    {
        /// <summary>
        /// The window's commands, made once.
        /// </summary>
        private Command[] connectionToolCommands;

        /// <summary>
        /// Gets the commands of the I/O mapping window.
        /// </summary>
        public override IEnumerable Commands
        {
            get
            {
                if (connectionToolCommands == null)
                {
                    connectionToolCommands = new Command[]
                    {
                        new GlobalSyritiaCommand("ConnectionTool.Connect", Connect, ConnectState),
                        new GlobalSyritiaCommand("ConnectionTool.ConnectContinuously", ConnectCont, ConnectContState),
                        new GlobalSyritiaCommand("ConnectionTool.Disconnect", Disconnect, DisconnectState),
                        new GlobalSyritiaCommand("ConnectionTool.Split", Split, SplitState),
                        new GlobalSyritiaCommand("ConnectionTool.Unsplit", Unsplit, UnsplitState),
                        new GlobalSyritiaCommand("ConnectionTool.Group", Group, GroupState),
                        new GlobalSyritiaCommand("ConnectionTool.Ungroup", Ungroup, UngroupState),
                        new GlobalSyritiaCommand("ConnectionTool.FilterConnected", FilterI, FilterIState),
                        new GlobalSyritiaCommand("ConnectionTool.FilterNonConnected", FilterNI, FilterNIState),
                        new GlobalSyritiaCommand("ConnectionTool.FilterInputSource", FilterINS, FilterINSState),
                        new GlobalSyritiaCommand("ConnectionTool.FilterInputDestination", FilterIND, FilterINDState),
                        new GlobalSyritiaCommand("ConnectionTool.FilterOutputSource", FilterONS, FilterONSState),
                        new GlobalSyritiaCommand("ConnectionTool.FilterOutputDestination", FilterOND, FilterONDState),
                        new GlobalSyritiaCommand("ConnectionTool.FilterSourceDialog", FilterSD, OpenViewState),
                        new GlobalSyritiaCommand("ConnectionTool.FilterDestinationDialog", FilterDD, OpenViewState),
                        new GlobalSyritiaCommand("ConnectionTool.CreateSignalSource", CreateSource, CreateSourceState),
                        new GlobalSyritiaCommand("ConnectionTool.EditSignalSource", EditSource, EditSourceState),
                        new GlobalSyritiaCommand("ConnectionTool.DeleteSignalSource", DeleteSource, DeleteSourceState),
                        new GlobalSyritiaCommand("ConnectionTool.SearchSignalSource", SearchSource, SearchSourceState),
                        new GlobalSyritiaCommand("ConnectionTool.CreateSignalDestination", CreateDestination, CreateDestinationState),
                        new GlobalSyritiaCommand("ConnectionTool.EditSignalDestination", EditDestination, EditDestinationState),
                        new GlobalSyritiaCommand("ConnectionTool.DeleteSignalDestination", DeleteDestination, DeleteDestinationState),
                        new GlobalSyritiaCommand("ConnectionTool.SearchSignalDestination", SearchDestination, SearchDestState),
                        new GlobalSyritiaCommand("ConnectionTool.SearchText", SearchText, OpenViewState),
                        new GlobalSyritiaCommand("ConnectionTool.SearchUp", SearchUp, OpenViewState),
                        new GlobalSyritiaCommand("ConnectionTool.SearchDown", SearchDown, OpenViewState),
                    };
                }
                return connectionToolCommands;
            }
        }

        /// <summary>
        /// The state of the window's commands that have no state of their own (filter dialogs, search): enabled while
        /// the connection view is open.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates OpenViewState()
        {
            return connectionView == null ? CommandStates.Disabled : CommandStates.Enabled;
        }
    }
}
