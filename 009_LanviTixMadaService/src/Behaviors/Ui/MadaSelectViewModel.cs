/*
 * Shows a list of machines as selectable rows in a modal dialog and returns the machines the user
 * picked. Select builds the window settings, shows the dialog through the window manager, then
 * reads ChangesAccepted. Only Close sets that flag, so Cancel yields null while Close yields the
 * checked machines, in input order.
 */
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Landalia.MachineConfig.Model;
using Microsoft.Win32;
using TelveVo.UX.Shared;
using System.Windows;
using TelveVo.Create3D;
using LanviTix.MadaService.Properties;

namespace LanviTix.MadaService.Behaviors.Ui
{
    public class MadaSelectViewModel : Screen
    {
        public MadaSelectViewModel(IReadOnlyList<MachineInformation> machineInformations)
        {
            Machines =  machineInformations.Select(m => new MachineSelectionViewModel(m)).ToList();
        }

        public IReadOnlyList<MachineSelectionViewModel> Machines { get; }

        public bool ChangesAccepted { get; private set; }

        public IEnumerable<MachineInformation> GetSelectedMachines()
        {
            // Lazy query over the rows' current IsSelected values. Select calls ToList so the
            // result is a snapshot taken once the dialog has closed.
            return Machines.Where(m => m.IsSelected).Select(m => m.Machine);
        }

        public void Cancel()
        {
            TryCloseAsync();
        }

        public void Close()
        {
            // Set before closing so the flag is already true when ShowDialog returns to Select.
            ChangesAccepted = true;
            TryCloseAsync();
        }

        public static IReadOnlyList<MachineInformation> Select(IReadOnlyList<MachineInformation> machineInformations, IShell shell, IWindowManager windowManager)
        {
            // The as cast gives null if the resource is not a Style.
            var vcWindowStyle = Application.Current.Resources["VcWindowStyle"] as Style;
            var icon = shell.ApplicationTaskBarIcon;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            settings.WindowStyle = WindowStyle.ToolWindow;
            settings.Style = vcWindowStyle;
            settings.SizeToContent = SizeToContent.Manual;
            settings.ResizeMode = ResizeMode.CanResizeWithGrip;
            settings.Icon = icon;
            settings.Height = 430;
            settings.Width = 550;
            settings.CaptionType = WindowCaptionButtons.CaptionType.CloseButtonOnly;
            settings.Tag = WindowCaptionButtons.CaptionType.CloseButtonOnly;
            settings.Title = Resources.SelectMachines;

            var vm = new MadaSelectViewModel(machineInformations);
            windowManager.ShowDialog(vm, null, settings);

            // Null marks a cancel, which is not the same as an accepted empty list.
            if (!vm.ChangesAccepted)
                return null;
            else
                return vm.GetSelectedMachines().ToList();
        }
    }
}
