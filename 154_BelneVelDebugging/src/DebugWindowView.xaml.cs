/*
 * Shows the state of the selected debugger and turns user input into debugger actions. The view
 * model is both the data context and the source of the selected debugger. Double-clicking the
 * current position or a call stack entry asks the file jumper to open that location. Ctrl+C copies
 * the selected entries as text. Dropping a device info object selects a debugger for it. If a
 * robot simulation executable sits beside the entry assembly, a toolbar button starts it against
 * the selected online debugger's address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.Debugging
{
    public partial class DebugWindowView : UserControl
    {
        /// <summary>
        /// Data format name that a drag source must use for OnDrop to treat the payload as a device
        /// info.
        /// </summary>
        public static string DeviceInfoDescriptorName => "BelneVel.DeviceInfo";

        private readonly IFileJumper fileJumper;
        private readonly DebugWindowViewModel viewModel;
        private string simulationTool;

        public DebugWindowView(DebugWindowViewModel debugWindow, IFileJumper fileJumper)
        {
            viewModel = debugWindow;
            this.fileJumper = fileJumper;
            DataContext = debugWindow;
            InitializeComponent();
            // Runs after InitializeComponent because it adds a button to the toolBar element
            // created from the XAML.
            AddRobotSimulation();
        }

        public IDebugger CurrentDebugger => viewModel?.SelectedDebugger?.Debugger;

        /// <summary>
        /// The list boxes come from the XAML, so their handlers are attached only once
        /// initialization has finished.
        /// </summary>
        public override void EndInit()
        {
            base.EndInit();
            currentListBox.MouseDoubleClick += CurrentPositionLabelOnMouseDoubleClick;
            currentListBox.KeyDown += CurrentPositionLabelKeyDown;
            callstackListBox.MouseDoubleClick += CallstackListBoxOnMouseDoubleClick;
            callstackListBox.KeyDown += CallstackListBoxKeyDown;
            callstackListBox.LostFocus += CallstackListBoxOnLostFocus;
            currentListBox.LostFocus += CurrentListBoxOnLostFocus;
        }

        protected override void OnDrop(DragEventArgs e)
        {
            base.OnDrop(e);

            // Drops in any other format are left to the base handling only.
            if (DeviceInfoWasDragged(e))
            {
                viewModel.SelectDebugger(GetDeviceInfoFromDropData(e.Data));
            }
        }

        /// <summary>
        /// Reads the live keyboard state instead of the event's key, so the copy runs only while a
        /// Ctrl key and C are held together.
        /// </summary>
        private static bool IsCopyToClipboardKeyDown()
        {
            return (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) &&
                   Keyboard.IsKeyDown(Key.C);
        }

        private void AddRobotSimulation()
        {
            var mainFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            if (mainFolder == null)
            {
                return;
            }

            // The simulator is looked for in a RobotSimulation subfolder next to the entry
            // assembly. If it is not there, no button is added, and StartSimulation is then
            // unreachable from the UI.
            simulationTool = Path.Combine(mainFolder, @"RobotSimulation\RobotSimulation.exe");
            if (!File.Exists(simulationTool))
            {
                return;
            }

            var controlButton = new Button
                { ToolTip = "Start robot simulation", Content = new Image
                {
                    Width = 16,
                    Height = 16,
                    Source = new BitmapImage(new Uri(@"pack://application:,,,/BelneVel.Debugging;component/Resources/Robot.ico"))
                } };

            controlButton.Click += (s, e) => { StartSimulation(); };
            toolBar.Items.Add(controlButton);
        }

        private void CallstackListBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (IsCopyToClipboardKeyDown())
            {
                var selectedItems = callstackListBox.SelectedItems.Cast<InterpreterPositionViewModel>();
                CopyCallstackToClipboard(selectedItems.ToList());
            }
        }

        /// <summary>
        /// Clearing the selection on focus loss means a later Ctrl+C only copies what was selected
        /// while the list had focus.
        /// </summary>
        private void CallstackListBoxOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            callstackListBox.SelectedItem = null;
        }

        private void CallstackListBoxOnMouseDoubleClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var selectedItem = (InterpreterPositionViewModel)callstackListBox.SelectedItem;
            // A double-click with nothing selected, or with no file jumper, does nothing.
            if (fileJumper != null && selectedItem != null)
            {
                fileJumper.JumpToFile(selectedItem.Position);
            }
        }

        private void CopyCallstackToClipboard(IEnumerable<InterpreterPositionViewModel> selectedItems)
        {
            if (selectedItems == null)
            {
                return;
            }

            var builder = new System.Text.StringBuilder();
            foreach (var selectedItem in selectedItems)
            {
                if (selectedItem != null)
                {
                    builder.AppendLine(selectedItem.FormattedPosition);
                }
            }
            Clipboard.SetText(builder.ToString());
        }

        private void CurrentListBoxOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            currentListBox.SelectedItem = null;
        }

        private void CurrentPositionLabelKeyDown(object sender, KeyEventArgs e)
        {
            if (IsCopyToClipboardKeyDown())
            {
                var selectedItems = currentListBox.SelectedItems.Cast<InterpreterPositionViewModel>().ToList();
                CopyCallstackToClipboard(selectedItems);
            }
        }

        private void CurrentPositionLabelOnMouseDoubleClick(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Uses the view model's current position rather than the list selection, so a
            // double-click anywhere on the list jumps to the current position.
            var position = viewModel.SelectedDebugger?.PositionViewModel.Position;
            if (position != null)
            {
                fileJumper?.JumpToFile(position);
            }
        }

        private bool DeviceInfoWasDragged(DragEventArgs e)
        {
            return e.Data.GetDataPresent(DeviceInfoDescriptorName);
        }

        private DeviceInfo GetDeviceInfoFromDropData(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                return null;
            }

            // Any failure while reading the drop data gives null, as does a payload of another
            // type.
            try
            {
                if (dataObject.GetDataPresent(DeviceInfoDescriptorName))
                {
                    return dataObject.GetData(DeviceInfoDescriptorName) as DeviceInfo;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        private void StartSimulation()
        {
            if (viewModel?.SelectedDebugger == null)
            {
                return;
            }

            // Only online debuggers of type KrcDebugger have a device address to hand to the
            // simulator; any other debugger leaves the button without effect.
            if (viewModel.SelectedDebugger.Debugger is KrcDebugger debugger)
            {
                try
                {
                    // Concatenating with an empty string turns a null address into "", and
                    // removing quotes keeps the value from breaking out of the quoted ip=
                    // argument.
                    var address = (debugger.DeviceInfo.BaseAddress + string.Empty).Replace("\"", string.Empty);
                    Process.Start(simulationTool, "ip=\"" + address + "\"");
                }
                catch (Exception exception)
                {
                    // Launch failures are shown to the user instead of propagating out of the
                    // click handler.
                    MessageBox.Show(exception.Message);
                }
            }
        }
    }
}
