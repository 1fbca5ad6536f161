/*
 * Manages the per-user Windows GPU preference of the running executable, which is kept in the
 * DirectX UserGpuPreferences registry key under the entry assembly path. CheckGraphicsSettings
 * writes the third choice, value 2, but only when the path has no entry yet, and it logs an info
 * message. ExtendDisplaySectionSettings copies the PDF option row of the display settings view
 * into a new graphics row. That row has a three-item combo box, which reads its selection from the
 * registry and writes every change back with force set. A single comboBox variable is shared by
 * all ViewAttached calls, so the row is built once and later attaches only refresh its selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Syritia.Components;
using Syritia.UIFramework;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.WoVIntegration.Properties;
using Microsoft.Win32;
using TelveVo.Create3D;
using TelveVo.UX;
using TelveVo.UX.Ribbon;
using TelveVo.UX.Shared;
using MessageLevel = TelveVo.Create3D.MessageLevel;

namespace LanviTix.WoVIntegration.Helpers
{
    public static class GraphicsSettingsHandling
    {
        /// <summary>
        /// Force is false, so a preference the user already has for this executable is kept.
        /// </summary>
        internal static void CheckGraphicsSettings() => SetGraphicsSetting(2, false, true);

        internal static void ExtendDisplaySectionSettings(IEnumerable<ISettingViewModel> settingViewModels)
        {
            var displaySettingViewModel = settingViewModels.FirstOrDefault(x => x.Id == "General_Display_Backstage") as Screen;
            if (displaySettingViewModel == null)
                return;

            ComboBox comboBox = null;
            displaySettingViewModel.ViewAttached += delegate(object sender, ViewAttachedEventArgs args)
            {
                // On later attaches the row already exists, so only the selection is reloaded from
                // the registry.
                if (comboBox != null)
                {
                    comboBox.SelectedIndex = GetApplicationGraphicsSetting();
                    return;
                }

                var displaySettingView = args.View as DisplaySettingView;
                var pdfGrid = displaySettingView?.FindChild<Grid>(g => "D3DPdfOptionOptions".Equals(g.Name, StringComparison.OrdinalIgnoreCase));
                if (!(pdfGrid?.Parent is Grid settingsGrid))
                    return;

                // Saving the PDF grid to XAML and loading it again gives a separate copy of the
                // grid with the same layout.
                var graphicsGrid = (Grid)XamlReader.Load(System.Xml.XmlReader.Create(new System.IO.StringReader(XamlWriter.Save(pdfGrid))));
                graphicsGrid.Name = "GraphicsOptions";

                var lastRowDefinition = settingsGrid.RowDefinitions.Last();
                // The new row takes the height the last row had, and that last row is set to Auto,
                // so the added graphics row takes over the trailing sizing.
                settingsGrid.RowDefinitions.Add(new RowDefinition { Height = lastRowDefinition.Height });
                lastRowDefinition.Height = GridLength.Auto;

                var pdfGridMargin = (Thickness)pdfGrid.GetValue(FrameworkElement.MarginProperty);
                // The PDF grid loses its bottom margin, and the copy gets the original margin, so
                // the spacing moves below the new row.
                pdfGrid.SetValue(FrameworkElement.MarginProperty, new Thickness { Bottom = 0, Left = pdfGridMargin.Left, Right = pdfGridMargin.Right, Top = pdfGridMargin.Top });

                graphicsGrid.SetValue(Grid.RowProperty, settingsGrid.RowDefinitions.Count - 1);
                graphicsGrid.SetValue(FrameworkElement.MarginProperty, pdfGridMargin);
                settingsGrid.Children.Add(graphicsGrid);

                var textBlocks = graphicsGrid.FindChildren<TextBlock>(c => c != null).ToList();
                // The first two text blocks of the copy are taken to be the title and the
                // description.
                textBlocks[0].Text = Resources.GraphicsSettingsTitle;
                textBlocks[1].Text = Resources.GraphicsSettingsDescription;

                var children = graphicsGrid.FindChild<Grid>()?.Children;
                if (children == null)
                    return;
                // The last child of the inner grid is removed, and the combo box is added in its
                // place at column 2.
                children.RemoveAt(children.Count - 1);

                comboBox = new ComboBox
                {
                    Items =
                    {
                        Resources.GraphicsSettingsAuto,
                        Resources.GraphicsSettingsPowerSave,
                        Resources.GraphicsSettingsHighPerformance
                    }
                };
                comboBox.SetValue(Grid.ColumnProperty, 2);
                children.Add(comboBox);
                comboBox.SelectedIndex = GetApplicationGraphicsSetting();
                // Each change is written with force set and no log message, so it overwrites any
                // entry already there.
                comboBox.SelectionChanged += (o, eventArgs) => SetGraphicsSetting(comboBox.SelectedIndex, true, false);
            };
        }

        private static int GetApplicationGraphicsSetting()
        {
            string ourProcessPath = Assembly.GetEntryAssembly()?.Location;

            if (string.IsNullOrWhiteSpace(ourProcessPath))
            {
                return 0;
            }

            using (RegistryKey registryKeyGPUSettingsCurrentUser = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\DirectX\\UserGpuPreferences"))
            {
                string settingsString = registryKeyGPUSettingsCurrentUser?.GetValue(ourProcessPath ?? string.Empty, string.Empty).ToString();
                if (string.IsNullOrWhiteSpace(settingsString) || settingsString.Length < 2)
                {
                    return 0;
                }

                // The next-to-last character is read, so "GpuPreference=2;" gives 2. A missing,
                // short or non-numeric value gives 0, the first item.
                return int.TryParse(settingsString[settingsString.Length - 2].ToString(), out int currentGpuPreference) ? currentGpuPreference : 0;
            }
        }

        private static void SetGraphicsSetting(int desiredValue, bool forceSetValue, bool logMessage)
        {
            string ourProcessPath = Assembly.GetEntryAssembly()?.Location;

            if (string.IsNullOrWhiteSpace(ourProcessPath))
            {
                return;
            }

            // CreateSubKey opens the key, or creates it if it is missing, with read and write
            // access.
            using (RegistryKey registryKeyGPUSettingsCurrentUser = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\DirectX\\UserGpuPreferences", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                // Existing value names are compared with the executable path ignoring case; a
                // match is only overwritten when force is set.
                if ((registryKeyGPUSettingsCurrentUser?.GetValueNames() ?? Array.Empty<string>()).Any(e => e.Equals(ourProcessPath, StringComparison.InvariantCultureIgnoreCase)) && !forceSetValue)
                {
                    return;
                }

                // The value has the form "GpuPreference=N;", which is the form
                // GetApplicationGraphicsSetting parses back.
                registryKeyGPUSettingsCurrentUser?.SetValue(ourProcessPath, $"GpuPreference={desiredValue};");
                if (logMessage)
                    IoC.Get<IMessageService>().AppendMessage(Resources.HighPerformanceGraphicsPreferenceWasSetForApplication, MessageLevel.Info);
            }
        }
    }
}
