/*
 * A toggle command that shows or hides a named control bar as a dockable pane. Setting IsChecked
 * runs Execute. Execute either reuses the wrapper screen of a visible pane with the matching name
 * or builds a new one. To build it, it takes the control from the control-bar dictionary and the
 * default dock style from the configuration, then maps that dock style to a pane location, tab
 * group and split pane. UpdateIsChecked changes the checked state without running Execute, and the
 * wrapper screen is given it as its callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using LanviTix.WoVIntegration.Mediators;
using TelveVo.UX.Shared;
using MessageBox = System.Windows.Forms.MessageBox;
using Orientation = System.Windows.Controls.Orientation;

namespace LanviTix.WoVIntegration.ActionItems
{
    /// <summary>
    /// Command to show or hide WoV control bars in GrapicalEditor
    /// </summary>
    public class ShowWoVControlBarCommand : ActionItem<bool>, ICheckBoxToolCommand
    {
        private readonly string displayText;
        private readonly string dockManagerPaneName;
        private readonly string panelId;
        private readonly string systemName;
        private readonly IDockAwareWindowManager windowManager;

        private bool isChecked;

        public ShowWoVControlBarCommand(string systemName, string displayText)
            : base(string.Concat("Show.", systemName), displayText, string.Empty, null, "ToggleButton", background: false)
        {
            this.displayText = displayText;
            this.systemName = systemName;
            this.windowManager = IoC.Get<IDockAwareWindowManager>();

            // Dots are stripped, so a system name "A.B" gives panel id "AB" and pane name
            // "ABContentPane".
            this.panelId = systemName.Replace(".", string.Empty); 
            this.dockManagerPaneName = this.panelId + "ContentPane";
        }
        
        public bool IsChecked
        {
            get { return this.isChecked; }
            set
            {
                // Setting the current value does nothing, so Execute only runs on a real change.
                if (this.isChecked == value)
                {
                    return;
                }

                this.isChecked = value;
                this.Execute(this.isChecked);
            }
        }

        public override void Execute(bool p1)
        {
            // Only visible panes are searched, and a pane is matched by the exact name built in
            // the constructor.
            var paneInDockManager = this.windowManager.DockManager.GetPanes(PaneNavigationOrder.VisibleOrder).FirstOrDefault(p => p != null && p.Name == this.dockManagerPaneName);
            if (!(paneInDockManager?.DataContext is WoVControlWrapperScreen wrapperScreen))
            {
                var controlBarInfo = GetControlBarInfo(this.systemName);
                var controlBar = controlBarInfo.Item1;
                var settingsDockStyle = controlBarInfo.Item2;
                if (controlBar == null)
                {
                    VcMessageBox.ShowExceptionMessage(
                        $"Control bar with system name '{this.systemName}' not found!", 
                        "Error",
                        System.Windows.MessageBoxButton.OK,
                        System.Windows.MessageBoxImage.Hand,
                        System.Windows.MessageBoxResult.OK);
                    // Goes through UpdateIsChecked, so the toggle shows unchecked without running
                    // Execute again.
                    this.UpdateIsChecked(false);
                    return;
                }

                var paneLocation = GetDesiredPaneLocation(settingsDockStyle);
                // UpdateIsChecked is handed over as the callback, so state the wrapper reports
                // sets the checked flag without re-entering Execute.
                wrapperScreen = new WoVControlWrapperScreen(controlBar.Control, this.displayText, this.UpdateIsChecked)
                {
                    PaneLocation = paneLocation,
                    PanelId = this.panelId,
                    IsNotifying = true,
                    PaneOrientation = paneLocation == DesiredPaneLocation.Bottom ? Orientation.Horizontal : Orientation.Vertical,
                    TabGroupId = GetTabGroupId(paneLocation),
                    SplitPaneId = GetSplitPaneId(paneLocation)
                };
            }
            if (p1)
            {
                // A pane that was not found is shown through ShowDockPanels; a found pane only has
                // its visibility switched.
                if (paneInDockManager == null)
                {
                    this.windowManager.ShowDockPanels(new List<IDockableScreen> { wrapperScreen });
                }
                else
                {
                    this.windowManager.SetScreenVisibility(wrapperScreen, true);
                }
                wrapperScreen.TryActivate();
            }
            else
            {
                this.windowManager.SetScreenVisibility(wrapperScreen, false);
            }

            this.UpdateIsChecked(p1);
        }

        private static (IControlBarFrame2, DockStyle) GetControlBarInfo(string systemName)
        {
            // The system name is matched ignoring case; a missing key yields a null frame.
            var controlBar = Utils.GetAfService<IUIFramework2>().ControlBarFrameDictionary.FirstOrDefault(x => x.Key.Equals(systemName, System.StringComparison.OrdinalIgnoreCase)).Value;
            if (controlBar == null)
            {
                return (null, DockStyle.None);
            }

            var configurationService = Utils.GetAfService<ISyritiaConfigurationService>();

            // If the configuration value is not a ControlBarConfiguration array, an empty array is
            // searched instead, so a missing entry gives DockStyle.None.
            var settings = ((configurationService.ReadConfiguration("Syritia.UIFramework.ControlBars") as ControlBarConfiguration[]) ?? Array.Empty<ControlBarConfiguration>())
                .FirstOrDefault(c => c.SystemName.Equals(systemName, System.StringComparison.OrdinalIgnoreCase));
            return (controlBar, settings?.DefaultDockStyle ?? DockStyle.None);
        }

        private static DesiredPaneLocation GetDesiredPaneLocation(DockStyle position)
        {
            switch (position)
            {
                case DockStyle.Bottom:
                    return DesiredPaneLocation.Bottom;
                case DockStyle.Left:
                    return DesiredPaneLocation.Left;
                case DockStyle.Right:
                // Fill is placed on the right. Top is not listed, so Top and None both become
                // Floating.
                case DockStyle.Fill:
                    return DesiredPaneLocation.Right;
                case DockStyle.None:
                default:
                    return DesiredPaneLocation.Floating;
            }
        }

        private static string GetTabGroupId(DesiredPaneLocation desiredPaneLocation)
        {
            switch (desiredPaneLocation)
            {
                case DesiredPaneLocation.Left:
                    return "Vc_L_TabGroup";
                case DesiredPaneLocation.Right:
                    return "Vc_R_TabGroup";
                case DesiredPaneLocation.Bottom:
                    return "Vc_B_TabGroup";
            }

            // Floating, and any location not listed above, gets an empty tab group id.
            return string.Empty;
        }

        private string GetSplitPaneId(DesiredPaneLocation desiredPaneLocation)
        {
            // Reuses the split pane id of the first existing dock panel at the same location. With
            // none, Right gives "VcRightSplitPane".
            var paneDefinedInMainCad = this.windowManager.DockPanels.FirstOrDefault(p => p.PaneLocation == desiredPaneLocation);
            return !string.IsNullOrWhiteSpace(paneDefinedInMainCad?.SplitPaneId) 
                ? paneDefinedInMainCad.SplitPaneId
                : $"Vc{desiredPaneLocation}SplitPane";
        }

        /// <summary>
        /// Sets the backing field directly and raises the change notice, skipping the setter so
        /// Execute is not called.
        /// </summary>
        private void UpdateIsChecked(bool val)
        {
            this.isChecked = val;
            this.NotifyOfPropertyChange(nameof(IsChecked));
        }
    }
}
