/*
 * A RelayCommand under its own type name. Both constructors pass the execute action, and
 * optionally the canExecute predicate, straight to the base without adding behavior.
 */
using System;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel;
using BelneVel.CoreUtil.Windows.Input;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device
{
    public class OpenDeviceSettingsCommand : RelayCommand
    {
        #region Constructor

        public OpenDeviceSettingsCommand(Action<object> execute)
            : base(execute)
        {
        }

        public OpenDeviceSettingsCommand(Action<object> execute, Predicate<object> canExecute)
            : base(execute, canExecute)
        {
        }

        #endregion Constructor
    }
}
