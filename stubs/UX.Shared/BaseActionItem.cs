// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using Caliburn.Micro;
using TelveVo.Licensor;

namespace TelveVo.UX.Shared
{
    public class BaseActionItem : PropertyChangedBase
    {
        /// <summary>Whether the command may run now; derived commands set it.</summary>
        protected Func<bool> canExecute;

        private string attachTo;

        /// <summary>
        /// Message binding text of the item, e.g. "[Shortcut Ctrl+S] = [Action Execute]".
        /// </summary>
        public string AttachTo
        {
            get => attachTo;
            set => Set(ref attachTo, value);
        }

        public bool CanExecute { get; private set; }

        /// <summary>Whether the command needs the licence; the host offers it only when licensed.</summary>
        public bool RequiresLicense { get; protected set; }

        /// <summary>
        /// Reads canExecute again and tells bound views. A command that requires the licence can execute only
        /// while the host's licensing holds a valid product key (its stand-in holds none).
        /// </summary>
        public void EvaluateCanExecute()
        {
            CanExecute = (!RequiresLicense || LicensingHelper.GetActiveProductKey(true).Count > 0) && (canExecute?.Invoke() ?? false);
            NotifyOfPropertyChange(nameof(CanExecute));
        }
    }
}
