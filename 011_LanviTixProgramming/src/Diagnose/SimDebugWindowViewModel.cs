/*
 * Shows a dockable text log that follows one robot while the simulation runs. A switch from Ready
 * to Running clears the log, picks the first world component that is a KSS robot and subscribes to
 * its debug data Tick. Any switch into Ready unsubscribes. Each tick appends a summary of time,
 * position, joints, tool and base data. Writes go through the text box's dispatcher and are
 * dropped until the view has loaded and supplied the text box.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Execution;
using BelneVel.KrlInterpreter.MotionExecution;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using SimulationStateChangedEventArgs = LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;

namespace LanviTix.Programming.Diagnose
{
    public class SimDebugWindowViewModel : DockableScreen
    {
        private readonly IApplication application;
        /// <summary>
        /// Set only in OnViewLoaded; while it is null, ClearLog and Log silently do nothing.
        /// </summary>
        private RichTextBox richTextBox;
        /// <summary>
        /// Non-null only between Initialize finding a robot and Close; Close uses it to tell
        /// whether a Tick subscription exists.
        /// </summary>
        private IRobotDebugData robotData;
        private ISimComponent testRobot;

        [ImportingConstructor]
        public SimDebugWindowViewModel(ISimulationControl simulationControl, IApplication application)
        {
            this.application = application;
            SetDockScreenParameters();

            simulationControl.SimulationStateChanged += OnSimulationStateChanged;
        }

        /// <summary>
        /// Only the Ready-to-Running transition starts monitoring; entering Ready from any state
        /// stops it, and other transitions leave the subscription as it is.
        /// </summary>
        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            if (e.OldSimulationState == SimulationState.Ready && e.NewSimulationState == SimulationState.Running)
            {
                Initialize();
            }
            else if (e.NewSimulationState == SimulationState.Ready)
            {
                Close();
            }
        }

        private void Initialize()
        {
            ClearLog();

            Log("Simualtion started");

            // Takes the first match only; with several KSS robots, the others are not monitored.
            testRobot = application.World.Components.FirstOrDefault(c => c.IsKssRobot());

            if (testRobot == null)
            {
                Log("No KSS robot found which could be monitored.");
                return;
            }

            Log("Monitored KSS robot is " + testRobot.Name + ".");

            robotData = testRobot.GetKrlExecutor().RobotDebugScope.RobotData;

            robotData.Tick += OnTick;
        }

        private void Close()
        {
            // Returning early makes a second Close, or a Close after no robot was found, do
            // nothing.
            if (robotData == null) return;
            robotData.Tick -= OnTick;
            robotData = null;
            Log("Unregister from tick.");
        }

        protected override void OnViewLoaded(object view)
        {
            richTextBox = ((SimDebugWindowView)view).richTextBox;
        }

        private void ClearLog()
        {
            // Dispatcher.Invoke runs the update on the text box's thread and blocks the caller
            // until it finishes, so callers on other threads can use it.
            richTextBox?.Dispatcher.Invoke(() => { richTextBox.Document.Blocks.Clear(); });
        }

        private void Log(string message)
        {
            richTextBox?.Dispatcher.Invoke(() =>
            {
                richTextBox.AppendText(message);
                // U+2028 is the Unicode line separator, used here to break lines in the appended
                // text.
                richTextBox.AppendText("\u2028");
                richTextBox.ScrollToEnd();
            });
        }

        private void OnTick(object sender, EventArgs e)
        {
            var summaryLog = GetSummaryLog();
            Log(summaryLog);
        }

        /// <summary>
        /// Builds one multi-line entry; positions, joints and frames are rounded to 0 decimals and
        /// elapsed time shown with three, so 1.23456 seconds prints as 1.235.
        /// </summary>
        private string GetSummaryLog()
        {
            var sb = new StringBuilder();
            sb.Append("\u2028");
            sb.Append($"Time: {application.Simulation.Elapsed:0.000} sec");
            sb.Append("\u2028");
            sb.Append($"  Pos: {robotData.Position.Round(0)}");
            sb.Append("\u2028");
            sb.Append($"  Joints: {robotData.Axes.Round(0)}");
            sb.Append("\u2028");
            sb.Append($"  ToolFrame: {robotData.ToolFrame.Round(0)}");
            sb.Append("\u2028");
            sb.Append($"  ToolNumber: {robotData.ToolNumber}");
            sb.Append("\u2028");
            sb.Append($"  BaseFrame: {robotData.BaseFrame.Round(0)}");
            sb.Append("\u2028");
            sb.Append($"  BaseNumber: {robotData.BaseNumber}");
            sb.Append("\u2028");
            sb.Append("  IpoMode: " + robotData.IpoMode);
            sb.Append("\u2028");
            sb.Append("  SimToolName: " + robotData.SimToolName);
            sb.Append("\u2028");
            sb.Append("  SimBaseName: " + robotData.SimBaseName);
            sb.Append("\u2028");
            // True whenever IpoMode is anything but BASE, compared ignoring case, so "base" gives
            // False and any other value gives True.
            sb.Append("  SimIsExternalTool: " + (!robotData.IpoMode.Equals("BASE", StringComparison.InvariantCultureIgnoreCase)));

            return sb.ToString();
        }

        #region Docking Setup

        /// <summary>
        /// Sets the docking metadata once from the constructor; the panel id is the class name.
        /// </summary>
        private void SetDockScreenParameters()
        {
            PanelId = nameof(SimDebugWindowViewModel);
            PaneOrientation = Orientation.Vertical;
            ContextFilter = "Teach";
            IsPinned = true;
            IsVisible = true;
            PaneLocation = DesiredPaneLocation.BottomDockOrDocumentTabGroup;
            TabGroupId = "Vc_R_TabGroup";
            DesiredPanePosition = 30;
            SplitPaneId = string.Empty;
            DisplayName = "Test Window";
        }

        #endregion
    }
}
